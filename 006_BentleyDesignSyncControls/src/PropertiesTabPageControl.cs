/*
 * A WinForms user control that lists property differences in a grid, with columns for the new
 * value, the old value, the change type and an accept-state combo, plus a checkbox column for
 * picking rows. The constructor sets column texts and button icons, hides the accept and selection
 * UI depending on the plugin's display mode and on the host's AllowPropertiesSelection, and
 * restores column fill weights and sort order from the host's Settings dictionary. Accept-state
 * changes come from the toolbar buttons, the single-row handlers or the combo editor, and all pass
 * through SetRowAcceptState, which calls the plugin and writes the row's cell only when the plugin
 * reports success. Filter buttons only ask the plugin to refresh, and clicking a value cell that
 * carries a key list drives the plugin's object grid. The control keeps a running count of checked
 * rows and writes column weights and sort order back into the host settings as the user changes
 * them.
 */
using Bentley.DesignSync.Controls;
using Bentley.DesignSync.Controls.Differencing;
using Bentley.DesignSync.Controls.Resources;
using Bentley.DesignSync.Interfaces;
using Bentley.ECExchange.Differencing;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace Bentley.DesignSync.Controls
{
    /// <summary>
    /// Keeps no diff data of its own beyond grid cell values, row tags and cell tags; every
    /// accept-state decision is forwarded to the plugin passed to the constructor.
    /// </summary>
    public class PropertiesTabPageControl : UserControl
        {
        /// <summary>
        /// These names must equal the Name values given to the columns in InitializeComponent,
        /// because columns and cells are looked up by these strings throughout the class.
        /// </summary>
        private const string PROPERTY_SELECTED_COLUMNNAME = "PropertySelected";
        private const string PROPERTY_CHANGETYPE_COLUMNNAME = "PropertyChangeType";
        private const string PROPERTY_NEWVALUE_COLUMNNAME = "PropertyNewValue";
        private const string PROPERTY_ACCEPTEDSTATE_COLUMNNAME = "PropertyAccepted";
        /// <summary>
        /// Names the column whose text, when not empty, replaces the shown value of read-only
        /// accept-state cells in CellFormatting.
        /// </summary>
        private const string PROPERTY_ACCEPTEDTEXT_COLUMNNAME = "PropertyAcceptedText";
        /// <summary>
        /// Back color applied by CellMouseEnter to the row under the pointer.
        /// </summary>
        private Color m_rowHighlightColor = Color.LightSkyBlue;
		private PropertiesTabPagePlugin m_Plugin;
        private IHostAppDifferencingControl m_hostApplication;

        /// <summary>
        /// One saved color shared by CellMouseEnter, CellMouseLeave and RowStateChanged, so only
        /// the original color of the most recently highlighted row is remembered.
        /// </summary>
        private Color m_OldRowColor;
        /// <summary>
        /// Kept so Dispose can dispose the header cell that the constructor creates.
        /// </summary>
        private DGVColumnHeaderWithCheckBox m_headerWithCheckBox;
        /// <summary>
        /// Running count of checked rows. It is adjusted by one in CellValueChanged and reset only
        /// when the grid becomes empty; it is never recounted from the rows.
        /// </summary>
        private long m_selectedPropertiesCount;
        /// <summary>
        /// Created on the first column width change and holding only columns resized during this
        /// instance's lifetime, so the persisted string lists only those columns.
        /// </summary>
        private Dictionary<string, float> m_dictAppSettingsColumnsFillWeight;
        private System.ComponentModel.IContainer components;

        #region Constructor

        public PropertiesTabPageControl(PropertiesTabPagePlugin plugin, IHostAppDifferencingControl hostApp)
        {
            m_Plugin = plugin;
            // Must run first, because every later step touches columns and buttons that it
            // creates.
            this.InitializeComponent();
            this.m_OldRowColor = Color.White;
            this.m_hostApplication = hostApp;

            // This filter is hidden in every display mode, whatever the later blocks do.
            this.ShowAlwaysRejectedToolStripButton.Visible = false;

            PropertiesGridView.Tag = m_Plugin;

            //Set header with checkbox cell template
            m_headerWithCheckBox = new DGVColumnHeaderWithCheckBox();
            // Swaps the header cell of the selection column for the checkbox header; this same
            // instance is disposed in Dispose.
            this.PropertiesGridView.Columns[PropertiesTabPageControl.PROPERTY_SELECTED_COLUMNNAME].HeaderCell = m_headerWithCheckBox;

            string nullDisplay = m_hostApplication.GetDefaultNullValueDisplayString();
            // Only null from the host falls back to the resource string; an empty string from the
            // host is kept and shown for null cells.
            if (null == nullDisplay)
                {
                nullDisplay = DiffResources.NULL_VALUE_STRING;
                }

            //Set NullValue for new and old cell style
            this.PropertiesGridView.DefaultCellStyle.NullValue = nullDisplay;

            // Automatic sort mode lets header clicks sort the value columns; each such click is
            // then recorded by ColumnHeaderMouseClick.
            PropertyNewValue.SortMode = DataGridViewColumnSortMode.Automatic;
            PropertyOldValue.SortMode = DataGridViewColumnSortMode.Automatic;
            //Set column header text
            this.PropertyName.HeaderText = DiffResources.PROPERTY_STRING;
            this.PropertyNewValue.HeaderText = DiffResources.NEWVALUE_STRING;
            this.PropertyOldValue.HeaderText = DiffResources.OLDVALUE_STRING;
            this.PropertyChangeType.HeaderText = DiffResources.STATUS_STRING;
            this.PropertyAccepted.HeaderText = DiffResources.CHANGE_STRING;
            this.PropertySelected.ToolTipText = DiffResources.PROPERTY_SELECTED_STRING;

            //Set the images and tooltip for the buttons
            ShowNewtoolStripButton.Image = Resources.Icons.added.ToBitmap();
            this.ShowDeletedToolStripButton.Image = Resources.Icons.deleted1.ToBitmap();
            this.ShowModifiedToolStripButton.Image = Resources.Icons.modifiedico.ToBitmap();
            this.ShowEqualToolStripButton.Image = Resources.Icons.unchanged.ToBitmap();
            this.ShowAcceptedToolStripButton.Image = Resources.Icons.accept.ToBitmap();
            this.ShowRejectedToolStripButton.Image = Resources.Icons.reject.ToBitmap();
            this.ShowAlwaysRejectedToolStripButton.Image = Resources.Icons.alwaysreject.ToBitmap();
            this.ShowUndecidedToolStripButton.Image = Resources.Icons.undecided.ToBitmap();

            this.ShowNewtoolStripButton.ToolTipText = DiffResources.SHOW_ADDED_STRING;
            this.ShowDeletedToolStripButton.Text = DiffResources.SHOW_DELETED_STRING;
            this.ShowModifiedToolStripButton.Text = DiffResources.SHOW_MODIFIED_STRING;
            this.ShowEqualToolStripButton.Text = DiffResources.SHOW_UNCHANGED_STRING;            
            this.ShowAcceptedToolStripButton.ToolTipText = DiffResources.SHOW_ACCEPTED_STRING;
            this.ShowRejectedToolStripButton.ToolTipText = DiffResources.SHOW_REJECTED_STRING;
            this.ShowAlwaysRejectedToolStripButton.ToolTipText = DiffResources.SHOW_ALWAYS_REJECTED_STRING;
            this.ShowUndecidedToolStripButton.ToolTipText = DiffResources.SHOW_UNDECIDED_STRING;

            //Set the text and tooltip for accept state buttons
            this.toolStripButtonSelectAllProperties.Text = DiffResources.SELECTALL_STRING;
            this.toolStripButtonSelectAllProperties.ToolTipText = DiffResources.SELECTALL_STRING;

            this.toolStripButtonClearAll.Text = DiffResources.CLEARALL_STRING;
            this.toolStripButtonClearAll.ToolTipText = DiffResources.CLEARALL_STRING;

            this.toolStripButtonAcceptPropert.Text = DiffResources.ACCEPT_STRING;
            this.toolStripButtonAcceptPropert.ToolTipText = DiffResources.ACCEPT_STRING;

            this.toolStripButtonRejectProperty.Text = DiffResources.REJECT_STRING;
            this.toolStripButtonRejectProperty.ToolTipText = DiffResources.REJECT_STRING;

            this.ToolStripButtonUndecideProperty.Text = DiffResources.UNDECIDE_STRING;
            this.ToolStripButtonUndecideProperty.ToolTipText = DiffResources.UNDECIDE_STRING;
                        

            //Hide part of control if it is not a differencing display
            if (plugin.DisplayMode == DifferencingControlDisplayMode.Review || plugin.DisplayMode == DifferencingControlDisplayMode.RevisionData)
                {
                // In Review and RevisionData modes every accept-state and selection control is
                // hidden, as well as the selected-count label, leaving only the change-type
                // filters.
                this.AcceptedStateToolStrip.Visible = false;
                this.PropertyAccepted.Visible = false;
                this.PropertySelected.Visible = false;
                this.ShowAcceptedToolStripButton.Visible = false;
                this.ShowAlwaysRejectedToolStripButton.Visible = false;
                this.ShowRejectedToolStripButton.Visible = false;
                this.ShowUndecidedToolStripButton.Visible = false;
                this.toolStripSeparatorStatusChange.Visible = false;
                this.toolStripLabelPropertiesCount.Visible = false;
                }

            // ShowEqualToolStripButton starts unchecked in InitializeComponent. Checking it here
            // while hiding the filter strip fixes it on, and the single remaining value column is
            // retitled.
            if (plugin.DisplayMode == DifferencingControlDisplayMode.RevisionData)
                {
                ShowEqualToolStripButton.Checked = true;
                FiltersToolStrip.Visible = false;
                this.PropertyChangeType.Visible = false;
                this.PropertyOldValue.Visible = false;
                this.PropertyNewValue.HeaderText = DiffResources.VALUE_STRING;
                }

            // The host can turn off selection in any display mode. This hides the checkbox column,
            // the accept-state column (looked up by name) and the accept-state filters.
            if(!m_hostApplication.AllowPropertiesSelection())
                {
                AcceptedStateToolStrip.Visible = false;
                PropertySelected.Visible = false;
                PropertiesGridView.Columns[PROPERTY_ACCEPTEDSTATE_COLUMNNAME].Visible = false;
                ShowUndecidedToolStripButton.Visible = false;
                ShowAlwaysRejectedToolStripButton.Visible = false;
                ShowRejectedToolStripButton.Visible = false;
                ShowAcceptedToolStripButton.Visible = false;
                this.toolStripSeparatorStatusChange.Visible = false;
                }

            // The count is still 0 here, so the label starts as "0 " followed by the SELECTED
            // resource.
            SetSelectedPropertiesCountDisplay();

            //Set the grid columns display from app settings if specified.
            if(null != m_hostApplication && null != m_hostApplication.Settings)
                {
                // The stored string has entries separated by '/', each "ColumnName|weight" in
                // invariant culture, as written by ColumnWidthChanged. For example
                // "PropertyName|45/PropertyOldValue|60/" splits into three pieces, and the
                // trailing empty piece is skipped by the Length test.
                if (m_hostApplication.Settings.ContainsKey("DifferencingControl.PropertiesGrid.ColumnFillWeights"))
                    {
                    string strColFillWeights = (string)m_hostApplication.Settings["DifferencingControl.PropertiesGrid.ColumnFillWeights"];
                    string[] colsFillWList = strColFillWeights.Split('/');

                    foreach (string singleColFillW in colsFillWList)
                        {
                        double width = 0;
                        if (singleColFillW.Length > 0)
                            {
                            string colname = singleColFillW.Split('|')[0];
                            // Invariant culture matches the writer, so "39.9" parses the same way
                            // in every locale.
                            width = Convert.ToDouble(singleColFillW.Split('|')[1], CultureInfo.InvariantCulture);
                            // Names that match no column are skipped, so entries left from renamed
                            // columns do nothing.
                            if (this.PropertiesGridView.Columns.Contains(colname))
                                {
                                this.PropertiesGridView.Columns[colname].FillWeight = (float) width;
                                }
                            }
                        }
                    }

                    {
                    // Applying sort order from app settings.
                    if(this.m_hostApplication.Settings.ContainsKey("DifferencingControl.PropertiesGrid.SortColumn"))
                        {
                        // The format is "columnIndex|direction", where "1" means descending and
                        // any other value ascending. The index is positional: in AddRange order
                        // PropertySelected is 0, PropertyName 1 and PropertyNewValue 2, so "2|1"
                        // sorts new values descending. Reordering the columns in
                        // InitializeComponent shifts the meaning of stored values.
                        string strColSortOrder = (string) this.m_hostApplication.Settings["DifferencingControl.PropertiesGrid.SortColumn"];
                        string colId = strColSortOrder.Split('|')[0];
                        ListSortDirection direction = ListSortDirection.Ascending;
                        if(strColSortOrder.Split('|')[1] == "1")
                            {
                            direction = ListSortDirection.Descending;
                            }

                        // This sets the grid's SortedColumn and SortOrder, which SortGrid later
                        // reads to sort again.
                        PropertiesGridView.Sort(
                            PropertiesGridView.Columns[Convert.ToInt32(colId)],
                            direction);
                        }
                    }
                }
            }

        #endregion

        #region Public Properties

        public PropertiesTabPagePlugin TabPagePlugin
            {
            get { return m_Plugin; }
            }

        /// <summary>
        /// A new color takes effect at the next CellMouseEnter; a row that is already highlighted
        /// keeps the old color until the pointer leaves.
        /// </summary>
        public Color RowHighlightColor
            {
            get { return m_rowHighlightColor; }
            set { m_rowHighlightColor = value; }
            }

        #endregion

        #region Private event handlers
            // Method to sort the grid by its current sort column and order.
            internal void SortGrid()
                {
                // Rows added after a sort are not put in order by the grid itself, so this repeats
                // the current column and direction. If the grid was never sorted, nothing happens.
                DataGridViewColumn sortColumn = PropertiesGridView.SortedColumn;
                if (null != sortColumn)
                    {
                    ListSortDirection order = ListSortDirection.Ascending;
                    // SortOrder.None, like Ascending, maps to an ascending sort.
                    if (PropertiesGridView.SortOrder == SortOrder.Descending)
                        {
                        order = ListSortDirection.Descending;
                        }

                    PropertiesGridView.Sort(sortColumn, order);
                    }
                }
        //Methods to highlight rows on cell mouse enter and revert the highlight on cell mouse leave.
        void PropertiesGridView_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
            {
            // Skips header cells (row -1) and the current row, so the selected row keeps its
            // selection colors. With no current row, nothing is highlighted. The row's own color
            // is saved before it is overwritten.
            int rowIndex = e.RowIndex;
            if (rowIndex >= 0 && PropertiesGridView.CurrentRow != null && rowIndex != PropertiesGridView.CurrentRow.Index)
                {
                DataGridViewRow row = PropertiesGridView.Rows[rowIndex];
                m_OldRowColor = row.DefaultCellStyle.BackColor;
                row.DefaultCellStyle.BackColor = m_rowHighlightColor;
                }
            }

        void PropertiesGridView_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
            {
            // The current row is not excluded here, so leaving it also assigns m_OldRowColor, the
            // color saved at the last highlighting enter.
            int rowIndex = e.RowIndex;
            if (rowIndex >= 0)
                {
                DataGridViewRow row = PropertiesGridView.Rows[rowIndex];
                row.DefaultCellStyle.BackColor = m_OldRowColor;
                }
            }

        /// <summary>
        /// Writes "index|0" when the grid reports Ascending and "index|1" otherwise, including
        /// None; the constructor restores "1" as descending.
        /// </summary>
        void PropertiesGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
            {
            //Store sort order in app settings.
            string strColIndex = e.ColumnIndex.ToString();
            string colSortOrder;
            if (PropertiesGridView.SortOrder == SortOrder.Ascending)
                {
                colSortOrder = strColIndex + "|0";
                }
            else
                {
                colSortOrder = strColIndex + "|1";
                }

            // Without a Settings dictionary, the sort still applies but is not remembered.
            if(null != m_hostApplication.Settings)
                {
                m_hostApplication.Settings["DifferencingControl.PropertiesGrid.SortColumn"] = colSortOrder;
                }
            }

        void PropertiesGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
            {
            // Header clicks (row -1) and row-header clicks (column -1) are ignored.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                {
                return;
                }

            // The checkbox branch reads CurrentCell, while the link branch below uses the clicked
            // indices from e.
            DataGridViewCell selectedCell = PropertiesGridView.CurrentCell;
            if (null != selectedCell.Value)
                {
                DataGridViewColumn col = PropertiesGridView.Columns[selectedCell.ColumnIndex];
                if (col.Name == PropertiesTabPageControl.PROPERTY_SELECTED_COLUMNNAME)
                    {
                    DataGridViewDisableCheckBoxCell chkCell = (DataGridViewDisableCheckBoxCell)selectedCell;
                    // A grid checkbox only raises CellValueChanged once its edit is committed.
                    // Committing on the click updates the selected count immediately, not when
                    // focus leaves the cell. A disabled checkbox, or a host that disallows
                    // selection, leaves the edit uncommitted.
                    if (chkCell.Enabled && m_hostApplication.AllowPropertiesSelection())
                        {
                        //When clicking on the check box, just save the state of property for selection state.
                        PropertiesGridView.EndEdit(DataGridViewDataErrorContexts.Commit);
                        }
                    }
                }

            //Select and Populate the object/relationship grid
            if (e.ColumnIndex == PropertyNewValue.Index || e.ColumnIndex == PropertyOldValue.Index)
                {
                // A value cell acts as a link only when its Tag is a List<IECKey>; a Tag of any
                // other type fails the as cast and is ignored.
                if (PropertiesGridView[e.ColumnIndex, e.RowIndex].Tag != null)
                    {
                    List<IECKey> keys = PropertiesGridView[e.ColumnIndex, e.RowIndex].Tag as List<IECKey>;
                    if (null != keys)
                        {
                        UpdateObjectGridSelectedObjects(keys);
                        }
                    }
                }
            }

        //To update the Object Differencing Grid with the selected object instances passed in from the Properties Tab Page Control
        void UpdateObjectGridSelectedObjects(List<IECKey> keys)
            {
            // A null or empty key list leaves the object grid untouched.
            if (keys == null || keys.Count < 1)
                {
                return;
                }

            // In this branch only keys[0] is used, and any further keys in the list are ignored.
            if (!m_Plugin.DisplayRelationshipsAsProperties)
                {
                //Click on normal property's value cell, select the correspoinding object/relationship in the grid. 
                //Don't need to populate the grid.    
                m_Plugin.differencingControl.SelectGridRow(keys[0]);
                return;
                }

            //Click on the link cell of property value, populate the grid with all relationship instances.
            m_Plugin.differencingControl.PopulateObjectsGridView(keys, ObjectGridListSource.RelatedItemDisplay);
            }

        /// <summary>
        /// Only read-only accept-state cells get replacement text; editable cells show their combo
        /// value. Precedence is NOT_EDITABLE first, then UNCHANGEDI when the row's change-type text
        /// equals the text for DiffStatus.Equal, then any non-empty PropertyAcceptedText. An
        /// unchanged row with empty accepted text shows UNCHANGEDI; the same row with accepted text
        /// "X" shows "X".
        /// </summary>
        void PropertiesGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
            {
            //Set Accepted State column value if the state is unchanged.
            if (e.ColumnIndex == PropertyAccepted.Index && PropertiesGridView[e.ColumnIndex, e.RowIndex].ReadOnly)
                {
                e.Value = DiffResources.NOT_EDITABLE_STRING;
                // Requires the change-type cell of the row to hold a value.
                if (string.Compare(Utilities.GetChangeTextForDiffStatus(DiffStatus.Equal), PropertiesGridView[PROPERTY_CHANGETYPE_COLUMNNAME, e.RowIndex].Value.ToString()) == 0)
                    {
                    e.Value = DiffResources.UNCHANGEDI_STRING;
                    }

                DataGridViewCell cell = PropertiesGridView[PROPERTY_ACCEPTEDTEXT_COLUMNNAME, e.RowIndex];
                if (null != cell.Value && cell.Value.ToString().Length != 0)
                    {
                    e.Value = cell.Value.ToString();
                    }

                // Marks e.Value as final, so the grid applies no further formatting to it.
                e.FormattingApplied = true;
                }
            }

        /// <summary>
        /// The grid reuses its editing control across cells, so the handler is removed before it is
        /// added again. Otherwise each edit would attach one more subscription to the same combo.
        /// </summary>
        void PropertiesGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
            {
            ComboBox combo = e.Control as ComboBox;
            if (null != combo)
                {
                DataGridViewCell cell = PropertiesGridView.CurrentCell;
                // Only the accept-state column, and only cells that already hold a value, get the
                // commit handler.
                if (null != cell.Value && cell.ColumnIndex == PropertyAccepted.Index)
                    {
                    combo.SelectionChangeCommitted -= ChangeCol_ComboBoxCell_SelectionChangeCommitted; ;
                    combo.SelectionChangeCommitted += ChangeCol_ComboBoxCell_SelectionChangeCommitted;
                    }
                }
            }

        /// <summary>
        /// Converts the chosen combo text to an AcceptState. Text that does not map to a state
        /// leaves everything unchanged.
        /// </summary>
        private void ChangeCol_ComboBoxCell_SelectionChangeCommitted(object sender, EventArgs e)
            {
            DataGridViewComboBoxEditingControl combo = sender as DataGridViewComboBoxEditingControl;
            if (null != combo)
                {
                DataGridViewCell cell = PropertiesGridView.CurrentCell;
                AcceptState selectedState;
                if (Utilities.TryGetAcceptStateForChangeText(combo.SelectedItem.ToString(), out selectedState))
                    {
                    // Because we are selecting through a droplist, we don't need to change the rows background color
                    bool success = SetRowAcceptState(selectedState, cell.OwningRow);
                    // SetRowAcceptState writes the cell only on success, so on failure cell.Value
                    // still holds the previous text, and the combo is put back to it.
                    if (!success)
                        {
                        //If update is not success, then revert the selection.
                        combo.SelectedItem = cell.Value.ToString();
                        }
                    }
                }
            }

        /// <summary>
        /// Runs when the Selected flag changes in either direction, restoring the saved color. A
        /// row selected while hovered therefore loses the hover color.
        /// </summary>
        void PropertiesGridView_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
            {
            if (e.StateChanged == DataGridViewElementStates.Selected)
                {
                e.Row.DefaultCellStyle.BackColor = m_OldRowColor;
                }
            }

        //Store the column fill weight(width) in app settings on column wiidth change.
        void PropertiesGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
            {
            // Rebuilds the whole setting from the dictionary on each change, as "Name|weight/"
            // entries with a trailing '/' and invariant-culture weights, for example
            // "PropertyName|45/PropertyOldValue|60/". The constructor parses the same format. Fill
            // weight is stored rather than pixel width, so restored columns keep their proportions
            // at any control size.
            if(null != m_hostApplication && null != m_hostApplication.Settings)
                {
                if(null == m_dictAppSettingsColumnsFillWeight)
                    {
                    m_dictAppSettingsColumnsFillWeight = new Dictionary<string, float>();
                    }
                
                if(false == m_dictAppSettingsColumnsFillWeight.ContainsKey(e.Column.Name))
                    {
                    m_dictAppSettingsColumnsFillWeight.Add(e.Column.Name, e.Column.FillWeight);
                    }
                else
                    {
                    m_dictAppSettingsColumnsFillWeight[e.Column.Name] = e.Column.FillWeight;
                    }

                StringBuilder strColsFillW = new StringBuilder();
                foreach (KeyValuePair<string, float> kvp in this.m_dictAppSettingsColumnsFillWeight)
                    {
                    strColsFillW.Append(kvp.Key + "|" + kvp.Value.ToString(CultureInfo.InvariantCulture) + "/");
                    }

                this.m_hostApplication.Settings["DifferencingControl.PropertiesGrid.ColumnFillWeights"] = strColsFillW.ToString();
                }
            }

        #region checbox and accept state cell event handlers

        //Process the change of column if any cell checkbox changed
        void PropertiesGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
            {
            // The event also fires for other columns; only the selection column changes the count.
            DataGridViewColumn col = PropertiesGridView.Columns[e.ColumnIndex];
            if (col.Name == PropertiesTabPageControl.PROPERTY_SELECTED_COLUMNNAME)
                {
                //Update count
                bool currPropertySelected = (bool)PropertiesGridView[e.ColumnIndex, e.RowIndex].Value;
                // Checking adds one. Unchecking subtracts one only when the count is above zero
                // and the cell is editable, so the count never goes negative. Checking three rows
                // and then clearing one gives 3, then 2, and the label shows "2 " followed by
                // SELECTED.
                if (currPropertySelected)
                    {
                    m_selectedPropertiesCount++;
                    }
                else if (m_selectedPropertiesCount > 0 && !PropertiesGridView[e.ColumnIndex, e.RowIndex].ReadOnly)
                    {
                    m_selectedPropertiesCount--;
                    }

                SetSelectedPropertiesCountDisplay();
                }
            }

        void PropertiesGridView_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
            {
            // Removing only some rows leaves the count as it was; the count returns to zero only
            // when the grid becomes empty.
            if (PropertiesGridView.Rows.Count == 0)
                {
                m_selectedPropertiesCount = 0;
                SetSelectedPropertiesCountDisplay();
                }
            }

        //Returns the name of the property held by the row of the given cell, or an empty string.
        string GetSelectedPropertyName(DataGridViewCell selectedCell)
            {
            // A row whose Tag is not an IECProperty, such as a relationship row tagged with a key
            // set, yields the empty string, as does a negative row index. SetRowAcceptState relies
            // on the empty string to mean "not a property row".
            string propertyName = "";
            int rowIndex = selectedCell.RowIndex;
            if (rowIndex >= 0)
                {
                DataGridViewRow row = PropertiesGridView.Rows[rowIndex];
                //Retrieve the hidden ECProperty object agains the row.
                IECProperty prop = row.Tag as IECProperty;
                if (null != prop)
                    {
                    propertyName = prop.Name;
                    }
                }

            return propertyName;
            }

        /// <summary>
        /// These four handlers act on the single selected row, unlike the toolbar buttons further
        /// down, which act on every checked row.
        /// </summary>
        void AcceptStateMenuButton_Click(object sender, EventArgs e)
            {
            SetSelectedRowAcceptState(AcceptState.Accepted);
            }

        void RejectMenuButton_Click(object sender, EventArgs e)
            {
            SetSelectedRowAcceptState(AcceptState.Rejected);
            }

        void UndecideMenuButton_Click(object sender, EventArgs e)
            {
            SetSelectedRowAcceptState(AcceptState.Undecided);
            }

        void AlwayRejectMenuButton_Click(object sender, EventArgs e)
            {
            SetSelectedRowAcceptState(AcceptState.AlwaysRejected);
            }

        //Set the accept state of the selected property row, if any row is selected.
        void SetSelectedRowAcceptState(AcceptState acceptState)
            {
            // With MultiSelect off and FullRowSelect on, SelectedRows holds at most one row; with
            // no selection nothing changes.
            if (PropertiesGridView.SelectedRows.Count > 0)
                {
                DataGridViewRow selectedGridRow = PropertiesGridView.SelectedRows[0];
                SetRowAcceptState(acceptState, selectedGridRow);
                }
            }

        /// <summary>
        /// Returns true only when the row's checkbox is enabled and the plugin, when it is called,
        /// reports success. A disabled checkbox returns false with no change.
        /// </summary>
        bool SetRowAcceptState(AcceptState newAcceptState, DataGridViewRow propertyGridRow)
            {
            DataGridViewCell selectedCell = propertyGridRow.Cells[PROPERTY_SELECTED_COLUMNNAME];
            DataGridViewDisableCheckBoxCell chkBoxCell = (DataGridViewDisableCheckBoxCell)selectedCell;
            if (chkBoxCell.Enabled)
                {
                bool resultSuccess = true;
                string propertyName = GetSelectedPropertyName(selectedCell);
                string newChangeText = Utilities.GetChangeTextForAcceptedState(newAcceptState);
                // Requires the row's accept-state cell to hold a value.
                string prevChangeText = propertyGridRow.Cells[PROPERTY_ACCEPTEDSTATE_COLUMNNAME].Value.ToString();

                AcceptState prevAcceptState = AcceptState.Undecided;
                // The out parameter always overwrites the Undecided initializer, so for unknown
                // text prevAcceptState is whatever TryGetAcceptStateForChangeText leaves in it.
                Utilities.TryGetAcceptStateForChangeText(prevChangeText, out prevAcceptState);

                // Call back PropertiesTabPagePlugin for the property's accept state change.
                // Rows without a property hold the keys of relationship instances instead.
                var theIds = propertyGridRow.Tag as HashSet<IECKey>;
                // Property rows pass both the new and the previous state to the plugin, and
                // relationship rows pass their key set. A row with neither keeps resultSuccess
                // true, so only its cell text changes.
                if (propertyName.Length > 0)
                    {
                    // Update accept state in the backend, and set the Accepted State column
                    resultSuccess = m_Plugin.PropertyAcceptedStateChange(propertyName, newAcceptState, prevAcceptState);
                    }
                else if (theIds != null)  // can be null
                    {
                    resultSuccess = m_Plugin.RelationshipInstanceAcceptStateChange(theIds, newAcceptState);                    
                    }

                // Update row's Accepted State column
                if (resultSuccess)
                    {
                    // Index -1 means the row is not part of the grid. The cell is then not
                    // written, but true is still returned.
                    if (propertyGridRow.Index > -1)
                        {
                        propertyGridRow.Cells[PROPERTY_ACCEPTEDSTATE_COLUMNNAME].Value = newChangeText;
                        }

                    return true;
                    }
                }

            return false;
            }

        void SetAllRowsAcceptState(AcceptState acceptState)
            {
            foreach (DataGridViewRow row in PropertiesGridView.Rows)
                {
                // The cast requires every row's checkbox value to be a non-null bool. Rows are
                // handled one by one; a failure on one row is ignored and the loop goes on, and
                // checked rows whose checkbox is disabled are refused inside SetRowAcceptState.
                bool selected = (bool)row.Cells[PROPERTY_SELECTED_COLUMNNAME].Value;
                if (selected)
                    {
                    SetRowAcceptState(acceptState, row);
                    }
                }
            }

        /// <summary>
        /// The toolbar accept, reject and undecide buttons act on every checked row, not on the
        /// selected row.
        /// </summary>
        void toolStripButtonAcceptPropert_Click(object sender, EventArgs e)
            {
            SetAllRowsAcceptState(AcceptState.Accepted);
            }

        void toolStripButtonRejectProperty_Click(object sender, EventArgs e)
            {
            SetAllRowsAcceptState(AcceptState.Rejected);
            }

        private void toolStripButtonUndecideProperty_Click(object sender, EventArgs e)
            {
            SetAllRowsAcceptState(AcceptState.Undecided);
            }

        private void toolStripButtonSelectAllProperties_Click(object sender, EventArgs e)
            {
            SelectAllRows(true);
            }

        private void toolStripButtonClearAll_Click(object sender, EventArgs e)
            {
            SelectAllRows(false);
            }

        void SelectAllRows(bool select)
            {
            // Only enabled checkboxes are set. Each assignment raises CellValueChanged, which
            // updates the count. With 5 unchecked rows of which 2 are disabled, Select All gives a
            // count of 3, and Clear All leaves checked disabled rows checked and counted.
            foreach (DataGridViewRow r in this.PropertiesGridView.Rows)
                {
                DataGridViewCell selectedCell = r.Cells[PROPERTY_SELECTED_COLUMNNAME];
                DataGridViewDisableCheckBoxCell chkCell = (DataGridViewDisableCheckBoxCell)selectedCell;
                if (chkCell.Enabled)
                    {
                    selectedCell.Value = select;
                    }
                }
            }
        #endregion

        #region Toolbar button event handlers
        /// <summary>
        /// With CheckOnClick, Checked is already toggled when Click runs. These handlers pass no
        /// state to RefreshPropertiesGridView; the buttons are internal fields.
        /// </summary>
        private void ShowNewtoolStripButton_Click(object sender, EventArgs e)
            {
            m_Plugin.RefreshPropertiesGridView();
            }

        private void ShowDeletedToolStripButton_Click(object sender, EventArgs e)
            {
            m_Plugin.RefreshPropertiesGridView();
            }

        private void ShowModifiedToolStripButton_Click(object sender, EventArgs e)
            {
            m_Plugin.RefreshPropertiesGridView();
            }

        private void ShowEqualToolStripButton_Click(object sender, EventArgs e)
            {
            m_Plugin.RefreshPropertiesGridView();
            }

        private void ShowAcceptedToolStripButton_Click(object sender, EventArgs e)
            {
            m_Plugin.RefreshPropertiesGridView();
            }

        private void ShowRejectedToolStripButton_Click(object sender, EventArgs e)
            {
            m_Plugin.RefreshPropertiesGridView();
            }

        private void ShowAlwaysRejectedToolStripButton_Click(object sender, EventArgs e)
            {
            m_Plugin.RefreshPropertiesGridView();
            }

        private void ShowUndecidedToolStripButton_Click(object sender, EventArgs e)
            {
            m_Plugin.RefreshPropertiesGridView();
            }
        #endregion
        #endregion

        /// <summary>
        /// Produces the count, a space and the SELECTED resource, such as "3 " plus that text. It
        /// also runs when the label is hidden, so the text stays current.
        /// </summary>
        private void SetSelectedPropertiesCountDisplay()
            {
                {
                string countStr = DiffResources.SELECTED;                
                toolStripLabelPropertiesCount.Text = m_selectedPropertiesCount.ToString() + " " + countStr;
                }
            }

        #region Dispose
        /// <summary>
        /// Along with the designer components, the header cell created in the constructor is
        /// disposed here explicitly.
        /// </summary>
        protected override void Dispose(bool disposing)
            {
            if (disposing)
                {
                if (null != components)
                    {
                    components.Dispose();
                    }

                if (null != m_headerWithCheckBox)
                    {
                    m_headerWithCheckBox.Dispose();
                    }
                }

            base.Dispose(disposing);
            }
        #endregion
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertiesTabPageControl));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.AcceptedStateToolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonSelectAllProperties = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonClearAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonAcceptPropert = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRejectProperty = new System.Windows.Forms.ToolStripButton();
            this.ToolStripButtonUndecideProperty = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabelPropertiesCount = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.FiltersToolStrip = new System.Windows.Forms.ToolStrip();
            this.ShowUndecidedToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.ShowAlwaysRejectedToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.ShowRejectedToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.ShowAcceptedToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparatorStatusChange = new System.Windows.Forms.ToolStripSeparator();
            this.ShowEqualToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.ShowModifiedToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.ShowDeletedToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.ShowNewtoolStripButton = new System.Windows.Forms.ToolStripButton();
            this.PropertiesGridView = new Bentley.DesignSync.Controls.DifferencingDataGridView();
            this.PropertySelected = new Bentley.DesignSync.Controls.DataGridViewDisableCheckBoxColumn();
            this.PropertyName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PropertyNewValue = new Bentley.DesignSync.Controls.ECStructColumn();
            this.PropertyOldValue = new Bentley.DesignSync.Controls.ECStructColumn();
            this.PropertyChangeType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PropertyAccepted = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.PropertyAcceptedText = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AcceptedStateToolStrip.SuspendLayout();
            this.FiltersToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PropertiesGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // AcceptedStateToolStrip
            // 
            resources.ApplyResources(this.AcceptedStateToolStrip, "AcceptedStateToolStrip");
            this.AcceptedStateToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.AcceptedStateToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonSelectAllProperties,
            this.toolStripButtonClearAll,
            this.toolStripSeparator1,
            this.toolStripButtonAcceptPropert,
            this.toolStripButtonRejectProperty,
            this.ToolStripButtonUndecideProperty,
            this.toolStripLabelPropertiesCount,
            this.toolStripSeparator2});
            this.AcceptedStateToolStrip.Name = "AcceptedStateToolStrip";
            // 
            // toolStripButtonSelectAllProperties
            // 
            this.toolStripButtonSelectAllProperties.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButtonSelectAllProperties, "toolStripButtonSelectAllProperties");
            this.toolStripButtonSelectAllProperties.Name = "toolStripButtonSelectAllProperties";
            this.toolStripButtonSelectAllProperties.Click += new System.EventHandler(this.toolStripButtonSelectAllProperties_Click);
            // 
            // toolStripButtonClearAll
            // 
            this.toolStripButtonClearAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButtonClearAll, "toolStripButtonClearAll");
            this.toolStripButtonClearAll.Name = "toolStripButtonClearAll";
            this.toolStripButtonClearAll.Click += new System.EventHandler(this.toolStripButtonClearAll_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonAcceptPropert
            // 
            this.toolStripButtonAcceptPropert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButtonAcceptPropert, "toolStripButtonAcceptPropert");
            this.toolStripButtonAcceptPropert.Name = "toolStripButtonAcceptPropert";
            this.toolStripButtonAcceptPropert.Click += new System.EventHandler(this.toolStripButtonAcceptPropert_Click);
            // 
            // toolStripButtonRejectProperty
            // 
            this.toolStripButtonRejectProperty.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButtonRejectProperty, "toolStripButtonRejectProperty");
            this.toolStripButtonRejectProperty.Name = "toolStripButtonRejectProperty";
            this.toolStripButtonRejectProperty.Click += new System.EventHandler(this.toolStripButtonRejectProperty_Click);
            // 
            // ToolStripButtonUndecideProperty
            // 
            this.ToolStripButtonUndecideProperty.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.ToolStripButtonUndecideProperty, "toolStripButtonUndecideProperty");
            this.ToolStripButtonUndecideProperty.Name = "toolStripButtonUndecideProperty";
            this.ToolStripButtonUndecideProperty.Click += new System.EventHandler(this.toolStripButtonUndecideProperty_Click);
            // 
            // toolStripLabelPropertiesCount
            // 
            this.toolStripLabelPropertiesCount.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabelPropertiesCount.Name = "toolStripLabelPropertiesCount";
            resources.ApplyResources(this.toolStripLabelPropertiesCount, "toolStripLabelPropertiesCount");
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // FiltersToolStrip
            // 
            this.FiltersToolStrip.GripMargin = new System.Windows.Forms.Padding(0);
            this.FiltersToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.FiltersToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ShowUndecidedToolStripButton,
            this.ShowAlwaysRejectedToolStripButton,
            this.ShowRejectedToolStripButton,
            this.ShowAcceptedToolStripButton,
            this.toolStripSeparatorStatusChange,
            this.ShowEqualToolStripButton,
            this.ShowModifiedToolStripButton,
            this.ShowDeletedToolStripButton,
            this.ShowNewtoolStripButton});
            resources.ApplyResources(this.FiltersToolStrip, "FiltersToolStrip");
            this.FiltersToolStrip.Name = "FiltersToolStrip";
            // 
            // ShowUndecidedToolStripButton
            // 
            this.ShowUndecidedToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.ShowUndecidedToolStripButton, "ShowUndecidedToolStripButton");
            this.ShowUndecidedToolStripButton.Checked = true;
            this.ShowUndecidedToolStripButton.CheckOnClick = true;
            this.ShowUndecidedToolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ShowUndecidedToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ShowUndecidedToolStripButton.Name = "ShowUndecidedToolStripButton";
            this.ShowUndecidedToolStripButton.Padding = new System.Windows.Forms.Padding(2);
            this.ShowUndecidedToolStripButton.Click += new System.EventHandler(this.ShowUndecidedToolStripButton_Click);
            // 
            // ShowAlwaysRejectedToolStripButton
            // 
            this.ShowAlwaysRejectedToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.ShowAlwaysRejectedToolStripButton, "ShowAlwaysRejectedToolStripButton");
            this.ShowAlwaysRejectedToolStripButton.Checked = true;
            this.ShowAlwaysRejectedToolStripButton.CheckOnClick = true;
            this.ShowAlwaysRejectedToolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ShowAlwaysRejectedToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ShowAlwaysRejectedToolStripButton.Name = "ShowAlwaysRejectedToolStripButton";
            this.ShowAlwaysRejectedToolStripButton.Padding = new System.Windows.Forms.Padding(2);
            this.ShowAlwaysRejectedToolStripButton.Click += new System.EventHandler(this.ShowAlwaysRejectedToolStripButton_Click);
            // 
            // ShowRejectedToolStripButton
            // 
            this.ShowRejectedToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.ShowRejectedToolStripButton, "ShowRejectedToolStripButton");
            this.ShowRejectedToolStripButton.Checked = true;
            this.ShowRejectedToolStripButton.CheckOnClick = true;
            this.ShowRejectedToolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ShowRejectedToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ShowRejectedToolStripButton.Name = "ShowRejectedToolStripButton";
            this.ShowRejectedToolStripButton.Padding = new System.Windows.Forms.Padding(2);
            this.ShowRejectedToolStripButton.Click += new System.EventHandler(this.ShowRejectedToolStripButton_Click);
            // 
            // ShowAcceptedToolStripButton
            // 
            this.ShowAcceptedToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.ShowAcceptedToolStripButton, "ShowAcceptedToolStripButton");
            this.ShowAcceptedToolStripButton.Checked = true;
            this.ShowAcceptedToolStripButton.CheckOnClick = true;
            this.ShowAcceptedToolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ShowAcceptedToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ShowAcceptedToolStripButton.Name = "ShowAcceptedToolStripButton";
            this.ShowAcceptedToolStripButton.Padding = new System.Windows.Forms.Padding(2);
            this.ShowAcceptedToolStripButton.Click += new System.EventHandler(this.ShowAcceptedToolStripButton_Click);
            // 
            // toolStripSeparatorStatusChange
            // 
            this.toolStripSeparatorStatusChange.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparatorStatusChange.Name = "toolStripSeparatorStatusChange";
            resources.ApplyResources(this.toolStripSeparatorStatusChange, "toolStripSeparatorStatusChange");
            // 
            // ShowEqualToolStripButton
            // 
            this.ShowEqualToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.ShowEqualToolStripButton, "ShowEqualToolStripButton");
            this.ShowEqualToolStripButton.CheckOnClick = true;
            this.ShowEqualToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ShowEqualToolStripButton.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.ShowEqualToolStripButton.Name = "ShowEqualToolStripButton";
            this.ShowEqualToolStripButton.Padding = new System.Windows.Forms.Padding(2);
            this.ShowEqualToolStripButton.Click += new System.EventHandler(this.ShowEqualToolStripButton_Click);
            // 
            // ShowModifiedToolStripButton
            // 
            this.ShowModifiedToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.ShowModifiedToolStripButton, "ShowModifiedToolStripButton");
            this.ShowModifiedToolStripButton.Checked = true;
            this.ShowModifiedToolStripButton.CheckOnClick = true;
            this.ShowModifiedToolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ShowModifiedToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ShowModifiedToolStripButton.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.ShowModifiedToolStripButton.Name = "ShowModifiedToolStripButton";
            this.ShowModifiedToolStripButton.Padding = new System.Windows.Forms.Padding(2);
            this.ShowModifiedToolStripButton.Click += new System.EventHandler(this.ShowModifiedToolStripButton_Click);
            // 
            // ShowDeletedToolStripButton
            // 
            this.ShowDeletedToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.ShowDeletedToolStripButton, "ShowDeletedToolStripButton");
            this.ShowDeletedToolStripButton.Checked = true;
            this.ShowDeletedToolStripButton.CheckOnClick = true;
            this.ShowDeletedToolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ShowDeletedToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ShowDeletedToolStripButton.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.ShowDeletedToolStripButton.Name = "ShowDeletedToolStripButton";
            this.ShowDeletedToolStripButton.Padding = new System.Windows.Forms.Padding(2);
            this.ShowDeletedToolStripButton.Click += new System.EventHandler(this.ShowDeletedToolStripButton_Click);
            // 
            // ShowNewtoolStripButton
            // 
            this.ShowNewtoolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            resources.ApplyResources(this.ShowNewtoolStripButton, "ShowNewtoolStripButton");
            this.ShowNewtoolStripButton.Checked = true;
            this.ShowNewtoolStripButton.CheckOnClick = true;
            this.ShowNewtoolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ShowNewtoolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ShowNewtoolStripButton.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.ShowNewtoolStripButton.Name = "ShowNewtoolStripButton";
            this.ShowNewtoolStripButton.Padding = new System.Windows.Forms.Padding(2);
            this.ShowNewtoolStripButton.Click += new System.EventHandler(this.ShowNewtoolStripButton_Click);
            // 
            // PropertiesGridView
            // 
            this.PropertiesGridView.AllowUserToAddRows = false;
            this.PropertiesGridView.AllowUserToDeleteRows = false;
            this.PropertiesGridView.AllowUserToResizeRows = false;
            this.PropertiesGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.PropertiesGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.PropertiesGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.PropertiesGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.PropertySelected,
            this.PropertyName,
            this.PropertyNewValue,
            this.PropertyOldValue,
            this.PropertyChangeType,
            this.PropertyAccepted,
            this.PropertyAcceptedText});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.PropertiesGridView.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.PropertiesGridView, "PropertiesGridView");
            this.PropertiesGridView.MultiSelect = false;
            this.PropertiesGridView.Name = "PropertiesGridView";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Arial Narrow", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.PropertiesGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.PropertiesGridView.RowHeadersVisible = false;
            this.PropertiesGridView.RowTemplate.Height = 24;
            this.PropertiesGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.PropertiesGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.PropertiesGridView_CellContentClick);
            this.PropertiesGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.PropertiesGridView_CellFormatting);
            this.PropertiesGridView.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.PropertiesGridView_CellMouseEnter);
            this.PropertiesGridView.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.PropertiesGridView_CellMouseLeave);
            this.PropertiesGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.PropertiesGridView_CellValueChanged);
            this.PropertiesGridView.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.PropertiesGridView_ColumnHeaderMouseClick);
            this.PropertiesGridView.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.PropertiesGridView_ColumnWidthChanged);
            this.PropertiesGridView.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.PropertiesGridView_EditingControlShowing);
            this.PropertiesGridView.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.PropertiesGridView_RowsRemoved);
            this.PropertiesGridView.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.PropertiesGridView_RowStateChanged);
            // 
            // PropertySelected
            // 
            this.PropertySelected.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.PropertySelected, "PropertySelected");
            this.PropertySelected.Name = "PropertySelected";
            this.PropertySelected.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.PropertySelected.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // PropertyName
            // 
            this.PropertyName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.PropertyName.FillWeight = 39.90499F;
            resources.ApplyResources(this.PropertyName, "PropertyName");
            this.PropertyName.Name = "PropertyName";
            this.PropertyName.ReadOnly = true;
            // 
            // PropertyNewValue
            // 
            this.PropertyNewValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.PropertyNewValue.FillWeight = 70.1433F;
            resources.ApplyResources(this.PropertyNewValue, "PropertyNewValue");
            this.PropertyNewValue.Name = "PropertyNewValue";
            // 
            // PropertyOldValue
            // 
            this.PropertyOldValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.PropertyOldValue.FillWeight = 70.09576F;
            resources.ApplyResources(this.PropertyOldValue, "PropertyOldValue");
            this.PropertyOldValue.Name = "PropertyOldValue";
            // 
            // PropertyChangeType
            // 
            this.PropertyChangeType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.PropertyChangeType.FillWeight = 29.61976F;
            resources.ApplyResources(this.PropertyChangeType, "PropertyChangeType");
            this.PropertyChangeType.Name = "PropertyChangeType";
            this.PropertyChangeType.ReadOnly = true;
            // 
            // PropertyAccepted
            // 
            this.PropertyAccepted.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.PropertyAccepted.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
            this.PropertyAccepted.FillWeight = 30.2362F;
            resources.ApplyResources(this.PropertyAccepted, "PropertyAccepted");
            this.PropertyAccepted.Name = "PropertyAccepted";
            this.PropertyAccepted.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // PropertyAcceptedText
            // 
            resources.ApplyResources(this.PropertyAcceptedText, "PropertyAcceptedText");
            this.PropertyAcceptedText.Name = "PropertyAcceptedText";
            // 
            // PropertiesTabPageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PropertiesGridView);
            this.Controls.Add(this.AcceptedStateToolStrip);
            this.Controls.Add(this.FiltersToolStrip);
            this.Name = "PropertiesTabPageControl";
            this.AcceptedStateToolStrip.ResumeLayout(false);
            this.AcceptedStateToolStrip.PerformLayout();
            this.FiltersToolStrip.ResumeLayout(false);
            this.FiltersToolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PropertiesGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private ToolStrip AcceptedStateToolStrip;
        private ToolStripButton toolStripButtonSelectAllProperties;

        private ToolStripButton toolStripButtonClearAll;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonAcceptPropert;
        private ToolStripButton toolStripButtonRejectProperty;
        /// <summary>
        /// Unlike the other accept-state buttons, this one is internal and visible to other types
        /// in the assembly.
        /// </summary>
        internal ToolStripButton ToolStripButtonUndecideProperty;

        private ToolStrip FiltersToolStrip;
        private ToolStripSeparator toolStripSeparatorStatusChange;
        /// <summary>
        /// Defaults come from InitializeComponent: every filter button starts checked except
        /// ShowEqualToolStripButton, which the constructor checks only in RevisionData mode.
        /// </summary>
        internal ToolStripButton ShowNewtoolStripButton;
        internal ToolStripButton ShowDeletedToolStripButton;
        internal ToolStripButton ShowModifiedToolStripButton;
        internal ToolStripButton ShowEqualToolStripButton;
        internal ToolStripButton ShowAcceptedToolStripButton;
        internal ToolStripButton ShowRejectedToolStripButton;
        internal ToolStripButton ShowAlwaysRejectedToolStripButton;
        internal ToolStripButton ShowUndecidedToolStripButton;
        private ToolStripLabel toolStripLabelPropertiesCount;
        /// <summary>
        /// The constructor, the handlers and SetRowAcceptState look up its columns by the name
        /// constants at the top of the class.
        /// </summary>
        private DifferencingDataGridView PropertiesGridView;
        /// <summary>
        /// Cells of this column are cast to DataGridViewDisableCheckBoxCell, and their Enabled flag
        /// decides whether a row can be checked or change its accept state.
        /// </summary>
        private DataGridViewDisableCheckBoxColumn PropertySelected;
        private DataGridViewTextBoxColumn PropertyName;
        /// <summary>
        /// Cells of both value columns may carry a List&lt;IECKey&gt; Tag, which CellContentClick
        /// uses to drive the object grid.
        /// </summary>
        private ECStructColumn PropertyNewValue;
        private ECStructColumn PropertyOldValue;
        private DataGridViewTextBoxColumn PropertyChangeType;
        /// <summary>
        /// DisplayStyle Nothing shows no drop-down button outside editing. Its cell text is what
        /// SetRowAcceptState reads as the previous state and writes as the new one.
        /// </summary>
        private DataGridViewComboBoxColumn PropertyAccepted;
        /// <summary>
        /// Read only by CellFormatting, where non-empty text overrides the display of read-only
        /// accept-state cells.
        /// </summary>
        private DataGridViewTextBoxColumn PropertyAcceptedText;
        private ToolStripSeparator toolStripSeparator2;
        #endregion
        }
}
