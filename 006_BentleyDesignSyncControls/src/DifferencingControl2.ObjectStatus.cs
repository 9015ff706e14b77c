using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using Bentley.DesignSync.Controls.Differencing;
using Bentley.DesignSync.Interfaces;
using Bentley.EC.Persistence;
using Bentley.ECExchange.Differencing;
using Bentley.ECObjects.Instance;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace Bentley.DesignSync.Controls
{
    /// <summary>
    /// DifferencingControl2, a differencing control that uses Telerik controls
    /// instead of native Windows controls.
    /// </summary>
    public partial class DifferencingControl2 : IDifferencingControlBase
    {
        #region datagridview event delegate methods
        /// <summary>
        /// Every visible column's width is merged into the dictionary on each change, so widths
        /// saved earlier for now hidden columns are kept. If the host has no settings store nothing
        /// is recorded.
        /// </summary>
        private void ObjectsRadGrid_ColumnWidthChanged(object sender, System.Windows.Forms.ColumnWidthChangedEventArgs e)
        {
            if (null == m_hostApplication || null == m_hostApplication.Settings)
            {
                return;
            }
            if (null == m_dictAppSettingsColumnsWidth)
            {
                m_dictAppSettingsColumnsWidth = new Dictionary<string, int>();
            }
            foreach (GridViewDataColumn column in this.ObjectsRadGrid.Columns)
            {
                if (column.IsVisible)
                {
                    if (!m_dictAppSettingsColumnsWidth.ContainsKey(column.Name))
                    {
                        m_dictAppSettingsColumnsWidth.Add(column.Name, column.Width);
                    }
                    else
                    {
                        m_dictAppSettingsColumnsWidth[column.Name] = column.Width;
                    }
                }
            }

            // Widths use the invariant culture so the saved string parses the same under any
            // locale. For example, columns "Name" at 120 and "Status" at 80 give
            // "Name|120/Status|80/", with a trailing slash after the last entry.
            StringBuilder dictionartyElements = new StringBuilder();
            //build "Column1Name|Column1Width/Column2Name|Column2Width"
            foreach (KeyValuePair<string, int> entry in m_dictAppSettingsColumnsWidth)
            {
                dictionartyElements.Append(entry.Key + "|" + entry.Value.ToString(CultureInfo.InvariantCulture) + "/");
            }

            m_hostApplication.Settings[APPSETTINGS_COLUMN_WIDTH] = dictionartyElements.ToString();
        }

        /// <summary>
        /// Persist sort direction & sorted column in the host app settings as a string (columnName|direction).
        /// Filter settings are not persisted.
        /// </summary>
        private void ObjectsRadGrid_SortChanged(object sender, GridViewCollectionChangedEventArgs e)
        {
            if (null == m_hostApplication)
            {
                return;
            }
            // Only events that name an existing grid column are persisted; other sort
            // notifications are ignored.
            if (String.IsNullOrEmpty(e.PropertyName))
            {
                return;
            }
            if (!this.ObjectsRadGrid.Columns.Contains(e.PropertyName))
            {
                return;
            }
            m_sortColumnName = e.PropertyName;
            //So just persist the sort settings
            PersistHostSortSettings(m_sortColumnName, this.ObjectsRadGrid.Columns[m_sortColumnName].SortOrder);
        }

        // Telerik: set the values that can be edited to be equal to whatever options are available,
        // and make others disappear from the combobox.
        private void ObjectsRadGrid_CellEditorInitialized(object sender, GridViewCellEventArgs e)
        {
            if (this.ObjectsRadGrid.Columns[ACCEPTED_STATE_COLUMNNAME].Index != e.ColumnIndex)
            {
                return;
            }

            RadDropDownListEditor editor = this.ObjectsRadGrid.ActiveEditor as RadDropDownListEditor;

            if (null == editor)
            {
                return;
            }

            RadDropDownListEditorElement element = (RadDropDownListEditorElement)editor.EditorElement;

            if (null == element)
            {
                return;
            }

            // Clears the selection before the filter is set so the old value is not matched
            // against the reduced item list, then restores the cell's current value once only the
            // allowed states are left.
            element.SelectedValue = null;
            element.Filter = new Predicate<RadListDataItem>(this.FilterAcceptedStateComboBox);
            element.SelectedValue = this.ObjectsRadGrid.CurrentCell.Value;
        }

        private bool FilterAcceptedStateComboBox(RadListDataItem item)
        {
            // None and LockedUndecided are never offered in the accepted state combo box; only the
            // other AcceptState values can be chosen by the user.
            AcceptState state = (AcceptState)item.Value;
            if (state == AcceptState.None || state == AcceptState.Partial)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Persist sort direction & sorted column in the host app settings as a string (colunName|direction)		
        /// where direction is 2 for ascending, 1 for descending and 0 otherwise
        /// </summary>
        private void PersistHostSortSettings(string columnName, RadSortOrder sortDirection)
        {
            // Direction is stored as a digit: Ascending is written as 2 and Descending as 1. For
            // example, sorting "Name" ascending is stored as "Name|2". Any other order is stored
            // as 0.
            string settingsSortColumnAndDirection = "";
            switch (sortDirection)
            {
                case RadSortOrder.Ascending:
                    settingsSortColumnAndDirection = columnName + "|2";
                    break;
                case RadSortOrder.Descending:
                    settingsSortColumnAndDirection = columnName + "|1";
                    break;
                default:
                    settingsSortColumnAndDirection = columnName + "|0";
                    break;
            }
            // Without a host settings store the sort choice is silently dropped.
            if (null != m_hostApplication.Settings)
            {
                m_hostApplication.Settings["DifferencingControl2.ObjectsGrid.SortColumn"] = settingsSortColumnAndDirection;
            }
        }
        #endregion

        #region render methods

        // Telerik: add our custom header cell for the object select column, which includes
        //  a checkbox just like it does in Winforms.
        private void ObjectsRadGrid_CreateCell(object sender, GridViewCreateCellEventArgs e)
        {
            if (e.CellType == typeof(GridCheckBoxHeaderCellElement))
            {
                // The header cell is created again when the grid rebuilds its elements, so the
                // click handler is attached to each new checkbox, and the field keeps the latest
                // one. The checkbox is read-only, so a click changes the sort instead of toggling
                // the check state.
                RadGridCustomCheckBoxHeaderCellElement radHeaderCheckBox =
                    new RadGridCustomCheckBoxHeaderCellElement(e.Column, e.Row);
                e.CellElement = radHeaderCheckBox;
                radHeaderCheckBox.CheckBox.ReadOnly = true;
                m_objectSelectedColumnHeaderCheckBox = radHeaderCheckBox.CheckBox;
                m_objectSelectedColumnHeaderCheckBox.Click += new EventHandler(this.radCheckBoxHeaderCell_Click);
            }
        }

        private void radCheckBoxHeaderCell_Click(object sender, EventArgs e)
        {
            // A header click steps the selection column's sort through Ascending, then Descending,
            // then None, and back to Ascending.
            RadSortOrder sortOrder = this.ObjectsRadGrid.Columns[OBJECT_SELECTEDDISPLAY_COLUMNNAME].SortOrder;
            RadSortOrder approachingSortOrder = RadSortOrder.None;
            switch (sortOrder)
            {
                case RadSortOrder.Ascending:
                    approachingSortOrder = RadSortOrder.Descending;
                    break;
                case RadSortOrder.Descending:
                    approachingSortOrder = RadSortOrder.None;
                    break;
                case RadSortOrder.None:
                    approachingSortOrder = RadSortOrder.Ascending;
                    break;
            }
            this.ObjectsRadGrid.Columns[OBJECT_SELECTEDDISPLAY_COLUMNNAME].Sort(approachingSortOrder, false);
        }

        // Telerik: update the text color for each row based on the diff status of the object/relationship.
        //  And change the color of the highlighted row if necessary.
        private void ObjectsRadGrid_RowFormatting(object sender, RowFormattingEventArgs e)
        {
            // Rows are assumed to be bound to ObjectGridDataItem; a row bound to anything else
            // throws here.
            ObjectGridDataItem item = (ObjectGridDataItem)e.RowElement.Data.DataBoundItem;
            if (item.ObjectSetInfo.DifferencingStatus == DiffStatus.Equal)
            {
                // Equal rows drop the local color and fall back to the theme's color, while
                // changed rows get the color for their diff status.
                e.RowElement.ResetValue(VisualElement.ForeColorProperty, ValueResetFlags.Local);
            }
            else
            {
                e.RowElement.ForeColor = Utilities.GetTextColorForDiffStatus(item.ObjectSetInfo.DifferencingStatus);
            }

            // highlight selected/current row
            if (m_rowHighlightColor.HasValue)
            {
                if (e.RowElement.IsSelected || e.RowElement.IsCurrent)
                {
                    e.RowElement.GradientStyle = Telerik.WinControls.GradientStyles.Solid;
                    e.RowElement.BackColor = m_rowHighlightColor.Value;
                }
                else
                {
                    // Row elements are reused as the grid scrolls, so highlight values set locally
                    // must be reset on rows that are not highlighted; otherwise stale highlighting
                    // would appear on recycled rows.
                    e.RowElement.ResetValue(LightVisualElement.DrawFillProperty, ValueResetFlags.Local);
                    e.RowElement.ResetValue(VisualElement.BackColorProperty, ValueResetFlags.Local);
                    e.RowElement.ResetValue(LightVisualElement.GradientStyleProperty, ValueResetFlags.Local);
                    e.RowElement.ResetValue(LightVisualElement.DrawBorderProperty, ValueResetFlags.Local);
                }
            }
        }

        // Telerik: handle selection of multiple rows using shift click, just like
        //  Winforms did.
        private void ObjectsRadGrid_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The start row is cleared on every press, so it is only kept when shift is held while
            // clicking in the selection column.
            m_gridViewRowInfoSelectionStart = null;
            if (null == ObjectsRadGrid.CurrentRow)
            {
                return;
            }
            if (this.ObjectsRadGrid.Columns[OBJECT_SELECTEDDISPLAY_COLUMNNAME].Index == this.ObjectsRadGrid.CurrentColumn.Index)
            {
                if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Shift)
                {
                    m_gridViewRowInfoSelectionStart = this.ObjectsRadGrid.CurrentRow;
                }
            }
        }

        // Telerik: handles what can be edited in the data grid view on a per-item per-column basis.
        private void ObjectsRadGrid_CellBeginEdit(object sender, GridViewCellCancelEventArgs e)
        {
            ObjectGridDataItem item = e.Row.DataBoundItem as ObjectGridDataItem;

            if (null == item)
            {
                return;
            }

            // not all columns can be edited
            if (!item.AllowGridCellEdit(m_hostApplication, e.Column.Name))
            {
                e.Cancel = true;
                return;
            }
        }

        private void ObjectsRadGrid_ViewCellFormatting(object sender, CellFormattingEventArgs e)
        {
            // highlight selected/current cell
            if (m_rowHighlightColor.HasValue)
            {
                if (e.CellElement.RowElement.IsCurrent || e.CellElement.RowElement.IsSelected)
                {
                    e.CellElement.BorderColor = m_rowHighlightColor.Value;
                    e.CellElement.BorderBoxStyle = Telerik.WinControls.BorderBoxStyle.SingleBorder;
                    e.CellElement.BorderGradientStyle = Telerik.WinControls.GradientStyles.Solid;
                    e.CellElement.DrawFill = false;
                }
                else
                {
                    // Cell elements are recycled too, so the border and fill set for highlighted
                    // cells are reset locally on all other cells.
                    e.CellElement.ResetValue(LightVisualElement.BorderColorProperty, ValueResetFlags.Local);
                    e.CellElement.ResetValue(LightVisualElement.BorderBoxStyleProperty, ValueResetFlags.Local);
                    e.CellElement.ResetValue(LightVisualElement.BorderGradientStyleProperty, ValueResetFlags.Local);
                    e.CellElement.ResetValue(LightVisualElement.DrawFillProperty, ValueResetFlags.Local);
                }
            }
        }

        // Telerik: Customize the cell appearance based on the column. The AcceptState column
        //  gets a locked text when it is not editable.
        private void ObjectsRadGrid_CellFormatting(object sender, CellFormattingEventArgs e)
        {
            // change the text for items where changes are not allowed
            if (e.Column.Name == ACCEPTED_STATE_COLUMNNAME)
            {
                ObjectGridDataItem item = e.Row.DataBoundItem as ObjectGridDataItem;
                if (null != item)
                {
                    bool itemCannotBeChanged = !item.AllowGridCellEdit(m_hostApplication, ACCEPTED_STATE_COLUMNNAME);
                    // Equal items keep their normal text even when locked. Locked changed items
                    // show their accepted state followed by the locked marker.
                    if (itemCannotBeChanged &&
                        item.ObjectSetInfo.DifferencingStatus != DiffStatus.Equal)
                    {
                        e.CellElement.Text = Utilities.GetChangeTextForAcceptedState(item.ObjectSetInfo.ObjectStatusInstance.AcceptedState) +
                                             " " + DiffResources.LOCKEDI_STRING;
                    }
                }
            }
            else
            {
                // Resets the text drawing property on cells outside the accepted state column,
                // since cell elements are reused across columns.
                e.CellElement.ResetValue(LightVisualElement.DrawTextProperty, ValueResetFlags.Local);
            }

            // don't need to set text colors here, we set them for the entire row above.
        }

        /// <summary>
        /// When clicking on the header or applying filters check to see if any rows 
        /// matching the filter are selected and if so reduce the number of selected rows
        /// </summary>
        private void UpdateSelectedCountForFilteredRows(GridViewDataRowInfo gridDataRowInfo)
        {
            UpdateSelectedCountForFilteredRowsRecursive(gridDataRowInfo);

            // update the count
            UpdateSelectedObjectsCountDisplay();
        }

        /// <summary>
        /// When clicking on the header or applying filters check to see if any rows/parent rows 
        /// matching the filter are selected and reduce the count of selected objects.
        /// </summary>
        private void UpdateSelectedCountForFilteredRowsRecursive(GridViewDataRowInfo gridDataRowInfo)
        {
            if (null == gridDataRowInfo)
            {
                return;
            }
            ObjectGridDataItem objectGridDataItem = gridDataRowInfo.DataBoundItem as ObjectGridDataItem;
            if (null == objectGridDataItem)
            {
                return;
            }
            if (!UtilitiesTelerik.IsRowFiltered(this.ObjectsRadGrid, gridDataRowInfo))
            {
                return;
            }
            // Every filtered row that is selected lowers the selected count by one. The walk then
            // continues up through parent rows, but stops at the first parent that is missing,
            // unbound or not filtered.
            if (objectGridDataItem.ObjectSelected)
            {
                m_selectedRowsCount--;
            }
            if (null != gridDataRowInfo.Parent)
            {
                GridViewDataRowInfo parentGridVewDataRow = gridDataRowInfo.Parent as GridViewDataRowInfo;
                UpdateSelectedCountForFilteredRowsRecursive(parentGridVewDataRow);
            }
        }
        #endregion

        #region Dialog UI methods

        /// <summary>
        /// Sends a change to the hostapp when the selection in the object grid view (objectradgrid) 
        /// changes to reflect the highlighted option in the component toolbar.
        /// </summary>
        private void UpdateComponentsListInComponentToolBar()
        {
            HashSet<IECKey> instances = this.GetCurrentCheckBoxSelectionKeys();
            this.UpdateComponentToolBarInstanceList(instances);
        }

        /// <summary>
        /// Returns a unique collection of ECKeys that represent the checked check box rows in the UI grid.
        /// </summary>
        private HashSet<IECKey> GetCurrentCheckBoxSelectionKeys()
        {
            HashSet<IECKey> keys = new HashSet<IECKey>();

            // Unfiltered items are used, so checked rows count even when hidden by the current
            // filter, and the HashSet keeps each key only once.
            IEnumerable<ObjectGridDataItem> items = this.GetUnfilteredObjectGridDataItems();

            foreach (ObjectGridDataItem item in items)
            {
                if (item.ObjectSelected)
                {
                    keys.Add(item.ObjectSetInfo.ObjectStatusInstance.ECKey);
                }
            }

            return keys;
        }

        /// <summary>
        /// Returns whether or not we should show a given diff status.
        /// </summary>
        private bool ShowDiffStatus(DiffStatus state)
        {
            bool show = true;
            // A status is hidden only when its toolbar toggle is unchecked; any status outside
            // these four is always shown.
            if (state == DiffStatus.New && this.toolStripButtonLoadNew.Checked == false ||
                state == DiffStatus.Modified && this.toolStripButtonLoadModified.Checked == false ||
                state == DiffStatus.Deleted && this.toolStripButtonLoadDeleted.Checked == false ||
                state == DiffStatus.Equal && this.toolStripButtonLoadEqual.Checked == false)
            {
                show = false;
            }
            return show;
        }
        #endregion

        #region Button Event Handlers

        /// <summary>
        /// Invokes the Accept event.
        /// The change set is created and the CancelEventArgs is false by default.
        /// Then the host implementor does the change set population and change set validation.
        /// If the hostimplementor sets the Cancel argument ON, the control's Accept button remains enabled.
        /// If the hostimplementor does not set the Cancel argument on, the control's Accept button is disabled.
        /// </summary>
        private void AcceptedButton_Click(object sender, EventArgs e)
        {
            // The undecided prompt comes first, so a cancelled prompt skips validation and
            // building the change set.
            if (!this.VerifyUserSelection())
            {
                return;
            }

            if (!this.ValidateSelections())
            {
                return;
            }

            ChangeSet changeSet = this.GetSelectedChangeSet();

            // The plugin manager is told to accept before the host handler runs, and it is not
            // rolled back if the host cancels.
            m_pluginManager.AcceptChanges();
            CancelEventArgs cancelEventArgs = new CancelEventArgs(false);
            if (null != this.AcceptButtonClicked)
            {
                // The new instance list is filled just before the host handler runs so the handler
                // can see it; on cancel it is cleared again.
                this.FillNewInstanceDictionary(changeSet);
                this.AcceptButtonClicked(changeSet, cancelEventArgs);
            }
            if (!cancelEventArgs.Cancel)
            {
                // When the host does not cancel, accepting is final in this dialog: update and
                // preview are disabled and the reject button becomes Close.
                this.UpdateButton.Enabled = false;
                this.PreviewButton.Enabled = false;
                this.RejectButton.Text = DiffResources.CLOSE_STRING;
            }
            else
            {
                m_newEcInstanceList.Clear();
            }
            this.UpdateComponentsListInComponentToolBar();
        }

        // invokes the preview event, passing along a change set for the
        // selected objects/relationships
        private void PreviewButton_Click(object sender, EventArgs e)
        {
            // Without a preview handler there is nothing to preview, so validation and building
            // the change set are skipped.
            if (null == this.PreviewButtonClicked)
            {
                return;
            }

            if (!this.ValidateSelections())
            {
                return;
            }

            ChangeSet changeSet = this.GetSelectedChangeSet();
            this.ProcessPreview(changeSet);
        }

        /// <summary>
        /// This method processes preview changes. If the component view handler is 
        /// implemented, it updates the cached accept states and the status colors
        /// for the components in the view, and restores the display status colors setting.
        /// </summary>		
        /// <param name="changeSet">Changeset for all selected interesting objects</param>
        private void ProcessPreview(ChangeSet changeSet)
        {
            // The handler's status color setting is captured before the preview and restored
            // afterwards, because updating the colors during preview may change it.
            bool displayStatus = false;
            if (null != m_componentViewHandler)
            {
                displayStatus = m_componentViewHandler.DisplayStatusColors;
            }
            this.FillNewInstanceDictionary(changeSet);
            this.PreviewButtonClicked(changeSet);
            if (null != m_componentViewHandler)
            {
                this.CaptureAndUpdatedCachedAcceptStatesForColoring();
                this.UpdateDisplayStatusColors();
                this.UpdateComponentsListInComponentToolBar();
                m_componentViewHandler.DisplayStatusColors = displayStatus;
            }
        }

        private void FillNewInstanceDictionary(ChangeSet changeSet)
        {
            this.m_newEcInstanceList.Clear();
            if (null == changeSet)
            {
                return;
            }
            // Relationship instances are skipped; only plain instances, including computed ones,
            // go into the list. Keys whose string form is empty are left out.
            IEnumerator enumerator =
                changeSet.GetEnumerator(ChangeSetEnumeratorFlags.None);
            while (enumerator.MoveNext())
            {
                IECRelationshipInstance relInstance = enumerator.Current as IECRelationshipInstance;
                if (null == relInstance)
                {
                    IECInstance instance = enumerator.Current as IECInstance;
                    ECKey ecKey = Bentley.ECExchange.Differencing.Utility.GetSyncKey(instance, true, true);
                    if (ecKey.ToString().Length > 0)
                    {
                        this.m_newEcInstanceList.Add(ecKey, instance);
                    }
                }
            }
        }

        // checks the accept state of the changed objects and relationships.
        //
        // if something is undecided, prompts user if they want to
        // continue
        private bool VerifyUserSelection()
        {
            // Only new, modified and deleted items are counted; equal items never block accepting.
            int count = 0;
            List<ECKey> list = new List<ECKey>();
            list.AddRange(m_sourceObjectSet.GetInstanceKeysWithStatus(DiffStatus.New));
            list.AddRange(m_sourceObjectSet.GetInstanceKeysWithStatus(DiffStatus.Modified));
            list.AddRange(m_sourceObjectSet.GetInstanceKeysWithStatus(DiffStatus.Deleted));

            // Which relationship keys are checked depends on the display mode, so that the count
            // matches the rows the user can see.
            if (DisplayRelationshipsAsProperties)
            {
                // relationship changes are shown as properties on the instances, so the equal
                // instances whose relationships were modified are checked too.
                list.AddRange(m_equalInstancesWithModifiedRels);
            }
            else
            {
                list.AddRange(m_sourceObjectSet.GetRelationshipKeysWithStatus(DiffStatus.New));
                list.AddRange(m_sourceObjectSet.GetRelationshipKeysWithStatus(DiffStatus.Modified));
                list.AddRange(m_sourceObjectSet.GetRelationshipKeysWithStatus(DiffStatus.Deleted));
            }

            foreach (ECKey ecKey in list)
            {
                if ((AcceptState)GetAcceptedState(ecKey) == AcceptState.Undecided)
                {
                    count++;
                }
            }

            if (count > 0)
            {
                string message = String.Format(DiffResources.REMAINING_UNDECIDED_STRING, count);
                // A single undecided item gets its own message instead of the formatted count.
                if (1 == count)
                {
                    message = DiffResources.REMAINING_UNDECIDED_SINGLE_STRING;
                }

                DialogResult dr = MessageBox.Show(message, DiffResources.WARNING_STRING,
                                                  MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
                if (dr == DialogResult.Cancel)
                {
                    return false;
                }
            }

            return true;
        }

        // invokes the reject event.  This rejects all changes for all objects/relationships
        private void RejectButton_Click(object sender, EventArgs e)
        {
            // Rejects everything in the plugin manager and then notifies the host handler if one
            // is attached.
            m_pluginManager.RejectChanges();
            if (null != this.RejectButtonClicked)
            {
                this.RejectButtonClicked();
            }
        }
        #endregion

        // used to update the displayed list of changes when user toggles diff status menu item
        #region event handlers
        private void toolStripButtonLoadEqual_Click(object sender, EventArgs e)
        {
            // Toggling any status filter rebuilds the grid completely rather than filtering the
            // existing rows.
            this.PopulateObjectsGridView();
        }

        private void toolStripButtonLoadNew_Click(object sender, EventArgs e)
        {
            this.PopulateObjectsGridView();
        }

        private void toolStripButtonLoadModified_Click(object sender, EventArgs e)
        {
            this.PopulateObjectsGridView();
        }

        private void toolStripButtonLoadDeleted_Click(object sender, EventArgs e)
        {
            this.PopulateObjectsGridView();
        }
        #endregion

        #region DifferencingControl event handling code

        /// <summary>
        /// Gets the accepted state of the selected item.
        /// If we don't find the object in the ObjectStatusCollection it will be created.
        /// </summary>
        /// <param name="ecKey">ECKey that identifies the instance whose accepted state we're interested in.</param>
        /// <returns>The accepted state of the object.</returns>
        private DesignSync.Interfaces.AcceptState GetAcceptedState(IECKey ecKey)
        {
            // A null key is reported as Undecided. Any other key creates its status entry as a
            // side effect if it is not there yet.
            AcceptState acceptState = AcceptState.Undecided;

            if (null != ecKey)
            {
                IObjectStatus objectStatusInstance = GetObjectStatusInstance(ecKey);
                acceptState = objectStatusInstance.AcceptedState;
            }

            return acceptState;
        }

        /// <summary>
        /// Fills the dialog's ObjectStatus collection with all the changed 
        /// objects in the current changeset.  Used for the "interesting" objects
        ///  only, not for all objects in the change set.
        /// </summary>
        private void FillObjectStatusCollection()
        {
            // Creates a status entry for every changed key up front, which also applies the host's
            // default of Accepted when the undecided option is off.
            List<ECKey> keys = this.GetAllChangedKeys();
            if (null == keys)
            {
                return;
            }
            foreach (ECKey ecKey in keys)
            {
                this.GetObjectStatusInstance(ecKey);
            }
        }

        /// <summary>
        /// Given an IECKey, find or create an IObjectStatus instance for that IECKey in our local collection.
        /// </summary>
        /// <param name="ecKey">ECKey that identifies the instance whose IObjectStatus we're interested in.</param>
        internal override IObjectStatus GetObjectStatusInstance(IECKey ecKey)
        {
            if (null == ecKey)
            {
                return null;
            }

            IObjectStatus objectStatus = null;

            if (m_objectStatusCollection.Contains(ecKey))
            {
                objectStatus = m_objectStatusCollection[ecKey];
            }
            else
            {
                objectStatus = CreateObjectStatusInstance(ecKey);
                // if Undecided option is not enabled for the host, preselect the undecided
                // object as Accepted
                if (null != objectStatus && !m_hostApplication.UndecideOptionEnabled()
                    && AcceptState.Undecided == objectStatus.AcceptedState)
                {
                    objectStatus.AcceptedState = AcceptState.Accepted;
                }
            }

            return objectStatus;
        }

        /// <summary>
        /// Creates an instance of IObjectStatus.
        /// </summary>
        /// <param name="ecKey">IECKey for the item status instance</param>
        private IObjectStatus CreateObjectStatusInstance(IECKey ecKey)
        {
            IObjectStatus newObjectStatus = null;

            newObjectStatus = m_sourceObjectSet.CreateObjectStatusInstance(ecKey);

            if (null != newObjectStatus)
            {
                this.AddDifferencingStatusItem(newObjectStatus);
            }

            return newObjectStatus;
        }

        /// <summary>
        /// Returns the ObjectSetInfo instance for the given ECKey
        /// </summary>
        /// <param name="ecKey">ECKey for the item status instance</param>
        private ObjectSetInfo GetObjectSetInfo(IECKey ecKey)
        {
            IObjectStatus objectStatus = this.GetObjectStatusInstance(ecKey);
            if (null == objectStatus)
            {
                return null;
            }

            return this.GetObjectSetInfo(objectStatus);
        }

        // Get the objectinfo that exists for this object.
        private ObjectSetInfo GetObjectSetInfo(IObjectStatus objectStatus)
        {
            ObjectSetInfo objectSetInfo = null;
            // ObjectSetInfo is built once per key and cached, so its labels and diff status
            // reflect the values at first lookup.
            if (!m_objectSetInfoDict.TryGetValue(objectStatus.ECKey, out objectSetInfo))
            {
                IECKey ecKey = objectStatus.ECKey;
                IECInstance instance = m_sourceObjectSet.GetInstance(ecKey);
                DiffStatus diffStatus = this.GetDiffStatusForDisplay(ecKey);
                string label = m_hostApplication.GetObjectTypeLabel(instance);
                string description = m_hostApplication.GetObjectLabel(instance);

                objectSetInfo = new ObjectSetInfo(objectStatus, diffStatus, description, label);
                m_objectSetInfoDict.Add(objectStatus.ECKey, objectSetInfo);
            }
            return objectSetInfo;
        }

        /// <summary>
        /// Adds an instance of IObjectStatus to our local collection.
        /// </summary>
        private void AddDifferencingStatusItem(IObjectStatus diffItem)
        {
            // Statuses without a key are not added to the collection, so they are created again on
            // every lookup.
            if (null != diffItem.ECKey)
            {
                m_objectStatusCollection.Add(diffItem);
            }
        }

        /// <summary>
        /// This method is used to set the accepted state of an object and the accepted states of
        /// instances of relationship Id's associated with the ECKey
        /// </summary>
        /// <param name="ecKey">ECKey for the instance we're setting the accepted state of.</param>
        /// <param name="newAcceptState">The new AcceptState of the object that we're changing.</param>
        /// <param name="raiseEvents">Whether or not to raise events for accepted state changes.</param>
        /// <returns>Whether or not we were able to successfully set the accepted state of the object.</returns>
        internal override bool SetObjectAcceptedState(IECKey ecKey, AcceptState newAcceptState, bool raiseEvents)
        {
            if (null == ecKey)
            {
                return false;
            }

            IObjectStatus objStatus = GetObjectStatusInstance(ecKey);
            if (null == objStatus)
            {
                return false;
            }

            // Read-only statuses refuse the change before validators are asked or listeners are
            // told.
            if (objStatus.IsReadOnly)
            {
                // a readonly accepted state cannot be changed
                return false;
            }

            // Call an event handler if someone wants to validate the accepted state that is about to be set
            if (raiseEvents && !OnObjectAcceptedStateValidating(ecKey, newAcceptState, objStatus))
            {
                return false;
            }

            // set the accepted state
            objStatus.AcceptedState = newAcceptState;

            // tell the host something has changed
            if (raiseEvents)
            {
                OnObjectAcceptedStateChanged(ecKey, newAcceptState);
            }

            // When relationships are shown as properties, the new state is passed on to the
            // related relationships. This happens even though the object's own change was already
            // applied, and a relationship that is refused is skipped without making the call fail.
            if (this.DisplayRelationshipsAsProperties)
            {
                this.SetRelationshipsAcceptState(ecKey, newAcceptState, raiseEvents);
            }

            return true;
        }

        private void SetRelationshipsAcceptState(IECKey ecKey, AcceptState newAcceptState, bool raiseEvents)
        {
            if (!this.DisplayRelationshipsAsProperties)
            {
                return;
            }
            List<IECRelationshipInstance> involvedRelationships = new List<IECRelationshipInstance>();
            involvedRelationships.AddRange(Utilities.GetRelationshipsInvolvingObject(ecKey, DiffStatus.New, this.m_sourceObjectSet));
            involvedRelationships.AddRange(Utilities.GetRelationshipsInvolvingObject(ecKey, DiffStatus.Deleted, this.m_sourceObjectSet));
            involvedRelationships.AddRange(Utilities.GetRelationshipsInvolvingObject(ecKey, DiffStatus.Modified, this.m_sourceObjectSet));

            foreach (IECRelationshipInstance relationshipInstance in involvedRelationships)
            {
                // Relationships that are read-only from this object's end are skipped, so they
                // keep whatever state they already have.
                if (Utilities.RelationshipAcceptStateReadOnlyFromThisEnd(ecKey, relationshipInstance, m_hostApplication))
                {
                    // We can't set the relationship accepted state, it's readonly from this end.
                    // Go to the next relationship...
                    continue;
                }

                ECKey relationshipKey = Utilities.GetSyncKey(relationshipInstance);
                IObjectStatus relationshipObjStatus = this.GetObjectStatusInstance(relationshipKey);

                if (relationshipObjStatus.IsReadOnly)
                {
                    // a readonly accepted state cannot be changed, go to the next relationship
                    continue;
                }

                // Call an event handler if someone wants to validate the accepted state that is about to be set
                if (raiseEvents && !OnObjectAcceptedStateValidating(relationshipKey, newAcceptState, relationshipObjStatus))
                {
                    continue;
                }

                // set the accepted state and tell the host something has changed
                relationshipObjStatus.AcceptedState = newAcceptState;
                if (raiseEvents)
                {
                    // The changed event carries the object's key rather than the relationship's
                    // key, so listeners get one notification per changed relationship, each naming
                    // the object.
                    OnObjectAcceptedStateChanged(ecKey, newAcceptState);
                }
            }
        }

        /// <summary>
        /// Returns whether or not there are listeners that cancel the attempt to change the accepted state for the given ECKey.
        /// </summary>
        /// <param name="ecKey">The ECKey for the object that we want to change accepted state on.</param>
        /// <param name="newAcceptState">Then new AcceptState for the object.</param>
        /// <param name="objStatus">The IObjectStatus instance for the item.</param>
        private bool OnObjectAcceptedStateValidating(IECKey ecKey, AcceptState newAcceptState, IObjectStatus objStatus)
        {
            if (null != this.ObjectAcceptStateValidating)
            {
                ObjectAcceptedStateValidatingEventArgs args =
                    new ObjectAcceptedStateValidatingEventArgs(ecKey, newAcceptState, objStatus.AcceptedState);

                this.ObjectAcceptStateValidating(this, args);
                // Any listener that sets Cancel vetoes the change; with no listeners the change is
                // always allowed.
                if (args.Cancel)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Notify the hostimplementor regarding the new accepted state.
        /// </summary>
        private void OnObjectAcceptedStateChanged(IECKey ecKey, AcceptState newAcceptState)
        {
            if (null != this.ObjectAcceptStateChanged)
            {
                ObjectAcceptedStateChangedEventArgs args = new ObjectAcceptedStateChangedEventArgs(ecKey, newAcceptState);

                this.ObjectAcceptStateChanged(this, args);
            }
        }
        #endregion
    }
}
