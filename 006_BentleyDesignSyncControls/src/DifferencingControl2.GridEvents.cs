using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Telerik.WinControls;
using Telerik.WinControls.Data;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI.Localization;

using Bentley.DesignSync.Support;
using Bentley.DesignSync.Controls.Differencing;
using Bentley.DesignSync.Interfaces;
using Bentley.ECExchange.Differencing;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.DesignSync.Controls
{
    public partial class DifferencingControl2 : IDifferencingControlBase
    {
        private void AttachDataSource()
        {
            // the hierarchical grid is a little foul if it does not point back to the master grid
            if( toolStripHierarchy.Checked )
            {
                // The self reference is added only once, because Relations persists across calls
                // until the flat branch clears it.
                if( ObjectsRadGrid.Relations.Count < 1 )
                {
                    ObjectsRadGrid.Relations.AddSelfReference((GridViewTemplate)ObjectsRadGrid.MasterTemplate, INDEX_COLUMNNAME, PARENTINDEX_COLUMNNAME);
                    ObjectsRadGrid.TableElement.ShowSelfReferenceLines = true;
                }

                // The top-level keys are collected from the current flat list before
                // CreateGridHierarchy clears and rebuilds ActiveList. The keys are stored in a
                // set, so duplicate rows give a single key.
                var masterList = m_gridRowManager.ActiveList;
                var topLevelKeys = new HashSet<IECKey>();

                foreach (var masterItem in masterList)
		        {
                    topLevelKeys.Add(masterItem.ObjectSetInfo.ObjectStatusInstance.ECKey);
        		}

                // retreive hierarchy for the source object set, in case builder is tightly couple with object set, otherwise use standard builder
                IHierarchyBuilder hierarchyBuilder = m_hostApplication.GetHierarchyBuilder(m_sourceObjectSet);
                // The host may supply a builder bound to this object set. If it returns null, the
                // generic builder is used.
                if (hierarchyBuilder == null)
                    hierarchyBuilder = new HierarchyBuilder(m_sourceObjectSet, m_hostApplication);

                hierarchyBuilder.BuildHierarchy(topLevelKeys);
                CreateGridHierarchy(hierarchyBuilder);
            }
            else
            {
                ObjectsRadGrid.TableElement.ShowSelfReferenceLines = false;
              
                // clear hierarchy
                ObjectsRadGrid.Relations.Clear();
            }

            {
                // The filter descriptors are copied first, then the live collection is cleared
                // before rebinding, and afterwards they are put back. The handlers are detached
                // during this, so FilterChanging and FilterChanged do not fire for the clear and
                // re-add and the search text is not reset twice.
                var filters = new FilterDescriptorCollection();
                filters.AddRange(ObjectsRadGrid.FilterDescriptors);
                // need to cancel events to avoid excess reinitialization of grid state
                ObjectsRadGrid.FilterChanged -= ObjectsRadGrid_FilterChanged;
                ObjectsRadGrid.FilterChanging -= ObjectsRadGrid_FilterChanging;
                // Clearing before the DataSource swap keeps old descriptors from being evaluated
                // against the new list mid-rebind.
                ObjectsRadGrid.FilterDescriptors.Clear();

                ObjectsRadGrid.DataSource = m_gridRowManager.ActiveList;

                ObjectsRadGrid.FilterDescriptors.AddRange(filters);

                // restore the events
                ObjectsRadGrid.FilterChanged += ObjectsRadGrid_FilterChanged;
                ObjectsRadGrid.FilterChanging += ObjectsRadGrid_FilterChanging;

                //Make sure CurrentRow is set to null on any data change
                ObjectsRadGrid.CurrentRow = null;
            }

        }

        private void CreateGridHierarchy(IHierarchyBuilder hierachyBuilder)
        {
            // ActiveList is rebuilt from scratch. After this call it holds only the root rows and
            // the child rows created beneath them.
            m_gridRowManager.ActiveList.Clear();
            var rootKeysList = hierachyBuilder.GetRootNodeKeys();

            // create parent 
            foreach (IECKey parentKey in rootKeysList)
            {
                var osInfo = GetObjectSetInfo(parentKey);
                m_gridRowManager.ActiveList.CreateGridRowInstance(osInfo);
            }

            HashSet<IECKey> checkedKeyList;

            // iterate original list not active list (may be updated during iteration)
            var orgList = new List<ObjectGridDataItem>(m_gridRowManager.ActiveList);
            foreach (var item in orgList)
            {
                // Each root starts with a fresh set of ancestors. The same object may therefore
                // appear under several roots; only a cycle along one path is cut off.
                checkedKeyList = new HashSet<IECKey>();
                CreateGridHierarchy(item, checkedKeyList, hierachyBuilder);
            }
        }


        private void CreateGridHierarchy(ObjectGridDataItem rowInstance, HashSet<IECKey> parentKeys, IHierarchyBuilder hierachyBuilder)
        {
            // determine if any child elements need to be added to the tree
            var parentKey = rowInstance.ObjectSetInfo.ObjectStatusInstance.ECKey;
            HashSet<IECKey> childKeyList;
            // A key with no child entry is a leaf, and it is not added to the ancestor set.
            if (!hierachyBuilder.TryGetChildKeys(parentKey, out childKeyList))
                return;

            parentKeys.Add(parentKey);

            foreach (var childKey in childKeyList)
            {
                var osInfo = GetObjectSetInfo(childKey);
                // Children whose object set info cannot be resolved are skipped. So are children
                // already on the current ancestor path, which stops infinite recursion on a cycle,
                // for example A under B under A.
                if (osInfo == null || parentKeys.Contains(childKey)) // avoid circular relationships
                    continue;

                var childRowInst = m_gridRowManager.ActiveList.CreateGridRowInstance(osInfo);

                rowInstance.AddChild(childRowInst);

                // Each child gets its own copy of the ancestor path. Siblings therefore do not see
                // each other's keys, and the same child may legitimately appear twice under
                // different branches.
                var checkedKeyList = new HashSet<IECKey>(parentKeys);

                CreateGridHierarchy(childRowInst, checkedKeyList, hierachyBuilder);
            }
        }


        /// <summary>
        /// Stores the current object grid state so that it can be restored after the object
        /// grid has been updated.
        /// </summary>
        private void StoreObjectGridState()
        {
            //Save the currently selected items
            m_checkedRowSavedList = GetCurrentCheckBoxSelectionKeys();

            //Save the current row selection
            if (ObjectsRadGrid.SelectedRows.Count > 0)
            {
                // Only the first selected row is remembered, by key rather than by row object,
                // since rows are recreated when the grid is rebound.
                GridViewRowInfo rowInfo = ObjectsRadGrid.SelectedRows[0];
                ObjectGridDataItem dataItem = rowInfo.DataBoundItem as ObjectGridDataItem;

                if (dataItem != null)
                {
                    m_selectedRowSavedKey = dataItem.ObjectSetInfo.ObjectStatusInstance.ECKey;
                }
            }
        }

        private void ClearDependPartSelections()
        {
            m_pluginManager.SelectionCleared();

            //Clear the toolbars as well
            if (m_componentViewToolBar != null)
            {
                m_componentViewToolBar.ClearView(true);
            }
        }


        /// <summary>
        /// Select a given row in the grid
        /// </summary>
        private static void SelectGridRow(GridViewRowInfo rowToSelect)
        {
            if (rowToSelect == null)
                return;

            rowToSelect.EnsureVisible();

            rowToSelect.IsCurrent = true;
        }


        #region Code for adding primary data to the grid.
        /// <summary>
        /// Add to the grid all relationships with the specified diff status.
        /// </summary>
        /// <param name="diffStatus">The diff status of the relationships to be added.</param>
        private void AddRelationshipKeysWithStatus(DiffStatus diffStatus)
        {
            if (!ShowDiffStatus(diffStatus))
                return;

            if (m_sourceObjectSet == null)
                return;

            IList<ECKey> relationshipList = m_sourceObjectSet.GetRelationshipKeysWithStatus(diffStatus);
            if (relationshipList == null)
                return;

            foreach (ECKey key in relationshipList)
            {
                try
                {
                    PushToActiveGridRowList(key);
                }
                catch (System.Exception e)
                {
                    // The message is shown and then the exception is rethrown, so one failing key
                    // stops the remaining keys from being added.
                    MessageBox.Show(e.Message);
                    throw;
                }
            }
        }
        /// <summary>
        /// Add to the grid all instances with the specified diff status.
        /// </summary>
        /// <param name="diffStatus">The diff status of the instances to be added.</param>
        private void AddInstanceKeysWithStatus(DiffStatus diffStatus)
        {
            if (!ShowDiffStatus(diffStatus))
                return;

            if (m_sourceObjectSet == null)
                return;

            // get all keys with given status for an ObjectSet
            IList<ECKey> instanceList = m_sourceObjectSet.GetInstanceKeysWithStatus(diffStatus);
            // The extra keys are appended to the list returned by the object set, which mutates
            // it. A null list is replaced by a new one, so they are listed as
            // GetInstancesWithStatusForColoring colours them.
            if (DisplayRelationshipsAsProperties && diffStatus == DiffStatus.Modified)
            {
                if (instanceList == null)
                    instanceList = new List<ECKey>();
                foreach (var key in m_equalInstancesWithModifiedRels)
                    instanceList.Add(key);
            }

            if (instanceList == null)
                return;

            foreach (ECKey key in instanceList)
            {
                // Equal instances with modified relationships are shown as Modified in this mode,
                // so they are skipped under Equal to avoid listing them twice.
                if (DisplayRelationshipsAsProperties && diffStatus == DiffStatus.Equal && m_equalInstancesWithModifiedRels.Contains(key))
                    continue;

                try
                {
                    PushToActiveGridRowList(key);
                }
                catch (System.Exception e)
                {
                    MessageBox.Show(e.Message);
                    throw;
                }
            }
        }

        private void PushToActiveGridRowList(ECKey key)
        {
            if (key == null)
                return;

            IObjectStatus objectStatus = GetObjectStatusInstance(key);

            // Disregard objects not pertinent for grid, to be added if "show all" flag is enabled.
            if (m_objectsGridViewKeysList == null && objectStatus.FilterDisplay)
                return;

            ObjectSetInfo objectsSetInfo = GetObjectSetInfo(objectStatus);

            //Add to the active object grid list and create a ObjectGridElement row
            m_gridRowManager.ActiveList.CreateGridRowInstance(objectsSetInfo);
        }

        /// <summary>
        /// Get model agnostic objects for coloring view display. Instances may be in arbitrary model at this point. 
        /// Actual mapping to diff model objects happens after we get list to simplify code, but also to potentially 
        /// avoid redundant mapping operations.
        /// </summary>
        /// <param name="diffStatus"></param>
        /// <param name="includedInstances"></param>
        /// <param name="filteredInstances"></param>
        private void GetInstancesWithStatusForColoring(DiffStatus diffStatus, HashSet<IECKey> filteredKeys, ref IList<KeyValuePair<IECInstance, AcceptState>> includedInstances, ref IList<KeyValuePair<IECInstance, AcceptState>> filteredInstances)
        {
            if (m_sourceObjectSet == null)
                return;

            // get all keys with given diff status for an ObjectSet
            IEnumerable<ECKey> instanceList = m_sourceObjectSet.GetInstanceKeysWithStatus(diffStatus);

            // This mirrors AddInstanceKeysWithStatus for coloring. Equal instances with modified
            // relationships are added under Modified and removed under Equal.
            if (diffStatus == DiffStatus.Modified || diffStatus == DiffStatus.Equal)
                if (DisplayRelationshipsAsProperties && m_equalInstancesWithModifiedRels != null)
                    instanceList = diffStatus == DiffStatus.Modified
                        ? (instanceList != null ? instanceList.Concat(m_equalInstancesWithModifiedRels) : m_equalInstancesWithModifiedRels)
                        : (instanceList != null ? instanceList.Except(m_equalInstancesWithModifiedRels) : instanceList);

            if (instanceList == null)
                return;

            foreach (ECKey key in instanceList)
            {
                IECInstance ecInstance = null;

                // Added instances have no target instance, so they come from the new-instance map.
                // Keys missing from that map give no entry at all.
                if (diffStatus != DiffStatus.New)
                {
                    ecInstance = m_sourceObjectSet.GetTargetInstance(key);
                }
                else
                {
                    if (m_newEcInstanceList != null && m_newEcInstanceList.ContainsKey(key))
                    {
                        ecInstance = m_newEcInstanceList[key];
                    }
                }

                AcceptState acceptState = (AcceptStatesForColoringCache != null && AcceptStatesForColoringCache.ContainsKey(key)) ? AcceptStatesForColoringCache[key] : AcceptState.None;

                //Add to the active object grid list and create a ObjectGridElement row.
                if (ecInstance != null)
                {
                    // Hidden statuses and filtered keys still get coloured, but they go to the
                    // filtered list instead of being dropped.
                    if (ShowDiffStatus(diffStatus) && !filteredKeys.Contains(key))
                    {
                        //Add to the active color list.
                        includedInstances.Add(new KeyValuePair<IECInstance, AcceptState>(ecInstance, acceptState));
                    }
                    else
                    {
                        filteredInstances.Add(new KeyValuePair<IECInstance, AcceptState>(ecInstance, acceptState));
                    }
                }
            }
        }
        #endregion


        private void ViewHandler_InstancesSelected(object sender, InstancesSelectedEventArgs e)
        {
            if ((m_componentViewHandler == null) || (!m_componentViewHandler.SynchronizeSelection))
                return;

            // ignore events from display app
            if (Control.MouseButtons == MouseButtons.Left)
                return;

            m_pluginManager.SelectionCleared();

            var syncList = e.SyncKeys();

            // if in property grouping mode, then update display, otherwise select the first matching row
            if (DisplayRelationshipsAsProperties || PropertyGroupOnMultipleSelection)
            {
                // An empty sync list unchecks every row instead of repopulating the grid with
                // nothing.
                if (syncList.Count == 0)
                    SetAllRowsCheckboxState(false);
                else
                    PopulateObjectsGridView(syncList, ObjectGridListSource.ComponentViewSelection);
            }
            else
            {
                // select first row that matches a key
                foreach (IECKey key in syncList)
                {
                    GridViewRowInfo gridViewRow = FindUnfilteredGridRow(key);
                    if (null != gridViewRow)
                    {
                        SelectGridRow(gridViewRow);
                        break;
                    }
                }
            }
        }

        private void ViewHandler_DisplayStatusColorsChanging(bool oldValue, bool newValue)
        {
        }

        private void ObjectsRadGrid_CurrentCellChanged(object sender, CurrentCellChangedEventArgs e)
        {
            GridDataCellElement targetCell = ObjectsRadGrid.CurrentCell;
            if (targetCell == null)
                return;

            GridViewRowInfo targetRow = ObjectsRadGrid.CurrentRow;
            if (targetRow == null)
                return;

            // This cast assumes every current row is bound to an ObjectGridDataItem. Any other
            // bound item throws here.
            IECKey key = ((ObjectGridDataItem) targetRow.DataBoundItem).ObjectSetInfo.ObjectStatusInstance.ECKey;

            DisplaySingleSelectView(key);
        }

        private void DisplaySingleSelectView(IECKey selectedKey)
        {
            if (selectedKey == null)
                return;

            // avoid updating the display changing selection when we need to maintain the same selection
            if (PropertyGroupOnMultipleSelection)
                return;

            IObjectStatus objectStatusInstance = GetObjectStatusInstance(selectedKey);
            
            List<IObjectStatus> objectStatusList = new List<IObjectStatus>();
            objectStatusList.Add(objectStatusInstance);
            m_pluginManager.SelectionChanged(objectStatusList);

            //Adjust the parameter list for the component frame
            UpdateComponentToolBarInstanceList(new[] { selectedKey });
        }

        private void PropertyGroupingOnSelection()
        {
            // only interested in property group mode
            if (!PropertyGroupOnMultipleSelection)
                return;

            // signal plugins that there has been a selection change.
            List<IObjectStatus> objectStatusList = new List<IObjectStatus>();
            var keysForUpdate = new HashSet<IECKey>();

            // iterate all the objects, not just those displayed on a sing page
            var list = GetUnfilteredObjectGridDataItems();

            // Duplicate keys, such as one object under several tree parents, are reported to the
            // plugins only once.
            foreach (var dataItem in list)
    		{
                //Add to the list of selected objects if selected
                if (dataItem.ObjectSelected)
                {
                    if (!keysForUpdate.Contains(dataItem.ObjectSetInfo.ObjectStatusInstance.ECKey))
                    {
                        keysForUpdate.Add(dataItem.ObjectSetInfo.ObjectStatusInstance.ECKey);
                        objectStatusList.Add(dataItem.ObjectSetInfo.ObjectStatusInstance);
                    }
                }
    		}
            // Update the plugins - Let them decide to display for multi selects
            m_pluginManager.SelectionChanged(objectStatusList);

            //Adjust the parameter list for the component frame
            UpdateComponentToolBarInstanceList(keysForUpdate);
        }


        /// <summary>
        /// Selects a group of rows based on grid selection rules
        /// </summary>
        private void MultiRowSelection(GridViewRowInfo currentGridViewRowInfo, bool selectedState)
        {
            if ((m_gridViewRowInfoSelectionStart == null) || (currentGridViewRowInfo == null))
                return;

            //Create a list of rows to select
            IList<ObjectGridDataItem> objectGridDataItemListToSelect = new List<ObjectGridDataItem>();

            // use the master grid for the hierachical grid as the base
            GridViewRowInfoEnumerator enumerator = new GridViewRowInfoEnumerator(ObjectsRadGrid.MasterTemplate);

            bool selectionRangeStarted = false;

            // the row that ends the selection range, whichever of the two is found second
            GridViewRowInfo rowInfo = null;

            while (enumerator.MoveNext())
            {
                GridViewRowInfo gridRowInfo = enumerator.Current;

                // Ends the scan when the row that closes the range comes up. That closing row is
                // never added, so the range covers the start row up to, but not including, the
                // later of the two anchors.
                if (gridRowInfo == rowInfo)
                    break;
  
                // Rows before the first anchor are skipped. Whichever anchor the enumerator meets
                // first opens the range, so selecting upward or downward both work.
                if (selectionRangeStarted == false)
                {
                    // If the start row comes first, the current row closes the range.
                    if (gridRowInfo == m_gridViewRowInfoSelectionStart)
                    {
                        rowInfo = currentGridViewRowInfo; 
                    }

                    //Start executing when the selection range start has been found
                    if (gridRowInfo == currentGridViewRowInfo)
                    {
                        // If the current row comes first, the start row closes the range. When
                        // both are the same row, this assignment wins, and the loop then runs to
                        // the end of the grid.
                        rowInfo = m_gridViewRowInfoSelectionStart;
                    }

                    // No anchor has been found yet, so this row is outside the range.
                    if (rowInfo == null)
                        continue;

                    selectionRangeStarted = true;
                }

                if (gridRowInfo.DataBoundItem is ObjectGridDataItem)
                {
                    objectGridDataItemListToSelect.Add((ObjectGridDataItem)gridRowInfo.DataBoundItem);
                }
            }
            //Do the actual row(s) selection
            SetRowSelectedState(objectGridDataItemListToSelect, selectedState);
        }


        #region Grid Cell Value Changing/ Changed events
        private void ObjectsRadGrid_ValueChanged(object sender, System.EventArgs e)
        {
            if (m_ignoreGridViewCellValueChangeEvent)
                return;

            //Always commit the data to the cell.
            if (ObjectsRadGrid.CurrentColumn.Name == ACCEPTED_STATE_COLUMNNAME)
            {
                ObjectsRadGrid.EndEdit();
            }
            else if (ObjectsRadGrid.CurrentColumn.Name == OBJECT_SELECTEDDISPLAY_COLUMNNAME)
            {
                RadCheckBoxEditor objectIncludedEditor = sender as RadCheckBoxEditor;
                if (objectIncludedEditor != null)
                {
                    ToggleState value = (ToggleState)objectIncludedEditor.Value;

                    // The indeterminate state is reserved for code that sets it. A manual toggle
                    // that lands on indeterminate is forced to Off.
                    if (value == ToggleState.Indeterminate) //do not allow intermediate state during manual change
                        ((GridCellElement)ObjectsRadGrid.CurrentCell).Value = ToggleState.Off;
                }
            }
        }


        // clicking on accept state (validation)
        private void ObjectsRadGrid_CellValidating(object sender, CellValidatingEventArgs e)
        {
            if (m_ignoreGridViewCellValueChangeEvent)
                return;

            if (ObjectsRadGrid.CurrentColumn.Name == ACCEPTED_STATE_COLUMNNAME)
            {
                GridViewRowInfo gridViewRowInfo = ((GridViewCellCancelEventArgs)e).Row;
                if (gridViewRowInfo == null)
                    return;

                ObjectGridDataItem objectGridDataItem = gridViewRowInfo.DataBoundItem as ObjectGridDataItem;
                if (objectGridDataItem == null)
                    return;

                //validate on null old value (row was not commited), or value not changed.
                if (e.Value == null || e.OldValue == null) return;
                if (e.Value.ToString() == e.OldValue.ToString()) return;

                AcceptState acceptState = (AcceptState) e.Value;

                // if not valid then reject edit -> cell on update remains unchanged, and no further events of any type are triggered
                // this means that the Edited and CellValidate event handlers will not call us on a bad edit
                // so we take care of it here:
                // should also update display bkg colors.
                if (!SetObjectAcceptedState(objectGridDataItem.ObjectSetInfo.ObjectStatusInstance.ECKey, acceptState, true))
                    e.Cancel = true;
            }
        }

        private void ObjectsRadGrid_CellValueChanged(object sender, GridViewCellEventArgs e)
        {
            if (m_ignoreGridViewCellValueChangeEvent)
                return;

            GridViewDataRowInfo dataRowInfo = e.Row as GridViewDataRowInfo;
            if (dataRowInfo == null)
                return;

            //Select cell events
            switch (e.Column.Name)
            {
                case OBJECT_SELECTEDDISPLAY_COLUMNNAME:
                {
                    if (e.Value == null)
                        return;

                    // The count is kept by hand. It never goes below zero, but it can drift from
                    // the real number of checked rows until ResetSelectedRowCount runs.
                    bool objectSelected = (bool)e.Value;
                    if (objectSelected)
                        m_selectedRowsCount++;
                    else
                    {
                        if (m_selectedRowsCount > 0)
                            m_selectedRowsCount--;
                    }

                    //Single Select
                    if (m_gridViewRowInfoSelectionStart != null)
                        MultiRowSelection(ObjectsRadGrid.CurrentRow, objectSelected);
                    else if (this.PropertyGroupOnMultipleSelection)
                        PropertyGroupingOnSelection();

                    // if we are filtering objects on sync status, then we don't immediately want to update the 
                    // availability of objects to accept since the check box is collapsed.
                    // We will handle updates when we are shifting filters.
                    if (ObjectsRadGrid.Columns[OBJECT_SELECTEDDISPLAY_COLUMNNAME].FilterDescriptor != null)
                        UpdateSelectedCountForFilteredRows(dataRowInfo);

                    UpdateSelectedObjectsCountDisplay();
                    break;
                }

                case ACCEPTED_STATE_COLUMNNAME:
                    // Passing false avoids the full recount on every accept or reject click.
                    UpdatePluginsAndCounts(false);

                    // just as with Accept/Reject state changes, we don't update, if we are in the process of updating a new filter
                    // ie: don't do anything when adding/removing filters. (selection, cell reset)
                    if (ObjectsRadGrid.Columns[ACCEPTED_STATE_COLUMNNAME].FilterDescriptor != null)
                        UpdateSelectedCountForFilteredRows(dataRowInfo);
 
                    break;
            }
        }
        #endregion


        #region Grid Filter -Event Handlers

        // qualifies as filter watching, but purpose is to support restoring search state after reevaluation of filters
        // tacked on to fearful filter events for different purpose, but can be used to support persistent filter without table search
        private void ObjectsRadGrid_FilterChanging(object sender, GridViewCollectionChangingEventArgs e)
        {
            var currentSearchRow = ObjectsRadGrid.MasterView.TableSearchRow;
            if (currentSearchRow != null)
            {  
                // The search text is saved and cleared before the filter is applied. FilterChanged
                // then re-runs it, so search results reflect the new filter.
                m_filterChangeSearchCriteria = currentSearchRow.SearchCriteria;
                currentSearchRow.Search("");
            }
        }

        private void ObjectsRadGrid_FilterChanged(object sender, GridViewCollectionChangedEventArgs e)
        {
            // restore grid search, if we reset search in order to execute filters
            if (!string.IsNullOrEmpty(m_filterChangeSearchCriteria))
            {
                var currentSearchRow = ObjectsRadGrid.MasterView.TableSearchRow;
                if (currentSearchRow != null)
                {
                    currentSearchRow.Search(m_filterChangeSearchCriteria);
                }

                // The saved criteria are cleared so that a later filter change without a prior
                // search does not restore stale text.
                m_filterChangeSearchCriteria = "";
            }

            UpdatePluginsAndCounts(true);

            //Update the sync-coloring -indication for a change in the filter
            UpdateDisplayStatusColors();
        }


        /// <summary>
        /// updates plugins used for feedback.
        /// </summary>
        /// <param name="resetSelectedCount">determines to include time consuming reset of selection state. disable if not neccessary to avoid potential performance hit.</param>
        private void UpdatePluginsAndCounts(bool resetSelectedCount)
        {
            if (resetSelectedCount)
                ResetSelectedRowCount(true);

            //Update the plugins with updated list of instances
            if (PropertyGroupOnMultipleSelection)
            {
                PropertyGroupingOnSelection();
                return;
            }

            // update plugins for currently selected row
            if (ObjectsRadGrid.SelectedRows.Count > 0)
            {
                ObjectGridDataItem objectGridDataItem = ObjectsRadGrid.SelectedRows[0].DataBoundItem as ObjectGridDataItem;
                if (objectGridDataItem != null)
                    DisplaySingleSelectView(objectGridDataItem.ObjectSetInfo.ObjectStatusInstance.ECKey);
            }
        }



        #endregion



        #region  Grid Column persistence - Event Handlers

        private void ObjectsRadGrid_ColumnsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any column change is saved at once, including changes made while the grid is being
            // set up.
            SetColumnOrderApplicationSetting();
        }

        private const string COLUMN_ORDER_FOR_HIERARCHICAL_VIEW_KEY = @"DifferencingControl2.ObjectsGrid.ColumnOrder.HierarchicalView";
        private const string COLUMN_ORDER_FOR_FLAT_VIEW_KEY = @"DifferencingControl2.ObjectsGrid.ColumnOrder.FlatView";

        // saves order of visible columns to application settings
        private void SetColumnOrderApplicationSetting()
        {
            if (m_hostApplication == null || m_hostApplication.Settings == null)
                return;

            string columnOrderKey = COLUMN_ORDER_FOR_FLAT_VIEW_KEY;
            // The flat and hierarchical views keep separate orders, since the hierarchy shows
            // different columns.
            if (HierarchicalView)
                columnOrderKey = COLUMN_ORDER_FOR_HIERARCHICAL_VIEW_KEY;

            // store order of visible columns for persistence
            StringBuilder colNames = new StringBuilder();
            foreach (var col in ObjectsRadGrid.Columns)
            {
                if (!col.IsVisible)
                    continue;

                if (colNames.Length > 0)
                    colNames.Append("|");

                colNames.Append(col.Name);
            }

            m_hostApplication.Settings[columnOrderKey] = colNames.ToString();
        }
 
        #endregion



        // provide options for hierarchical expansion different grid levels
        private void ObjectsRadGrid_ContextMenuOpening(object sender, ContextMenuOpeningEventArgs e)
        {
            GridDataCellElement cellElement = e.ContextMenuProvider as GridDataCellElement;
            if (cellElement != null)
            {
                // individual data cells should not have the column copy feature
                for (int i = 0; i < e.ContextMenu.Items.Count; i++)
                {
                    if (e.ContextMenu.Items[i].Text != RadGridLocalizationProvider .CurrentProvider .GetLocalizedString (  RadGridStringId.CopyMenuItem))
                        e.ContextMenu.Items[i].Visibility = ElementVisibility.Collapsed;
                }


                if (HierarchicalView)
                {
                    var expandAll = new RadMenuItem(DiffResources.EXPAND_ALL_STRING);
                    expandAll.Click += expandAllMenuItem_Click;
                    e.ContextMenu.Items.Add(expandAll);

                    var collapseAll = new RadMenuItem(DiffResources.COLLAPSE_ALL_STRING);
                    collapseAll.Click += collapseAllMenuItem_Click;
                    e.ContextMenu.Items.Add(collapseAll);
                }
            }
            else
            {
                // Disable RadMenuItems from the column header panel - since we are using RadMenuItems for the hierarchy level

                GridHeaderCellElement cellElement2 = e.ContextMenuProvider as GridHeaderCellElement;
                if (cellElement2 != null)
                {
                    for (int i = 0; i < e.ContextMenu.Items.Count; i++)
                    {
                        if (e.ContextMenu.Items[i].Text == RadGridLocalizationProvider .CurrentProvider .GetLocalizedString (  RadGridStringId.ConditionalFormattingMenuItem))
                        {
                            // middle one disabled as well
                            e.ContextMenu.Items[i - 1].Visibility = ElementVisibility.Collapsed;
                            e.ContextMenu.Items[i].Visibility = ElementVisibility.Collapsed;
                            e.ContextMenu.Items[i + 1].Visibility = ElementVisibility.Collapsed;
                        }

                        if (e.ContextMenu.Items[i].Text == RadGridLocalizationProvider.CurrentProvider.GetLocalizedString(RadGridStringId.PinMenuItem))
                        {
                            e.ContextMenu.Items[i].Visibility = ElementVisibility.Collapsed;
                        }
                    }

                }
            }
        }

        void collapseAllMenuItem_Click(object sender, EventArgs e)
        {
            ExpandChildRows(ObjectsRadGrid.CurrentRow, false);
        }

        void expandAllMenuItem_Click(object sender, EventArgs e)
        {
            ExpandChildRows(ObjectsRadGrid.CurrentRow, true);
        }
    }
}
