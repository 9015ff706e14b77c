using System.Windows.Forms;
using System.Collections.Generic;

namespace Bentley.DesignSync.Controls
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Linq;
    using Bentley.EC.Persistence;
    using Bentley.ECExchange.Differencing;
    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects.Schema;
    using Bentley.DesignSync.Controls.Differencing;
    using Bentley.DesignSync.Interfaces;
    using Telerik.WinControls.UI;

    /// <summary>
    /// A control to display the differences within an ECChangeSet between a previous and a new 
    /// version of an ECInstance.
    /// </summary>
    public partial class DifferencingControl2 : IDifferencingControlBase
    {
        #region Member Variables

        #endregion

        #region Private Methods
        #region UserColumns

        /// <summary>
        /// Add User columns to the ObjectsRadGrid.
        /// </summary>
        private void AddUserColumns()
            {
            // Without a host application there is no source of user columns, and the grid stays
            // unchanged.
            if (null == m_hostApplication)
                    {
                return;
                }

            IList<IUserGridColumn> userColumns = m_hostApplication.GetObjectGridUserColumns();

            if (null == userColumns)
                    {
                return;
                }

            if (null == m_userColumns)
                    {
                m_userColumns = new List<UserGridColumn>();
                }

            foreach (IUserGridColumn column in userColumns)
                    {
                // Columns already in the grid are skipped, so calling this again does not add
                // duplicate columns. A column that is none of the three known types is never
                // added.
                if (false == ObjectsRadGrid.Columns.Contains(column.Name))
                        {
                    UserGridTextBoxColumn textBoxColumn = column as UserGridTextBoxColumn;
                    if (null != textBoxColumn)
                            {
                        // Create and add GridViewTextBoxColumn
                        textBoxColumn.TelerikGridColumn = new GridViewTextBoxColumn(column.Name);
                        ObjectsRadGrid.MasterTemplate.Columns.Add(textBoxColumn.TelerikGridColumn);
                        m_userColumns.Add(textBoxColumn);
                        }

                    UserGridImageColumn imageColumn = column as UserGridImageColumn;
                    if (null != imageColumn)
                            {
                        // Create and add GridViewImageColumn
                        imageColumn.TelerikGridColumn = new GridViewImageColumn(column.Name);
                        ObjectsRadGrid.MasterTemplate.Columns.Add(imageColumn.TelerikGridColumn);
                        m_userColumns.Add(imageColumn);
                        }

                    UserGridComboBoxColumn comboBoxColumn = column as UserGridComboBoxColumn;
                    if (null != comboBoxColumn)
                            {
                        // Create and add GridViewComboBoxColumn
                        comboBoxColumn.TelerikGridColumn = new GridViewComboBoxColumn(column.Name);
                        ObjectsRadGrid.MasterTemplate.Columns.Add(comboBoxColumn.TelerikGridColumn);
                        m_userColumns.Add(comboBoxColumn);
                        }
                    }
                }

            // Properties are applied to every registered user column, including ones added in
            // earlier calls.
            foreach (UserGridColumn column in m_userColumns)
                    {
                column.SetAllTelerikProperties();
                }
            }

        /// <summary>
        /// Update the display within User columns. 
        /// </summary>
        private void UpdateUserColumns()
                    {
            // UpdateUserColumns does nothing unless AddUserColumns has already created
            // m_userColumns.
            if (null == m_hostApplication || null == m_userColumns)
                        {
                return;
                }
            // i must advance for every column, including ones with no values, so the slot index
            // stays aligned with the column's position in m_userColumns.
            int i = 0;
            foreach (UserGridColumn column in m_userColumns)
                            {
                // See ObjectGridHostApplication.GetObjectGridUserValue
                // An Instance may have zero or one of each registered UserGridColumn
                // Instances will be sparely populated. 

                // Determine if any object has a ECClassInfo for this column.
                bool anyObjectHasProperty = false;

                // Iterate over Instances in RadGridView
                foreach (var row in this.ObjectsRadGrid.Rows)
                {
                    ObjectGridDataItem item = row.DataBoundItem as ObjectGridDataItem;
                    if (null != item)
                    {
                        IECInstance ecInstance = m_sourceObjectSet.GetInstance(item.ObjectSetInfo.ObjectStatusInstance.ECKey);

                        object val = m_hostApplication.GetObjectGridUserValue(ecInstance, column.Name);
                        if (null != val)
                    {
                            UserPropertyValue ecInfo = val as UserPropertyValue;
                            // A plain value goes straight into the cell. A UserPropertyValue is
                            // stored on the item instead, and the column is rebound to it below.
                            if (null == ecInfo)
                            {
                                // Set value directly into cell
                                row.Cells[column.Name].Value = val;
                }
                else
                {
                                // at least one instance has an ECClassInfo for this column
                                anyObjectHasProperty = true;

                                if (null == item.UserPropertyValueCollection)
                                {
                                    item.UserPropertyValueCollection = new UserPropertyValueCollection();
}

                                // The value is stored under slot i, so the rebinding below can
                                // reach it through the UserPropertyN property with the same index.
                                item.UserPropertyValueCollection.Add(ecInfo, i);
                            }
                        }
                    }
                }

                // The column is rebound only when at least one row returned a UserPropertyValue.
                // Columns whose rows hold only plain values keep their original FieldName.
                if (anyObjectHasProperty)
                {
                    // Change GridViewColumn FieldName property to 
                    // refer to UserPropertyValueCollection.Value
                    string fieldName = "UserPropertyValueCollection.UserProperty" + i + ".Value";
                    GridViewDataColumn gridColumn = ObjectsRadGrid.Columns[column.Name];
                    // The FieldName is reassigned only when it differs, so repeated updates do not
                    // cause another rebinding.
                    if (null != gridColumn && gridColumn.FieldName != fieldName)
                    {
                       // Suspend layout during update and binding
                       ObjectsRadGrid.TableElement.BeginUpdate();
                        gridColumn.FieldName = fieldName;
                       // Resume layout and bind to the end of the update
                       ObjectsRadGrid.TableElement.EndUpdate();
                    }
                    }

                // Remember the column to start with
                i++;
                }
            }

        #endregion

        #region Show/Update

        private void UpdateComponentToolBarInstanceList(IEnumerable<IECKey> selectedKeys)
            {

            if (null == m_componentViewToolBar)
                {
                return;
                }

            // A null key list leaves the component view unchanged, while an empty list clears both
            // the selection and the view.
            if (null == selectedKeys)
                {
                return;
                }

            if (null != selectedKeys && selectedKeys.Any())
                {
                m_componentViewToolBar.ClearView(false);

                // Get the associated Instances from the keys
                List<IECInstance> instances = new List<IECInstance>();
                foreach (ECKey key in selectedKeys)
                    {
                    DiffStatus diffStatus = m_sourceObjectSet.GetStatus(key);
                    IECInstance instance = null;
                    // A deleted object no longer exists in the target, so its old version is
                    // shown. The cached instance in m_newEcInstanceList is preferred over
                    // rebuilding it from the source.
                    if (diffStatus == DiffStatus.Deleted)
                        {
                        // Original version
                        if (m_newEcInstanceList.ContainsKey(key))
                            {
                            instance = m_newEcInstanceList[key];
                            }
                        else
                            {
                            // Recreate what we gave to the application
                            instance = m_sourceObjectSet.GetSourceInstance(key);
                            }
                        }
                    else
                                {
                        // New version
                        instance = m_sourceObjectSet.GetTargetInstance(key);
                                }

                    if (null != instance)
                                {
                        // Check relationships are excluded
                        if (!(instance is IECRelationshipInstance))
                                    {
                            instances.Add(instance);
                                    }
                                }
                            }

                m_componentViewToolBar.AddComponentsToFeaturedView(instances.ToArray());
                            }
                        else
                            {
                m_componentViewHandler.ClearSelection();

                m_componentViewToolBar.ClearView(true);
                }
            }
        #endregion
        #endregion

        #region Selected Objects
        private void SetUpdateButtonEnabledState(bool enable)
                        {
            // The button is disabled first, so it stays disabled unless enabling is requested and
            // the change set allows it.
            UpdateButton.Enabled = false;
            if (enable)
                            {
                UpdateButton.Enabled = SetUpdateButtonEnabled();
                }
            }

        /// <summary>
        /// Returns true if there are any modifications in the ChangeSet
        /// </summary>
        /// <returns></returns>
        private bool SetUpdateButtonEnabled()
                            {
            // An explicitly set value for m_enableUpdatebutton overrides the check on the change
            // set.
            if (m_enableUpdatebutton.HasValue)
                                {
                return m_enableUpdatebutton.Value;
                }

            // Any new, deleted or modified relationship or instance enables the button. The order
            // of the checks only affects which one returns first.
            if (m_sourceObjectSet.GetRelationshipKeysWithStatus(DiffStatus.New).Count > 0)
                {
                return true;
                }

            if (m_sourceObjectSet.GetRelationshipKeysWithStatus(DiffStatus.Deleted).Count > 0)
                                    {
                return true;
                                }

            if (m_sourceObjectSet.GetRelationshipKeysWithStatus(DiffStatus.Modified).Count > 0)
                {
                return true;
                }

            if (m_sourceObjectSet.GetInstanceKeysWithStatus(DiffStatus.Deleted).Count > 0)
                                    {
                return true;
                                }

            if (m_sourceObjectSet.GetInstanceKeysWithStatus(DiffStatus.Modified).Count > 0)
                {
                return true;
                }

            if (m_sourceObjectSet.GetInstanceKeysWithStatus(DiffStatus.New).Count > 0)
                {
                return true;
                }

            return false;
            }

        /// <summary>
        /// Recount the selected rows.
        /// </summary>
        /// <param name="updateDisplay"></param>
        private void ResetSelectedRowCount(bool updateDisplay)
                        {
            // The count covers all unfiltered items, including rows hidden by level, so it can
            // exceed the number of visible rows.
            m_selectedRowsCount = 0;

            // Get all displayed rows, even hidden by level
            IEnumerable<ObjectGridDataItem> gridRowList = GetUnfilteredObjectGridDataItems();
            foreach (ObjectGridDataItem item in gridRowList)
                {
                if (item.ObjectSelected)
                            {
                    m_selectedRowsCount++;
                            }
                    }

            if (updateDisplay)
                                        {
                UpdateSelectedObjectsCountDisplay();
                                        }
                                    }

        private void SetAllRowsCheckboxState(bool select)
                                        {
            // List change notifications stay off while all rows change, so the grid does not react
            // to each row separately.
            m_gridRowManager.ActiveList.RaiseListChangedEvents = false;
            // Get all displayed rows, even hidden by level
            IEnumerable<ObjectGridDataItem> gridRowList = GetUnfilteredObjectGridDataItems();
            int count = SetRowsCheckboxState(gridRowList, select);

            // Update property grouping since selection has changed
            if (PropertyGroupOnMultipleSelection)
                                            {
                PropertyGroupingOnSelection();
                                            }

            // SetRowsCheckboxState adjusts the count row by row. Because every unfiltered row was
            // processed, the total is reset here instead: all rows when selecting, zero when
            // clearing.
            m_selectedRowsCount = 0;
            if (select)
                                {
                m_selectedRowsCount = count;
                                    }

            UpdateSelectedObjectsCountDisplay();
            m_gridRowManager.ActiveList.RaiseListChangedEvents = true;
                                }

        /// <summary>
        /// Sets the row state of GridViewRowInfo rows for a given set of IECKeys & true=select false=deselect 
        /// to the supplied state.
        /// Returns the count of rows that were found/updated. 
        /// </summary>
        private int SetRowSelectedState(HashSet<IECKey> keys, bool select, IEnumerable<ObjectGridDataItem> objectGridDataItems)
            {
            // Null or empty keys return 0 without touching any row.
            if (null == keys || 0 == keys.Count)
                {
                return 0;
                }

            // Get the rows associated with the keys specified.
            List<ObjectGridDataItem> rowList = new List<ObjectGridDataItem>(keys.Count);

            int count = 0;
            // Iterate over all rows and see which are in the existing HashSet.
            foreach (ObjectGridDataItem item in objectGridDataItems)
                {
                // Only rows whose key is in the set are counted. Keys that have no row add nothing
                // to the count.
                if (keys.Contains(item.ObjectSetInfo.ObjectStatusInstance.ECKey))
                    {
                    rowList.Add(item);
                    // Count the number that are being checked/unchecked
                    count++;
                    }
                }

            SetRowSelectedState(rowList, select);

            return count;
            }

        private void SetRowSelectedState(IList<ObjectGridDataItem> rowList, bool select)
            {
            // An empty list returns early, so property grouping is not recalculated when nothing
            // changed.
            if (rowList.Count == 0)
                {
                return;
                }

            SetRowsCheckboxState(rowList, select);

            if (PropertyGroupOnMultipleSelection)
                            {
                PropertyGroupingOnSelection();
                            }
                        }

        /// <summary>
        /// Select or deselect (true/false) the indicated rows and update the count.  Returns how many were checked.
        /// </summary>
        /// <param name="gridRowList">The rows to update</param>
        /// <param name="select">A flag to select or clear.</param>
        /// <returns>Number of rows updated.</returns>
        private int SetRowsCheckboxState(IEnumerable<ObjectGridDataItem> gridRowList, bool select)
            {
            // Ensure the selected IECKeys are checked, all others are unchecked.         
            int rowCount = 0;

            if (null == gridRowList)
                    {
                return rowCount;
                    }

            try
                    {
                // The flag makes the cell value change handler ignore these programmatic changes.
                // The finally block clears it even if an exception is thrown.
                m_ignoreGridViewCellValueChangeEvent = true;
                m_gridRowManager.ActiveList.RaiseListChangedEvents = false;
                foreach (ObjectGridDataItem row in gridRowList)
                    {
                    // Check if this row's status is different from require select status
                    rowCount++;

                    if (row.ObjectSelected != select)
                            {
                        if (select)
                                    {
                            m_selectedRowsCount++;
                                    }
                                else
                                    {
                            m_selectedRowsCount--;
                                    }

                        // Select or unselect this ObjectGridDataItem
                        row.ObjectSelectedDisplay = select;
                                }
                            }
                        }
            catch (Exception)
                        {
                throw;
                        }
            finally
                        {
                m_ignoreGridViewCellValueChangeEvent = false;
                m_gridRowManager.ActiveList.RaiseListChangedEvents = true;
                        }

            RefreshVisibleRows();

            return rowCount;
                    }

        private void UpdateSelectedObjectsCountDisplay()
                                {
            labelObjectCount.Text = m_selectedRowsCount.ToString() + " " + DiffResources.SELECTED;
                                }

        #endregion

        #region Accept/Reject Selected Objects
        private void SetSelectedRowsAcceptState(AcceptState acceptState)
            {
            // Get displayed rows
            IEnumerable<ObjectGridDataItem> gridRowList = GetUnfilteredObjectGridDataItems();

            // Update AcceptState for each selected row as long as it is not read-only.
            foreach (ObjectGridDataItem row in gridRowList)
                        {
                // A row changes only if it is checked, its AcceptedState cell is editable for this
                // host, and its state differs from the requested one.
                if (row.ObjectSelected
                    && row.AllowGridCellEdit(m_hostApplication, ACCEPTED_STATE_COLUMNNAME)
                    && acceptState != row.ObjectSetInfo.ObjectStatusInstance.AcceptedState)
                            {
                    IECKey key = row.ObjectSetInfo.ObjectStatusInstance.ECKey;
                    // A row without an ECKey is skipped.
                    if (null != key)
                                {
                        SetObjectAcceptedState(key, acceptState, true);
                            }
                        }
                    }

            // Refreshing GridViews can be very expensive if sorted or filtered by AcceptState Column, so reload it
            if (null == ObjectsRadGrid.Columns[ACCEPTED_STATE_COLUMNNAME].FilterDescriptor)
                        {
                RefreshVisibleRows();
                UpdatePluginsAndCounts(false);
                }
                else
                        {
                ObjectsRadGrid.MasterTemplate.Refresh();

                // Update the rest of the UI based on the new AcceptState of the Selected rows.
                UpdatePluginsAndCounts(true);
                        }
                    }

        #endregion

        #region Update Color
        private void UpdateDisplayStatusColors()
            {
            // Without a component view handler there is nothing to colour.
            if (null == m_componentViewHandler)
                {
                return;
                }

            // Displayed ECKeys have the following status', start with keys currently displayed.
            HashSet<IECKey> filteredKeys = GetFilteredECKeys();

                // Override groups are added in this order: Deleted, New, Modified, then Equal.
                List<InstanceViewOverrides> viewOverrides = new List<InstanceViewOverrides>(8);
                CreateAndAddInstanceViewOverrides(DiffStatus.Deleted, viewOverrides, filteredKeys);
                CreateAndAddInstanceViewOverrides(DiffStatus.New, viewOverrides, filteredKeys);
                CreateAndAddInstanceViewOverrides(DiffStatus.Modified, viewOverrides, filteredKeys);
                CreateAndAddInstanceViewOverrides(DiffStatus.Equal, viewOverrides, filteredKeys);

                m_componentViewHandler.ColorCodeComponents(viewOverrides);
                m_componentViewToolBar.UpdateView();
            }

        // Create a new InstanceViewOverride object for the specified diffstatus.
        private void CreateAndAddInstanceViewOverrides(DiffStatus diffStatus, IList<InstanceViewOverrides> viewOverridesList, HashSet<IECKey> filteredKeys)
            {
            IList<KeyValuePair<IECInstance, AcceptState>> unselectedList = new List<KeyValuePair<IECInstance, AcceptState>>();
            IList<KeyValuePair<IECInstance, AcceptState>> selectedList = new List<KeyValuePair<IECInstance, AcceptState>>();

            GetInstancesWithStatusForColoring(diffStatus, filteredKeys, ref unselectedList, ref selectedList);

                // Extract unique colors - need to convert to RBG int to account for alpha variations
            Dictionary<int, InstanceViewOverrides> colorToInstanceViewOverridesMap = new Dictionary<int, InstanceViewOverrides>();

            // First the unselected rows, grouped by Rgb value
            if (unselectedList.Count > 0)
                {
                foreach (KeyValuePair<IECInstance, AcceptState> keyStatusPair in unselectedList)
                    {
                    // The last argument tells the colour lookup that these instances are
                    // unselected.
                    int rgbColor = ConvertColorToRGBColor(Utilities.GetViewColorForDiffStatusAndAcceptState(diffStatus, keyStatusPair.Value, false));

                    if (!colorToInstanceViewOverridesMap.ContainsKey(rgbColor))
                        {
                        colorToInstanceViewOverridesMap.Add(rgbColor, new InstanceViewOverrides());
                        colorToInstanceViewOverridesMap[rgbColor].RGBColor = rgbColor;
                        }

                    InstanceViewOverrides instViewOverride = colorToInstanceViewOverridesMap[rgbColor];

                    instViewOverride.Instances.Add(keyStatusPair.Key);
                        }
                    }

            // Then the selected rows, grouped by Rgb value - this ensures some visible grouping to the user but only on selected instances.
            if (selectedList.Count > 0)
                {
                foreach (KeyValuePair<IECInstance, AcceptState> keyStatusPair in selectedList)
                    {
                    // The last argument tells the colour lookup that these instances are selected.
                    int rgbColor = ConvertColorToRGBColor(Utilities.GetViewColorForDiffStatusAndAcceptState(diffStatus, keyStatusPair.Value, true));

                    if (!colorToInstanceViewOverridesMap.ContainsKey(rgbColor))
                        {
                        colorToInstanceViewOverridesMap.Add(rgbColor, new InstanceViewOverrides());
                        colorToInstanceViewOverridesMap[rgbColor].RGBColor = rgbColor;
                        }

                    InstanceViewOverrides instViewOverride = colorToInstanceViewOverridesMap[rgbColor];

                    instViewOverride.Instances.Add(keyStatusPair.Key);
                    }
                }

            // Finally convert each color rgb grouping to a diffStatus ViewOverride
            foreach (KeyValuePair<int, InstanceViewOverrides> item in colorToInstanceViewOverridesMap)
                    {
                viewOverridesList.Add(item.Value);
                    }
                }

        // Runs in O(1) time
        private int ConvertColorToRGBColor(Color color)
            {
            // Setting alpha to zero before ToArgb makes colours that differ only in transparency
            // share one key. For example, 0x80FF0000 and 0xFFFF0000 both become 0x00FF0000, which
            // is 16711680.
            return Color.FromArgb(0, color).ToArgb();
            }

        #endregion

        #region Event ToolStripButtonClicked
        /// <summary>
        /// Event Store the instance and display properties
        /// </summary>
        private void toolStripSelectAllButton_Click(object sender, EventArgs e)
                            {
            SetAllRowsCheckboxState(true);
                            }

        private void toolStripClearAll_Click(object sender, EventArgs e)
                                {
            SetAllRowsCheckboxState(false);
                        }

        private void toolStripAccept_Click(object sender, EventArgs e)
                        {
            SetSelectedRowsAcceptState(AcceptState.Accepted);
                        }

        private void toolStripReject_Click(object sender, EventArgs e)
                    {
            SetSelectedRowsAcceptState(AcceptState.Rejected);
                    }

        private void toolStripUndecide_Click(object sender, EventArgs e)
                {
            SetSelectedRowsAcceptState(AcceptState.Undecided);
        }

        private void toolStripButtonIncludeAccepted_Click(object sender, EventArgs e)
                {
            PopulateObjectsGridView();
            }

               private void toolStripButtonShowRejected_Click(object sender, EventArgs e)
                    {
                PopulateObjectsGridView();
                        }

        private void toolStripButtonShowAlwaysRejected_Click(object sender, EventArgs e)
                                {
                    PopulateObjectsGridView();
                                }

               private void toolStripButtonShowPartial_Click(object sender, EventArgs e)
                        {
            PopulateObjectsGridView();
                        }

        private void toolStripButtonShowUndecided_Click(object sender, EventArgs e)
                    {
                PopulateObjectsGridView();
            }

        private void toolStripButtonHome_Click(object sender, EventArgs e)
            {
            StoreObjectGridState();
            PopulateObjectsGridView();

            // Reset button colors
            this.toolStripButtonHome.Visible = false;
            this.toolStripButtonHome.Visible = true;
            m_homeButtonClicked = true;
            }

        private void toolStripButtonBack_Click(object sender, EventArgs e)
                    {
            // Back does nothing while the history is empty.
            if (null == m_objectsGridListHistory || m_objectsGridListHistory.Count < 1)
                        {
                return;
                        }

            // The Back button will populate the previously filtered list pushed on the stack
            // Otherwise, remove from stack and populate with last list in stack.        
            if (m_homeButtonClicked)
                    {
                m_objectsGridListHistory.Push(new List<IECKey>());
                }
            m_homeButtonClicked = false;

            // A single entry is the list currently shown, so going back returns to the full,
            // unfiltered view and empties the history.
            if (m_objectsGridListHistory.Count == 1)
                    {
                m_objectsGridListHistory.Clear();
                PopulateObjectsGridView();

                // Reset button colors
                this.toolStripButtonBack.Visible = false;
                this.toolStripButtonBack.Visible = true;
                }
            else
                {
                // The top entry is the list currently shown and is discarded. The entry below it
                // is repopulated, and it is expected to be pushed again when shown.
                m_objectsGridListHistory.Pop();
                IList<IECKey> previousList = m_objectsGridListHistory.Pop();
                PopulateObjectsGridView(previousList, ObjectGridListSource.BackButtonClick);
            }
        }

        private void toolStripGroupBy_Click(object sender, EventArgs e)
        {
            toolStripGroupBy.Checked = !toolStripGroupBy.Checked;
            ToggleGroupPanel();
        }

        private void toolStripSearchRow_Click(object sender, EventArgs e)
            {
            toolStripSearchRow.Checked = !toolStripSearchRow.Checked;
            ToggleSearchRow();
            }

        private void toolStripHierarchy_Click(object sender, EventArgs e)
            {            
            toolStripHierarchy.Checked = !toolStripHierarchy.Checked;

            // Fire event to the host.
            if (null != HierarchyButtonClicked)
                {
                ToolStripButtonClickedEventArgs args = new ToolStripButtonClickedEventArgs(toolStripHierarchy.Checked);
                HierarchyButtonClicked(this, args);
                // If the host cancels, the check state is reverted and the columns and rows are
                // left unchanged.
                if (args.Cancel)
                    {
                    // Change back if cancelled.
                    toolStripHierarchy.Checked = !toolStripHierarchy.Checked;
                    return;
                    }
                }
            // The column order is set before repopulating, so the new rows use the hierarchy
            // layout.
            SetColumnsOrder();
            PopulateObjectsGridView();
            }

        private void SettingsToolStripButton_Click(object sender, EventArgs e)
            {
            PropertiesSettingsForm settingsForm = new PropertiesSettingsForm(this);
            settingsForm.ShowDialog();
            }

        #endregion

        /// <summary>
        /// Asks the host to validate the selected modifications and shows the invalid instances.
        /// </summary>
        private bool ValidateSelections()
        {
            IList<IECInstance> invalidECInfos;
            bool result = m_hostApplication.ValidateSelections(m_sourceObjectSet, m_objectStatusCollection, out invalidECInfos);
            if (result)
                            {
                return true;
                            }

            // A failed validation with no invalid instances returns false without changing the
            // grid.
            if (null == invalidECInfos || invalidECInfos.Count < 1)
                                {
                return false;
                                }

            ShowInvalidInstances(invalidECInfos);

            return false;
            }

        private void ShowInvalidInstances(IList<IECInstance> instances)
            {
            HashSet<IECKey> hashECKeys = new HashSet<IECKey>();

            foreach (IECInstance instance in instances)
                {
                // An entity instance will return just its key
                // A relationship instance can return its source and target key if we need to toggle off DisplayRelationships and still show the relationship
                IECRelationshipInstance relInstance = instance as IECRelationshipInstance;
                if (null != relInstance)
                    {
                    // When relationships are shown as properties, a relationship has no row of its
                    // own, so its source and target instances are listed instead.
                    if (DisplayRelationshipsAsProperties)
                        {
                        AddECKeyToHashSet(hashECKeys, Utilities.GetSyncKey(relInstance.Source));
                        AddECKeyToHashSet(hashECKeys, Utilities.GetSyncKey(relInstance.Target));
                        }
                    else
                        {
                        // Relationship will be displayed but we could also show the source and target instances
                        AddECKeyToHashSet(hashECKeys, Utilities.GetSyncKey(relInstance));
                        }
                    }
                else
                    {
                    AddECKeyToHashSet(hashECKeys, Utilities.GetSyncKey(instance));
                    }
                }

            PopulateObjectsGridView(hashECKeys.ToList(), ObjectGridListSource.InvalidInstanceDisplay);
            }

        private static void AddECKeyToHashSet(HashSet<IECKey> hashECKeys, IECKey key)
            {
            // Null keys are ignored. Duplicates are not added again, so each instance appears once
            // in the hint list.
            if (null == key)
                {
                return;
                }

            if (!hashECKeys.Contains(key))
                {
                hashECKeys.Add(key);
                }
            }

        private void FilterButtonsSetEnabled(bool enabled)
            {
            this.toolStripButtonLoadDeleted.Enabled = enabled;
            this.toolStripButtonLoadEqual.Enabled = enabled;
            this.toolStripButtonLoadModified.Enabled = enabled;
            this.toolStripButtonLoadNew.Enabled = enabled;
                }

        private void NavigationButtonsSetEnabled(bool enabled)
            {
            foreach (ToolStripItem item in this.toolStripFilters.Items)
                {
                // Only the Home and Back buttons are enabled or disabled. Every other item in the
                // filter strip is left as it is.
                if (item != this.toolStripButtonHome && item != this.toolStripButtonBack)
                    {
                    // Skip all but Home & Back Buttons
                    continue;
                    }
                item.Enabled = enabled;
            }
            }

        private void UpdateBackButtonEnabledState()
            {
            this.toolStripButtonBack.Enabled = false;
            if (null == m_objectsGridListHistory)
                {
                return;
                    }

            // Back is enabled only while at least one list is in the history.
            if (m_objectsGridListHistory.Count > 0)
                {
                this.toolStripButtonBack.Enabled = true;
                }
            }

        private void btnDisplayModel_Click(object sender, EventArgs e)
        {
            if (null != DisplayModelButtonClicked)
                {
                // The colour display state is captured before the model switch, which may change
                // it, and restored after the colours are recomputed.
                bool displayColorStatus = false;
                if (null != m_componentViewHandler)
            {
                    displayColorStatus = m_componentViewHandler.DisplayStatusColors;
            }

                // The handler receives the value before it is toggled. The button text then names
                // the model that the next click will show.
                DisplayModelButtonClicked(m_displayNewModel);
                m_displayNewModel = !m_displayNewModel;
                if (m_displayNewModel)
                {
                    this.DisplayModelButton.Text = DiffResources.DISPLAYNEWMODEL_STRING;
                }
                else
                {
                    this.DisplayModelButton.Text = DiffResources.DISPLAYOLDMODEL_STRING;
                }

                this.DisplayModelButton.Refresh();

                if (null != m_componentViewHandler)
            {
                    // Update new display so it is aligned
                    UpdateDisplayStatusColors();

                    // Restore display to previous state
                    m_componentViewHandler.DisplayStatusColors = displayColorStatus;
            }
        }
        }

        #region Private Properties

        /// <summary>
        /// Cache of the current AcceptState for the modified Instance ECKeys from the IDifferncingControl.
        /// </summary>
        private Dictionary<ECKey, AcceptState> AcceptStatesForColoringCache { get; set; }

        /// <summary>
        /// True if the host display options ask for property grouping on multiple selection.
        /// </summary>
        private bool PropertyGroupOnMultipleSelection
            {
            get
                {
                bool groupOnSelection = false;
                // This is a bit flag test, so other display options set at the same time do not
                // affect the result.
                if ((m_hostApplication.GetDisplayOptions() & DifferencingControlDisplayOptions.PropertyGroupOnMultipleSelection) == DifferencingControlDisplayOptions.PropertyGroupOnMultipleSelection)
                    {
                    groupOnSelection = true;
                    }
                return groupOnSelection;
                }
            }

        /// <summary>
        /// Builds a map of the current AcceptState for modified instances and for unmodified instances with modified relationships.
        /// </summary>
        private Dictionary<ECKey, AcceptState> QueryModifiedInstanceECKeyToAcceptStateMap()
            {
            Dictionary<ECKey, AcceptState> acceptStates = new Dictionary<ECKey, AcceptState>();
            IList<ECKey> modifiedKeys = m_sourceObjectSet.GetInstanceKeysWithStatus(DiffStatus.Modified);
            if (null != modifiedKeys)
                {
                foreach (ECKey key in modifiedKeys)
                    {
                    // An instance that is both modified and in m_equalInstancesWithModifiedRels
                    // ends up with one entry. The later assignment overwrites the earlier one.
                    acceptStates[key] = GetAcceptedState(key);
                    }

                // Equal instances with changed relationships are added only when the modified key
                // list is not null.
                foreach (ECKey key in m_equalInstancesWithModifiedRels)
                    {
                    acceptStates[key] = GetAcceptedState(key);
                    }
                }

            return acceptStates;
            }

        /// <summary>
        /// Updates our cached dictionary with the current AcceptStates for all modified ECKeys.
        /// </summary>
        private void CaptureAndUpdatedCachedAcceptStatesForColoring()
                {
            AcceptStatesForColoringCache = QueryModifiedInstanceECKeyToAcceptStateMap();
                }

        /// <summary>
        /// Gets the ChangedSet based on the current source ObjectSet & currently selected objects.
        /// </summary>
        private ChangeSet GetSelectedChangeSet()
        {
            if (null == m_sourceObjectSet)
                 {
                return null;
            }

            // All changed keys are used, not only the checked rows. Each one contributes its
            // status object.
            List<ECKey> selectedKeys = GetAllChangedKeys();
            if (null == selectedKeys)
            {
                return null;
            }

            List<IObjectStatus> objectStatusList = new List<IObjectStatus>();
            foreach (ECKey key in selectedKeys)
                        {
                objectStatusList.Add(this.GetObjectStatusInstance(key));
                        }

            // When nothing has changed, the host is not asked for a change set, and null is
            // returned.
            if (0 == objectStatusList.Count)
                        {
                return null;
                        }

            // Create the selected change set from the object status collection
            ChangeSet result = m_hostApplication.GetChangeSet(m_sourceObjectSet, objectStatusList);
            return result;
        }

        /// <summary>
        /// Gets the keys of all new, deleted and modified relationships and instances.
        /// </summary>
        private List<ECKey> GetAllChangedKeys()
            {
            List<ECKey> changedKeys = new List<ECKey>();
            changedKeys.AddRange(m_sourceObjectSet.GetRelationshipKeysWithStatus(DiffStatus.New));
            changedKeys.AddRange(m_sourceObjectSet.GetRelationshipKeysWithStatus(DiffStatus.Deleted));
            changedKeys.AddRange(m_sourceObjectSet.GetRelationshipKeysWithStatus(DiffStatus.Modified));
            changedKeys.AddRange(m_sourceObjectSet.GetInstanceKeysWithStatus(DiffStatus.Deleted));
            changedKeys.AddRange(m_sourceObjectSet.GetInstanceKeysWithStatus(DiffStatus.Modified));
            changedKeys.AddRange(m_sourceObjectSet.GetInstanceKeysWithStatus(DiffStatus.New));
            return changedKeys;
            }

        /// <summary>
        /// The DiffControl system does not request Instance state for unmodified instances.
        /// In EC world, Instances which are unmodified but whose relationfships are modified
        /// are considred Modified... thus we need to create the set ourselves with the relationship keys.
        /// </summary>
        private void FillInstancesWithModifiedRelationshipsHashSet()
        {
            if (m_equalInstancesWithModifiedRels == null)
                {
                m_equalInstancesWithModifiedRels = new HashSet<ECKey>();
            }

            // The set is rebuilt from scratch on every call, so instances whose relationship
            // changes have gone are removed.
            m_equalInstancesWithModifiedRels.Clear();
            
            // Iterate over the added and deleted relationship keys.
            var modifiedRelationshipsKeys = new List<ECKey>();
            modifiedRelationshipsKeys.AddRange(m_sourceObjectSet.GetRelationshipKeysWithStatus(DiffStatus.New));
            modifiedRelationshipsKeys.AddRange(m_sourceObjectSet.GetRelationshipKeysWithStatus(DiffStatus.Deleted));

            foreach (var relKey in modifiedRelationshipsKeys)
            {
                IECRelationshipInstance relInstance = m_sourceObjectSet.GetInstance(relKey) as IECRelationshipInstance;
                if (null != relInstance)
                {
                    // Check the supporting class
                    IECRelationshipClass relClass = relInstance.ClassDefinition as IECRelationshipClass;
                    if (null != relClass)
                    {
                        // Each end is marked only if the relationship's AcceptState is not
                        // read-only from that end, so the two ends are decided independently.
                        if (!Utilities.RelationshipAcceptStateReadOnlyFromThisEnd(Utilities.GetSyncKey(relInstance.Source), relInstance, m_hostApplication))
                        {
                            UpdateInstancesWithModifiedRelationshipsSet(relInstance.Source);
                        }

                        if (!Utilities.RelationshipAcceptStateReadOnlyFromThisEnd(Utilities.GetSyncKey(relInstance.Target), relInstance, m_hostApplication))
                        {
                            UpdateInstancesWithModifiedRelationshipsSet(relInstance.Target);
                        }
                    }
                }
            }
        }

        private void UpdateInstancesWithModifiedRelationshipsSet(IECInstance instance)
                    {
            ECKey key = Utilities.GetSyncKey(instance);
            // Instances with any status other than Equal already carry their own state and are
            // ignored.
            if (DiffStatus.Equal != m_sourceObjectSet.GetStatus(key))
                {
                // Pertains to unmodified instances only
                return;
                }

            if (m_equalInstancesWithModifiedRels.Contains(key))
                    {
                // Already exists
                return;
                    }

            // The key is recorded before the AcceptState check, so an instance whose state is
            // already set stays in the set but keeps its state.
            m_equalInstancesWithModifiedRels.Add(key);

            IObjectStatus objectStatus = GetObjectStatusInstance(key);

            // Only a state still at None receives the default. Any existing decision is kept.
            if (AcceptState.None != objectStatus.AcceptedState)
                {
                return;
                }

            // Only updatable if not read-only state. Generally only if the indivudal Instance is not readonly, the 
            //  relationship Acceptstate might be syncronized in which case Instance is in fact readonly.
            // When switching Display options, relarionship instances/properties which need 
            // a minor attribute change need to be updated.
            bool releaseReadonlyState = objectStatus.IsReadOnly;
            // temporarily set this flag off.
            objectStatus.IsReadOnly = false;

            // When the host disables Undecided and the default is Undecided, Accept is used
            // instead.
            if (!m_hostApplication.UndecideOptionEnabled() && m_sourceObjectSet.DefaultAcceptedState == AcceptState.Undecided)
            {
                // Apply filtering so Undecided AcceptState is not allowed.
                                objectStatus.AcceptedState = AcceptState.Accepted;
                    }
                    else
                    {
                // Otherwise apply default DCS AcceptState
                objectStatus.AcceptedState = m_sourceObjectSet.DefaultAcceptedState;
                    }

            // Restore original value for the flag
            objectStatus.IsReadOnly = releaseReadonlyState;
                    
            }
        #endregion
    }
}
