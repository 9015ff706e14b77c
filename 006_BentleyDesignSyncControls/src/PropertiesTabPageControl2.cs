/*
 * Shows the property differences of a compared item in a Telerik RadGridView, where the user can
 * filter by difference status, search, group by category, tick properties and set their accept
 * state. The constructor builds the grid columns, hides the acceptance controls according to
 * display mode and host permissions, and restores the saved column order and widths. Only after
 * that does it subscribe the grid events, so the restore is not written back. Assigning DataSource
 * rebinds the grid, reapplies filters and category grouping, and recounts the ticked rows; the
 * cell-change and filter handlers then keep m_selectedPropertiesCount in step. Accept-state
 * changes go to the plugin for approval before an item is updated, and the toolbar toggles ask the
 * plugin to refresh the grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Bentley.DesignSync.Controls.Differencing;
using Bentley.DesignSync.Interfaces;
using Bentley.DesignSync.Support;
using Bentley.ECObjects.Instance;
using Telerik.WinControls;
using Telerik.WinControls.Data;
using Telerik.WinControls.Localization;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Localization;

namespace Bentley.DesignSync.Controls
{
    /// <summary>
    /// The control holds two toolstrips above one grid. Column names double as keys inside the
    /// host's settings strings, so renaming a column constant means stored order and width entries
    /// for that column no longer match any column and are ignored.
    /// </summary>
    public class PropertiesTabPageControl2 : UserControl
        {

        #region Fields
        /// <summary>Name of the column displaying the "Selected" property value.</summary>
        private const string PROPERTY_SELECTED_COLUMNNAME = "PropertySelected";

        /// <summary>Name of the column displaying the name of the property.</summary>
        private const string PROPERTY_NAME_COLUMNNAME = "PropertyName";

        /// <summary>Name of the column displaying the "DiffStatus" property value.</summary>
        private const string PROPERTY_CHANGETYPE_COLUMNNAME = "PropertyChangeType";

        /// <summary>Name of the column displaying the "NewPropertyValue" value for this property.</summary>
        private const string PROPERTY_NEWVALUE_COLUMNNAME = "PropertyNewValue";

        /// <summary>Name of the column displaying the "OldPropertyValue" value for this property.</summary>
        private const string PROPERTY_OLDVALUE_COLUMNNAME = "PropertyOldValue";

        /// <summary>Name of the column displaying the "AcceptedState" property value.</summary>
        private const string PROPERTY_ACCEPTEDSTATE_COLUMNNAME = "PropertyAccepted";

        /// <summary>Name of the column displaying text of the accepted state.</summary>
        private const string PROPERTY_ACCEPTEDTEXT_COLUMNNAME = "PropertyAcceptedText";

        /// <summary>
        /// Name of the column displaying the Index at the this level for this item.
        /// </summary>
        private const string INDEX_COLUMNNAME = "Index";

        /// <summary>
        /// Name of the column displaying the Index of the parent for this item.
        /// This will be null if the item is a top-level item.
        /// </summary>
        private const string PARENTINDEX_COLUMNNAME = "ParentIndex";

        /// <summary>
        /// Name of the column displaying the category name.
        /// </summary>
        private const string CATEGORYNAME_COLUMNNAME = "CategoryName";

        /// <summary>
        /// Name of the column displaying the sort priority.
        /// </summary>
        private const string SORT_PRIORITY_COLUMNNAME = "SortPriority";

        /// <summary>Name of the key in the user application settings containing the column widths for the columns of the Properties data grid view.</summary>
        private const string APPSETTINGS_COLUMN_WIDTH = "DifferencingControl2.PropertiesGrid.ColumnWidths";

        /// <summary>Name of the key in the user application settings containing the order of the columns of the Properties data grid view.</summary>
        private const string APPSETTINGS_COLUMN_ORDER = "DifferencingControl2.PropertiesGrid.ColumOrder";

        /// <summary>
        /// Hidden helper column used by the category group descriptor. The resulting group header
        /// text serves as the group key, which ExpandGroups stores state under and
        /// GetCategoryNameFromGroupKey splits at the first '|'.
        /// </summary>
        private const string PRIORITYANDCATEGORY_COLUMNNAME = "CategorySortPriorityAndName";

        /// <summary>Maximum column width for property selected column.</summary>
        private const int PROPERTY_SELECTED_MAX_COLUMN_WIDTH = 59;
        /// <summary>
        /// Wider fixed width for the Selected column while grouping by category is on.
        /// SetupGridGroupByCategory switches between this value and
        /// PROPERTY_SELECTED_MAX_COLUMN_WIDTH.
        /// </summary>
        private const int PROPERTY_SELECTED_WITH_GROUPING_MAX_COLUMN_WIDTH = 70;

        /// <summary>
        /// Owning plugin. It supplies the display mode, approves accept-state changes and rebuilds
        /// the grid when a filter or grouping toggle changes.
        /// </summary>
        private PropertiesTabPagePlugin2 m_plugin;
        /// <summary>
        /// Host callbacks and settings store. PropertiesRadGridSetup and several constructor steps
        /// use it, so it must be assigned before they run.
        /// </summary>
        private IHostAppDifferencingControl m_hostApplication;
        /// <summary>
        /// Number of ticked properties shown in the toolbar label. ResetSelectedRowCount and
        /// SelectAllRows set it by counting. Each checkbox change adjusts it by one, and it is
        /// reduced for ticked rows that a filter hides.
        /// </summary>
        private long m_selectedPropertiesCount;

        /// <summary>Dictionary of key-value pairs containing the data grid view column header name as the key and column width as the value.</summary>
        private Dictionary<string, int> m_dictAppSettingsColumnsWidth;
        /// <summary>
        /// Stops SubscribeToObjectGridEvents(true) from attaching every handler a second time.
        /// </summary>
        private bool m_objectGridEventsSubscribed;
        /// <summary>
        /// Checkbox of the custom Selected header cell, captured in PropertiesRadGrid_CreateCell.
        /// Clicking it cycles the sort of the Selected column instead of ticking rows.
        /// </summary>
        private RadCheckBoxElement m_objectSelectedColumnHeaderCheckBox;
        /// <summary>
        /// Backs HierarchicalView; the setter also rewires the grid's self-reference relation.
        /// </summary>
        private bool m_hierarchicalView;
        /// <summary>
        /// Copied from the plugin at construction. Review and RevisionData hide the acceptance
        /// controls, and the value is passed on to the custom value editor.
        /// </summary>
        private DifferencingControlDisplayMode m_displayMode;
        /// <summary>
        /// Category lookup used for grouping and for group labels. While it is null, grouping by
        /// category stays off and the SortChanged handler does nothing.
        /// </summary>
        private PropertyGridCategoryAdapter m_categoryAdapter;
        /// <summary>
        /// Expanded flag per group header text. ExpandGroups fills it lazily from host defaults and
        /// the GroupExpanded handler updates it, so a group's state survives rebinding of the data
        /// source.
        /// </summary>
        private Dictionary<string, bool> m_groupExpandedStates;
        /// <summary>
        /// When null, the grid keeps its themed selection look. When set, the row and cell
        /// formatting handlers paint the current or selected row with this color.
        /// </summary>
        private Color? m_rowHighlightColor = null;
        /// <summary>
        /// True while the helper category columns and the group descriptor are in place, so
        /// repeated SetupGridGroupByCategory(true) calls return early.
        /// </summary>
        private bool m_gridGroupedByCategory;
        /// <summary>
        /// Search text stashed by the FilterChanging handler and restored by FilterChanged. An
        /// empty value means there is nothing to restore.
        /// </summary>
        private string m_searchCriteria = "";

        private IContainer components;
        private ToolStrip AcceptedStateToolStrip;
        private ToolStripButton toolStripButtonSelectAllProperties;
        private ToolStripButton toolStripButtonClearAll;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonAcceptPropert;
        private ToolStripButton toolStripButtonRejectProperty;
        internal ToolStripButton ToolStripButtonUndecideProperty;
        private ToolStrip FiltersToolStrip;
        private ToolStripSeparator toolStripSeparatorDiffStatus;
        /// <summary>
        /// The four status buttons check on click, and their click handlers pass no state to the
        /// plugin's refresh. Their Checked flags are the only record of the user's choice in this
        /// class.
        /// </summary>
        internal ToolStripButton ShowNewtoolStripButton;
        internal ToolStripButton ShowDeletedToolStripButton;
        internal ToolStripButton ShowModifiedToolStripButton;
        internal ToolStripButton ShowEqualToolStripButton;
        private ToolStripLabel toolStripLabelPropertiesCount;
        private ToolStripSeparator toolStripSeparator2;
        private RadGridView PropertiesRadGrid;
        private ToolStripButton SearchtoolStripButton;
        private ToolStripButton GroupToolStripButton;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public PropertiesTabPageControl2(PropertiesTabPagePlugin2 plugin, IHostAppDifferencingControl hostApp)
            {
            // Plugin and display mode are stored first because the mode decides which columns and
            // toolstrips stay visible further down.
            m_plugin = plugin;
            m_displayMode = plugin.DisplayMode;

            // The designer-built controls must exist before the grid is configured or any button
            // is touched.
            InitializeComponent();
            // Must be assigned before PropertiesRadGridSetup, which asks the host for the null
            // display text and for the optional accept states.
            m_hostApplication = hostApp;
            m_groupExpandedStates = new Dictionary<string, bool>();

            // Rebuilds every grid column. All the name-indexed column lookups below depend on
            // these columns existing.
            PropertiesRadGridSetup();

            // Grouping by category starts on; GroupGridByCategory reads this flag whenever
            // DataSource is assigned.
            GroupToolStripButton.Checked = true;

            ShowNewtoolStripButton.Image = Resources.Icons.added.ToBitmap();
            ShowDeletedToolStripButton.Image = Resources.Icons.deleted1.ToBitmap();
            ShowModifiedToolStripButton.Image = Resources.Icons.modifiedico.ToBitmap();
            ShowEqualToolStripButton.Image = Resources.Icons.unchanged.ToBitmap();
            SearchtoolStripButton.Image = Resources.Icons.browse.ToBitmap();
            GroupToolStripButton.Image = Resources.Icons.categorization.ToBitmap();

            #region Localization
            ShowNewtoolStripButton.ToolTipText = DiffResources.SHOW_ADDED_STRING;
            ShowDeletedToolStripButton.Text = DiffResources.SHOW_DELETED_STRING;
            ShowModifiedToolStripButton.Text = DiffResources.SHOW_MODIFIED_STRING;
            ShowEqualToolStripButton.Text = DiffResources.SHOW_UNCHANGED_STRING;
            SearchtoolStripButton.ToolTipText = DiffResources.SHOW_SEARCH;
            GroupToolStripButton.ToolTipText = DiffResources.GROUP_BY_CATEGORY_STRING;
            toolStripButtonSelectAllProperties.Text = DiffResources.SELECTALL_STRING;
            toolStripButtonSelectAllProperties.ToolTipText = DiffResources.SELECTALL_STRING;
            toolStripButtonClearAll.Text = DiffResources.CLEARALL_STRING;
            toolStripButtonClearAll.ToolTipText = DiffResources.CLEARALL_STRING;
            toolStripButtonAcceptPropert.Text = DiffResources.ACCEPT_STRING;
            toolStripButtonAcceptPropert.ToolTipText = DiffResources.ACCEPT_STRING;
            toolStripButtonRejectProperty.Text = DiffResources.REJECT_STRING;
            toolStripButtonRejectProperty.ToolTipText = DiffResources.REJECT_STRING;
            ToolStripButtonUndecideProperty.Text = DiffResources.UNDECIDE_STRING;
            ToolStripButtonUndecideProperty.ToolTipText = DiffResources.UNDECIDE_STRING;
            #endregion

            // In Review and RevisionData modes, the select/accept toolstrip, the Selected and
            // Change columns, the separator and the ticked-count label are hidden.
            if (m_displayMode == DifferencingControlDisplayMode.Review ||
                m_displayMode == DifferencingControlDisplayMode.RevisionData)
                {
                AcceptedStateToolStrip.Visible = false;
                PropertiesRadGrid.MasterTemplate.Columns[PROPERTY_ACCEPTEDSTATE_COLUMNNAME].IsVisible = false;
                PropertiesRadGrid.MasterTemplate.Columns[PROPERTY_SELECTED_COLUMNNAME].IsVisible = false;
                toolStripSeparatorDiffStatus.Visible = false;
                toolStripLabelPropertiesCount.Visible = false;
                }

            // RevisionData shows a single set of values. Unchanged rows are included, the status
            // filter strip and the status and old-value columns are hidden, and the new-value
            // column is relabelled as a plain value.
            if (m_displayMode == DifferencingControlDisplayMode.RevisionData)
                {
                ShowEqualToolStripButton.Checked = true;
                FiltersToolStrip.Visible = false;
                PropertiesRadGrid.MasterTemplate.Columns[PROPERTY_CHANGETYPE_COLUMNNAME].IsVisible = false;
                PropertiesRadGrid.MasterTemplate.Columns[PROPERTY_OLDVALUE_COLUMNNAME].IsVisible = false;
                PropertiesRadGrid.MasterTemplate.Columns[PROPERTY_NEWVALUE_COLUMNNAME].HeaderText = DiffResources.VALUE_STRING;
                }

            // Hosts that forbid property selection lose the Selected and Change columns even in
            // full mode, while the select/accept toolstrip itself stays visible.
            if (!m_hostApplication.AllowPropertiesSelection())
                {
                PropertiesRadGrid.MasterTemplate.Columns[PROPERTY_ACCEPTEDSTATE_COLUMNNAME].IsVisible = false;
                PropertiesRadGrid.MasterTemplate.Columns[PROPERTY_SELECTED_COLUMNNAME].IsVisible = false;
                PropertiesRadGrid.MasterTemplate.Columns[PROPERTY_ACCEPTEDSTATE_COLUMNNAME].IsVisible = false;
                }

            // Shows a count of zero until data is bound, since m_selectedPropertiesCount starts at
            // zero.
            SetSelectedPropertiesCountDisplay();

            // Order is restored before widths. Both parse strings that the column event handlers
            // wrote earlier.
            if (m_hostApplication != null && m_hostApplication.Settings != null)
                {
                SetColumnsOrder();
                SetColumnsWidth();
                }

            // Handlers are attached last so that column moves and width changes made while
            // restoring do not fire the save handlers and rewrite the settings halfway through.
            SubscribeToObjectGridEvents(true);
            }

        /// <summary>
        /// Gets or sets a flag to display data in hierarchical view.
        /// </summary>
        public bool HierarchicalView
            {
            get
                {
                return m_hierarchicalView;
                }
            set
                {
                // True links rows through a self-reference on Index and ParentIndex, so a row
                // whose ParentIndex equals another row's Index is drawn as its child, with tree
                // lines. Relations are cleared first so repeated sets do not stack. False removes
                // the relation and the hierarchy provider, giving a flat list.
                if (value == true)
                    {
                    PropertiesRadGrid.Relations.Clear();
                    PropertiesRadGrid.Relations.AddSelfReference(PropertiesRadGrid.MasterTemplate, INDEX_COLUMNNAME, PARENTINDEX_COLUMNNAME);
                    PropertiesRadGrid.TableElement.ShowSelfReferenceLines = true;
                    }
                else
                    {
                    PropertiesRadGrid.TableElement.ShowSelfReferenceLines = false;
                    PropertiesRadGrid.Relations.Clear();
                    PropertiesRadGrid.MasterTemplate.HierarchyDataProvider = null;
                    }

                m_hierarchicalView = value;
                }
            }

        /// <summary>
        /// Gets or sets a flag to show\hide the search row.
        /// </summary>
        public bool ShowSearchRow
            {
            get
                {
                return SearchtoolStripButton.Checked;
                }
            set
                {
                // The button's Checked state is the single record of whether the search row is on;
                // ToggleSearchRow copies it to the grid.
                SearchtoolStripButton.Checked = value;
                ToggleSearchRow();
                }
            }

        /// <summary>
        /// Gets or sets a flag to whether to show the search row toggle button.
        /// </summary>
        public bool ShowSearchRowButton
            {
            get
                {
                return SearchtoolStripButton.Visible;
                }
            set
                {
                SearchtoolStripButton.Visible = value;
                }
            }

        /// <summary>
        /// Gets or sets whether to show the group by category toggle button.
        /// </summary>
        public bool ShowGroupByCategoryButton
            {
            get
                {
                return GroupToolStripButton.Visible;
                }
            set
                {
                GroupToolStripButton.Visible = value;
                }
            }

        public ISourceObjectSet SourceObjectSet
            {
            get;
            set;
            }

        /// <summary>
        /// Must be set before grouping can turn on. ExpandGroups and group-header labelling call
        /// into it directly, so it has to be set before they run.
        /// </summary>
        internal PropertyGridCategoryAdapter CategoryAdapter
            {
            get
                {
                return m_categoryAdapter;
                }
            set
                {
                m_categoryAdapter = value;
                }
            }

        /// <summary>
        /// Applies the remembered or default expansion to each category group. For a header seen
        /// for the first time, it asks the host, passing the category's DefaultExpand (true when no
        /// category matches) and its name (the raw key when none matches), then caches the answer.
        /// Groups whose stored flag is false are left as the grid made them, because this method
        /// only expands.
        /// </summary>
        internal void ExpandGroups()
            {
            foreach (DataGroup dataGroup in PropertiesRadGrid.Groups)
                {

                // A group without header text has no key to store state under, so it is skipped.
                if (String.IsNullOrEmpty(dataGroup.Header))
                    continue;

                bool shouldGroupBeExpandedByDefault = true;

                string groupKey = dataGroup.Header;

                if (!m_groupExpandedStates.ContainsKey(groupKey))
                    {
                    string displayText = groupKey;

                    CategoryTypeAdapter categoryTypeAdapterForGroup = GetCategoryTypeAdapter(groupKey);

                    if (categoryTypeAdapterForGroup != null)
                        {
                        shouldGroupBeExpandedByDefault = categoryTypeAdapterForGroup.DefaultExpand;
                        displayText = categoryTypeAdapterForGroup.Name;
                        }

                    // The host may keep or override the default. Its answer is cached, so the host
                    // is asked once per header for the life of the control.
                    bool shouldBeExpanded = m_hostApplication.ExpandPropertyGroup(shouldGroupBeExpandedByDefault, displayText);
                    m_groupExpandedStates.Add(groupKey, shouldBeExpanded);
                    }

                if (m_groupExpandedStates[groupKey])
                    dataGroup.Expand(false);
                }
            }

        /// <summary>
        /// Maps a group key or a category name to its category entry; a null result means no known
        /// category. CategoryAdapter must be set.
        /// </summary>
        private CategoryTypeAdapter GetCategoryTypeAdapter(string groupKey)
            {
            string categoryName = GetCategoryNameFromGroupKey(groupKey);
            CategoryTypeAdapter categoryTypeAdapterForGroup = CategoryAdapter.GetCategory(categoryName);
            return categoryTypeAdapterForGroup;
            }

        /// <summary>
        /// Returns the text after the first '|', or the whole key when it has none. For example,
        /// 'abc|Geometry' gives 'Geometry', 'Geometry' stays 'Geometry', and 'a|b|c' gives 'b|c'.
        /// </summary>
        private static string GetCategoryNameFromGroupKey(string groupKey)
            {
            if (!groupKey.Contains("|"))
                return groupKey;

            String categoryName = groupKey.Substring(groupKey.IndexOf("|") + 1);
            return categoryName;
            }

        /// <summary>
        /// Restores widths from a setting such as 'PropertyName|150/PropertyNewValue|220/', as
        /// written by PropertiesRadGrid_ColumnWidthChanged. Splitting on '/' leaves a trailing
        /// empty fragment, which the length check skips. Names not in the grid are ignored. Each
        /// non-empty fragment needs a '|' followed by an integer, otherwise the indexing or the
        /// conversion throws.
        /// </summary>
        private void SetColumnsWidth()
            {
            if (m_hostApplication.Settings.ContainsKey(APPSETTINGS_COLUMN_WIDTH))
                {
                string stringValue = (string) m_hostApplication.Settings[APPSETTINGS_COLUMN_WIDTH];
                string[] columnValues = stringValue.Split(new char[] {'/'});
                foreach (string columnValue in columnValues)
                    {
                    int width = 0;
                    if (columnValue.Length > 0)
                        {
                        string columnName = columnValue.Split(new char[] {'|'})[0];
                        // The Selected column keeps the fixed width set in code and cannot be
                        // resized, so any stored value for it is ignored.
                        if (columnName == PROPERTY_SELECTED_COLUMNNAME)
                            continue;
                        // Parsing with invariant culture matches the writer, so widths round-trip
                        // whatever the user's locale.
                        width = Convert.ToInt32(columnValue.Split(new char[] {'|'})[1], CultureInfo.InvariantCulture);
                        if (PropertiesRadGrid.Columns.Contains(columnName))
                            PropertiesRadGrid.Columns[columnName].Width = width;
                        }
                    }
                }
            }

        /// <summary>
        /// Restores the saved '|'-separated column order. Known names are collected first, then
        /// each is moved to its position in that list. Example: stored
        /// 'PropertyName|PropertySelected' with grid order Index, ParentIndex, PropertySelected,
        /// PropertyName. PropertyName moves from 3 to 0; PropertySelected, now at 3, moves to 1.
        /// The result is PropertyName, PropertySelected, Index, ParentIndex. Unlisted columns keep
        /// their relative order after the listed ones.
        /// </summary>
        private void SetColumnsOrder()
            {
            if (m_hostApplication.Settings != null && m_hostApplication.Settings.ContainsKey(APPSETTINGS_COLUMN_ORDER))
                {
                string columnOrder = (string) m_hostApplication.Settings[APPSETTINGS_COLUMN_ORDER];
                string[] columnNames = columnOrder.Split(new char[] {'|'});
                List<GridViewDataColumn> gridColumnsInOrder = new List<GridViewDataColumn>();
                
                foreach (string columnName in columnNames)
                    {
                    if (PropertiesRadGrid.Columns.Contains(columnName))
                        {
                        GridViewDataColumn gridColumn = PropertiesRadGrid.Columns[columnName];
                        gridColumnsInOrder.Add(gridColumn);
                        }
                    }

                foreach (GridViewDataColumn gridColumn in gridColumnsInOrder)
                    {
                    // The current index is read at move time because each earlier move shifts the
                    // columns after it.
                    PropertiesRadGrid.Columns.Move(gridColumn.Index, gridColumnsInOrder.IndexOf(gridColumn));
                    }
                }
            }

        /// <summary>
        /// Rebuilds the column set and the grid options. Each column's data name binds it to a
        /// PropertyGridDataItem member, including nested paths such as
        /// NewPropertyValue.DisplayValue. The columns are added between BeginUpdate and EndUpdate
        /// so the grid lays out once instead of after every addition.
        /// </summary>
        private void PropertiesRadGridSetup()
            {

            PropertiesRadGrid.TableElement.BeginUpdate();

            // Clearing first drops any designer columns, so only the columns named by the
            // constants exist afterwards.
            this.PropertiesRadGrid.MasterTemplate.Columns.Clear();
            // Index and ParentIndex are hidden key columns that feed the self-reference
            // HierarchicalView sets up.
            this.PropertiesRadGrid.MasterTemplate.Columns.Add(new GridViewTextBoxColumn(INDEX_COLUMNNAME));
            this.PropertiesRadGrid.MasterTemplate.Columns.Add(new GridViewTextBoxColumn(PARENTINDEX_COLUMNNAME));
            this.PropertiesRadGrid.MasterTemplate.Columns.Add(new GridViewCheckBoxColumn(PROPERTY_SELECTED_COLUMNNAME, "Selected"));
            this.PropertiesRadGrid.MasterTemplate.Columns.Add(new GridViewTextBoxColumn(PROPERTY_NAME_COLUMNNAME, "Name"));
            this.PropertiesRadGrid.MasterTemplate.Columns.Add(new GridViewTextBoxColumn(PROPERTY_NEWVALUE_COLUMNNAME, "NewPropertyValue.DisplayValue"));
            this.PropertiesRadGrid.MasterTemplate.Columns.Add(new GridViewTextBoxColumn(PROPERTY_OLDVALUE_COLUMNNAME, "OldPropertyValue.DisplayValue"));
            this.PropertiesRadGrid.MasterTemplate.Columns.Add(new GridViewTextBoxColumn(PROPERTY_CHANGETYPE_COLUMNNAME, "DifferencingStatusDisplay"));
            this.PropertiesRadGrid.MasterTemplate.Columns.Add(new GridViewComboBoxColumn(PROPERTY_ACCEPTEDSTATE_COLUMNNAME, "AcceptedStateDisplay"));

            // Empty header text leaves room for the header checkbox that
            // PropertiesRadGrid_CreateCell puts in this header cell.
            this.PropertiesRadGrid.MasterTemplate.Columns[PROPERTY_SELECTED_COLUMNNAME].HeaderText = String.Empty;
            this.PropertiesRadGrid.MasterTemplate.Columns[PROPERTY_NAME_COLUMNNAME].HeaderText = DiffResources.PROPERTY_STRING;
            this.PropertiesRadGrid.MasterTemplate.Columns[PROPERTY_NEWVALUE_COLUMNNAME].HeaderText = DiffResources.NEWVALUE_STRING;
            this.PropertiesRadGrid.MasterTemplate.Columns[PROPERTY_OLDVALUE_COLUMNNAME].HeaderText = DiffResources.OLDVALUE_STRING;
            this.PropertiesRadGrid.MasterTemplate.Columns[PROPERTY_CHANGETYPE_COLUMNNAME].HeaderText = DiffResources.STATUS_STRING;
            this.PropertiesRadGrid.MasterTemplate.Columns[PROPERTY_ACCEPTEDSTATE_COLUMNNAME].HeaderText = DiffResources.CHANGE_STRING;

            PropertiesRadGrid.TableElement.TreeLevelIndent = 17;

            this.PropertiesRadGrid.MasterTemplate.Columns[PROPERTY_NAME_COLUMNNAME].ReadOnly = true;
            this.PropertiesRadGrid.MasterTemplate.Columns[PROPERTY_CHANGETYPE_COLUMNNAME].ReadOnly = true;

            this.PropertiesRadGrid.MasterTemplate.Columns[INDEX_COLUMNNAME].IsVisible = false;
            this.PropertiesRadGrid.MasterTemplate.Columns[PARENTINDEX_COLUMNNAME].IsVisible = false;

            //filtering disabled for the "Status" column because we have custom "Change" column with DifferencingStatus filter.
            this.PropertiesRadGrid.MasterTemplate.Columns[PROPERTY_CHANGETYPE_COLUMNNAME].AllowFiltering = false;

            // Null values in the two value columns show the host's text, or the resource default
            // when the host returns null.
            string defaultNullValueDispayString = m_hostApplication.GetDefaultNullValueDisplayString();
            if (defaultNullValueDispayString == null)
                defaultNullValueDispayString = DiffResources.NULL_VALUE_STRING;
            this.PropertiesRadGrid.MasterTemplate.Columns[PROPERTY_NEWVALUE_COLUMNNAME].NullValue = defaultNullValueDispayString;
            this.PropertiesRadGrid.MasterTemplate.Columns[PROPERTY_OLDVALUE_COLUMNNAME].NullValue = defaultNullValueDispayString;

            // The checkbox commits on each click (OnValueChange), so CellValueChanged fires at
            // once and the count updates without leaving the cell. ShouldCheckDataRows false keeps
            // the header checkbox from ticking every row; its click is used for sorting instead.
            GridViewCheckBoxColumn radSelectedColumn = this.PropertiesRadGrid.MasterTemplate.Columns[PROPERTY_SELECTED_COLUMNNAME] as GridViewCheckBoxColumn;
            radSelectedColumn.TextAlignment = ContentAlignment.MiddleLeft;
            radSelectedColumn.HeaderTextAlignment = ContentAlignment.MiddleCenter;
            radSelectedColumn.ThreeState = false;
            radSelectedColumn.EditMode = EditMode.OnValueChange;
            radSelectedColumn.Width = PROPERTY_SELECTED_MAX_COLUMN_WIDTH;
            radSelectedColumn.AllowResize = false;
            radSelectedColumn.AllowFiltering = true;//because we enabled header check box
            radSelectedColumn.EnableHeaderCheckBox = true;
            radSelectedColumn.ShouldCheckDataRows = false;

            // Combo items for the Change column. Undecided and AlwaysRejected appear only when the
            // host enables them. None, Conficting and NotEditable are always listed so cells
            // holding them can show text, and FilterAcceptedStateComboBox hides them from the
            // editor's drop-down.
            BindingList<DataSourceAcceptedStateDisplay> dataSourceAcceptStates = new BindingList<DataSourceAcceptedStateDisplay>();
            dataSourceAcceptStates.Add(new DataSourceAcceptedStateDisplay(PropertyGridDataItem.AcceptStateDisplay.Accepted));
            dataSourceAcceptStates.Add(new DataSourceAcceptedStateDisplay(PropertyGridDataItem.AcceptStateDisplay.Rejected));
            if (m_hostApplication.UndecideOptionEnabled())
                dataSourceAcceptStates.Add(new DataSourceAcceptedStateDisplay(PropertyGridDataItem.AcceptStateDisplay.Undecided));
            if (m_hostApplication.AlwaysRejectOptionEnabled())
                dataSourceAcceptStates.Add(new DataSourceAcceptedStateDisplay(PropertyGridDataItem.AcceptStateDisplay.AlwaysRejected));
            dataSourceAcceptStates.Add(new DataSourceAcceptedStateDisplay(PropertyGridDataItem.AcceptStateDisplay.None));
            dataSourceAcceptStates.Add(new DataSourceAcceptedStateDisplay(PropertyGridDataItem.AcceptStateDisplay.Conficting));
            dataSourceAcceptStates.Add(new DataSourceAcceptedStateDisplay(PropertyGridDataItem.AcceptStateDisplay.NotEditable));

            GridViewComboBoxColumn acceptedStateAcceptColumn = this.PropertiesRadGrid.MasterTemplate.Columns[PROPERTY_ACCEPTEDSTATE_COLUMNNAME] as GridViewComboBoxColumn;
            // ValueMember and DisplayMember name members of DataSourceAcceptedStateDisplay: the
            // cell stores the state value and shows its display text.
            acceptedStateAcceptColumn.DataSource = dataSourceAcceptStates;
            acceptedStateAcceptColumn.ValueMember = "AcceptedStateDisplay";
            acceptedStateAcceptColumn.DisplayMember = "DisplayValue";

            PropertiesRadGrid.TableElement.EndUpdate(false);

            PropertiesRadGrid.AllowAddNewRow = false;

            PropertiesRadGrid.AllowDeleteRow = false;

            PropertiesRadGrid.ReadOnly = false;

            PropertiesRadGrid.MasterTemplate.AutoSizeColumnsMode = GridViewAutoSizeColumnsMode.Fill;

            PropertiesRadGrid.ShowRowHeaderColumn = false;

            PropertiesRadGrid.ShowGroupedColumns = true;

            PropertiesRadGrid.AutoGenerateColumns = false;

            PropertiesRadGrid.AllowColumnChooser = false;

            PropertiesRadGrid.ShowGroupPanel = false;

            PropertiesRadGrid.AllowSearchRow = true;

            PropertiesRadGrid.EnableFiltering = true;

            // Header cell buttons give per-column filter menus while the filtering row itself
            // stays hidden.
            PropertiesRadGrid.MasterTemplate.ShowHeaderCellButtons = true;

            this.PropertiesRadGrid.MasterTemplate.ShowFilteringRow = false;

            // The search row starts off; ToggleSearchRow turns it on when the search button is
            // checked.
            PropertiesRadGrid.AllowSearchRow = false;

            // Sets the process-wide grid localization provider. The context-menu handler looks up
            // menu captions through the same provider, so its text comparisons match what is
            // shown.
            LocalizationProvider<RadGridLocalizationProvider>.CurrentProvider = new TelerikGridLocalizationProvider();
           }


        /// <summary>
        /// Attaches or detaches the grid handlers this control owns. The flag prevents a second
        /// attach. Detaching removes each handler in any case, which has no effect for a handler
        /// that is not attached. The filter handlers and GroupSummaryEvaluate are managed by
        /// DataSource and SetupGridGroupByCategory instead.
        /// </summary>
        private void SubscribeToObjectGridEvents(bool enable)
            {
            if (!enable)
                {
                #region
                this.PropertiesRadGrid.CellFormatting -= new CellFormattingEventHandler(PropertiesRadGrid_CellFormatting);
                
                this.PropertiesRadGrid.RowFormatting -= new RowFormattingEventHandler(PropertiesRadGrid_RowFormatting);
                
                this.PropertiesRadGrid.CreateCell -= new GridViewCreateCellEventHandler(PropertiesRadGrid_CreateCell);
                
                this.PropertiesRadGrid.CellBeginEdit -= new GridViewCellCancelEventHandler(PropertiesRadGrid_CellBeginEdit);
                
                this.PropertiesRadGrid.CellClick -= new GridViewCellEventHandler(PropertiesRadGrid_CellClick);
                
                this.PropertiesRadGrid.CellValidating -= new CellValidatingEventHandler(PropertiesRadGrid_CellValidating);
                
                this.PropertiesRadGrid.CellValueChanged -= new GridViewCellEventHandler(PropertiesRadGrid_CellValueChanged);
                
                this.PropertiesRadGrid.EditorRequired -= new EditorRequiredEventHandler(PropertiesRadGrid_EditorRequired);
                
                this.PropertiesRadGrid.CellEditorInitialized -= new GridViewCellEventHandler(PropertiesRadGrid_CellEditorInitialized);
                
                this.PropertiesRadGrid.ContextMenuOpening -= new ContextMenuOpeningEventHandler(PropertiesRadGrid_ContextMenuOpening);
                
                this.PropertiesRadGrid.ColumnWidthChanged -= new System.Windows.Forms.ColumnWidthChangedEventHandler(this.PropertiesRadGrid_ColumnWidthChanged);
                this.PropertiesRadGrid.Columns.CollectionChanged -= new NotifyCollectionChangedEventHandler(this.PropertiesRadGrid_ColumnsCollectionChanged);
 
                this.PropertiesRadGrid.ViewCellFormatting -= new CellFormattingEventHandler(this.PropertiesRadGrid_ViewCellFormatting);                   
                
                this.PropertiesRadGrid.SortChanged -= new GridViewCollectionChangedEventHandler(this.PropertiesRadGrid_SortChanged);

                this.PropertiesRadGrid.GroupExpanded -= new GroupExpandedEventHandler(this.PropertiesRadGrid_GroupExpanded);
                #endregion 
                }
            else
            {
                if (!m_objectGridEventsSubscribed)
                    {
                    this.PropertiesRadGrid.CellFormatting += new CellFormattingEventHandler(this.PropertiesRadGrid_CellFormatting);
                    
                    this.PropertiesRadGrid.RowFormatting += new RowFormattingEventHandler(PropertiesRadGrid_RowFormatting);
                    
                    this.PropertiesRadGrid.CreateCell += new GridViewCreateCellEventHandler(this.PropertiesRadGrid_CreateCell);
                    
                    this.PropertiesRadGrid.CellBeginEdit += new GridViewCellCancelEventHandler(this.PropertiesRadGrid_CellBeginEdit);
                    
                    this.PropertiesRadGrid.CellClick += new GridViewCellEventHandler(this.PropertiesRadGrid_CellClick);
                    
                    this.PropertiesRadGrid.CellValidating += new CellValidatingEventHandler(this.PropertiesRadGrid_CellValidating);
                    
                    this.PropertiesRadGrid.CellValueChanged += new GridViewCellEventHandler(this.PropertiesRadGrid_CellValueChanged);

                    this.PropertiesRadGrid.EditorRequired += new EditorRequiredEventHandler(PropertiesRadGrid_EditorRequired);
                    
                    this.PropertiesRadGrid.CellEditorInitialized += new GridViewCellEventHandler(PropertiesRadGrid_CellEditorInitialized);
                    
                    this.PropertiesRadGrid.ContextMenuOpening += new ContextMenuOpeningEventHandler(PropertiesRadGrid_ContextMenuOpening);
                    
                    this.PropertiesRadGrid.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.PropertiesRadGrid_ColumnWidthChanged);
                    this.PropertiesRadGrid.Columns.CollectionChanged += new NotifyCollectionChangedEventHandler(this.PropertiesRadGrid_ColumnsCollectionChanged);

                    this.PropertiesRadGrid.ViewCellFormatting += new CellFormattingEventHandler(this.PropertiesRadGrid_ViewCellFormatting);                   
                    this.PropertiesRadGrid.SortChanged += new GridViewCollectionChangedEventHandler(this.PropertiesRadGrid_SortChanged);

                    this.PropertiesRadGrid.GroupExpanded += new GroupExpandedEventHandler(this.PropertiesRadGrid_GroupExpanded);
                    }

                }

            // The flag is updated after either branch, so a later attach works again after a
            // detach.
            m_objectGridEventsSubscribed = enable;
            }

        /// <summary>
        /// Records each expand or collapse by header text, so ExpandGroups keeps the user's choice
        /// after the grid is rebound.
        /// </summary>
        private void PropertiesRadGrid_GroupExpanded(object sender, GroupExpandedEventArgs e)
            {
            if (e.DataGroup == null)
                return;
            if (String.IsNullOrEmpty(e.DataGroup.Header))
                return;

            string groupKey = e.DataGroup.Header;
            if (!m_groupExpandedStates.ContainsKey(groupKey))
                m_groupExpandedStates.Add(groupKey, e.DataGroup.IsExpanded);
            else
                m_groupExpandedStates[groupKey] = e.DataGroup.IsExpanded;
            }

        /// <summary>
        /// When a sort descriptor is removed, the SortPriority descending order is put back.
        /// Without a category adapter, the user's sorting is left alone.
        /// </summary>
        void PropertiesRadGrid_SortChanged(object sender, GridViewCollectionChangedEventArgs e)
            {
            if (CategoryAdapter == null)
                return;
            
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
               SetPropertyPrioritySortOrder();
            }
            }

        /// <summary>
        /// Draws a RowHighlightColor border around each cell of the current or selected row and
        /// turns the cell fill off, so RowFormatting's row background shows through. Cells of other
        /// rows have these local values reset, because cell elements are reused as the grid scrolls
        /// and would otherwise keep the border.
        /// </summary>
        void PropertiesRadGrid_ViewCellFormatting(object sender, CellFormattingEventArgs e)
            {
            if (m_rowHighlightColor.HasValue)
                {
                if (e.CellElement.RowElement.IsCurrent || e.CellElement.RowElement.IsSelected)
                    {
                    e.CellElement.BorderColor = m_rowHighlightColor.Value;
                    e.CellElement.BorderBoxStyle = BorderBoxStyle.SingleBorder;
                    e.CellElement.BorderGradientStyle = GradientStyles.Solid;
                    e.CellElement.DrawFill = false;
                    }
                else
                    {
                    e.CellElement.ResetValue(LightVisualElement.BorderColorProperty, ValueResetFlags.Local);
                    e.CellElement.ResetValue(LightVisualElement.BorderBoxStyleProperty, ValueResetFlags.Local);
                    e.CellElement.ResetValue(LightVisualElement.BorderGradientStyleProperty, ValueResetFlags.Local);
                    e.CellElement.ResetValue(LightVisualElement.DrawFillProperty, ValueResetFlags.Local);
                    }
                }
            }

        /// <summary>
        /// Sets the group header format to the display label of the first row in the group whose
        /// category resolves, then stops looking. Groups with no such row keep the default header
        /// text.
        /// </summary>
        void PropertiesRadGrid_GroupSummaryEvaluate(object sender, GroupSummaryEvaluationEventArgs e)
            {
            if (e.Group == null)
                return; 

            foreach (GridViewRowInfo rowInfo in e.Group)
                {
                PropertyGridDataItem dataItem = rowInfo.DataBoundItem as PropertyGridDataItem;

                if (dataItem != null && !String.IsNullOrEmpty(dataItem.CategoryName))
                    {
                    CategoryTypeAdapter categoryTypeAdapterForGroup = GetCategoryTypeAdapter(dataItem.CategoryName);
                    if (categoryTypeAdapterForGroup != null)
                        {
                        e.FormatString = categoryTypeAdapterForGroup.DisplayLabel;
                        break;
                        }
                    }
                }
            }

        /// <summary>
        /// Saves the visible columns' names in display order, joined by '|', for example
        /// 'PropertySelected|PropertyName|PropertyNewValue'; SetColumnsOrder reads this back.
        /// Hidden columns such as Index are left out, so on restore they end up after the listed
        /// ones.
        /// </summary>
        private void PropertiesRadGrid_ColumnsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
            if (m_hostApplication == null || m_hostApplication.Settings == null)
                return;

            StringBuilder columnOrder = new StringBuilder();

            foreach (GridViewDataColumn gridColumn in PropertiesRadGrid.Columns)
                {
                if (gridColumn.IsVisible)
                    {
                    if (columnOrder.Length > 0)
                        columnOrder.Append("|");

                    columnOrder.Append(gridColumn.Name);
                    }
                }

            m_hostApplication.Settings[APPSETTINGS_COLUMN_ORDER] = columnOrder.ToString();
            }

        /// <summary>
        /// Merges the current width of every visible column into a dictionary kept for the life of
        /// the control, then writes all its entries as 'Name|width/' pairs. A column that becomes
        /// hidden keeps its last recorded width in the setting.
        /// </summary>
        private void PropertiesRadGrid_ColumnWidthChanged(object sender, System.Windows.Forms.ColumnWidthChangedEventArgs e)
            {
            if (m_hostApplication == null || m_hostApplication.Settings == null)
                return;
            if (m_dictAppSettingsColumnsWidth == null)
                m_dictAppSettingsColumnsWidth = new Dictionary<string, int>();

            foreach (GridViewDataColumn gridColumn in PropertiesRadGrid.Columns)
                {
                if (gridColumn.IsVisible)
                    {
                    if (!m_dictAppSettingsColumnsWidth.ContainsKey(gridColumn.Name))
                        m_dictAppSettingsColumnsWidth.Add(gridColumn.Name, gridColumn.Width);
                    else
                        m_dictAppSettingsColumnsWidth[gridColumn.Name] = gridColumn.Width;
                    }
                }
            StringBuilder appSettingValue = new StringBuilder();
            foreach (KeyValuePair<string, int> column in m_dictAppSettingsColumnsWidth)
                {
                // Invariant culture keeps the digits parseable by SetColumnsWidth under any
                // locale. Each pair ends in '/', which leaves an empty last fragment that the
                // reader skips.
                appSettingValue.Append(column.Key+"|"+column.Value.ToString(CultureInfo.InvariantCulture)+"/");
                }
            m_hostApplication.Settings[APPSETTINGS_COLUMN_WIDTH] = appSettingValue.ToString();
            } 


        /// <summary>
        /// Customizes the context menus of the grid: data cells only offer the copy operation,
        /// header cells hide conditional formatting, pinning and grouping.
        /// </summary>
        private void PropertiesRadGrid_ContextMenuOpening(object sender, ContextMenuOpeningEventArgs e)
            {
            GridDataCellElement copyMenuClicked = e.ContextMenuProvider as GridDataCellElement;
            if (copyMenuClicked != null)
                {
                //Hide all but the copy operation in the cell context menu
                for (int i = 0; i < e.ContextMenu.Items.Count; i++)
                    {
                    // Captions are compared with the provider's localized strings, so the matching
                    // works in whatever language the provider supplies.
                    if (e.ContextMenu.Items[i].Text != LocalizationProvider<RadGridLocalizationProvider>.CurrentProvider.GetLocalizedString("CopyMenuItem"))
                        {
                        e.ContextMenu.Items[i].Visibility = ElementVisibility.Collapsed;
                        }
                    }
                }
            else
                {
                GridHeaderCellElement headerCellMenuClicked = e.ContextMenuProvider as GridHeaderCellElement;
                if (headerCellMenuClicked != null)
                    {
                    for (int i = 0; i < e.ContextMenu.Items.Count; i++)
                        {
                        if (e.ContextMenu.Items[i].Text == LocalizationProvider<RadGridLocalizationProvider>.CurrentProvider.GetLocalizedString("ConditionalFormattingMenuItem"))
                            {
                            // The conditional formatting item is hidden together with the items
                            // directly before and after it.
                            e.ContextMenu.Items[i - 1].Visibility = ElementVisibility.Collapsed;
                            e.ContextMenu.Items[i].Visibility = ElementVisibility.Collapsed;
                            e.ContextMenu.Items[i + 1].Visibility = ElementVisibility.Collapsed;
                            }
                        if (e.ContextMenu.Items[i].Text == LocalizationProvider<RadGridLocalizationProvider>.CurrentProvider.GetLocalizedString("PinMenuItem"))
                            {
                            e.ContextMenu.Items[i].Visibility = ElementVisibility.Collapsed;
                            }
                        //Hide the group by column menuitem.
                        if (e.ContextMenu.Items[i].Text == LocalizationProvider<RadGridLocalizationProvider>.CurrentProvider.GetLocalizedString("GroupByThisColumnMenuItem"))
                            {
                            e.ContextMenu.Items[i].Visibility = ElementVisibility.Collapsed;
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Check if we need to display the custom tree view editor for the "New" and "Old" value columns.
        /// </summary>
        private void PropertiesRadGrid_EditorRequired(object sender, EditorRequiredEventArgs e)
            {
            var currentColumn = PropertiesRadGrid.CurrentColumn;
            var currentRow = PropertiesRadGrid.CurrentRow;

            if (currentColumn == null || currentRow == null)
                return;

            PropertyGridDataItem propertyGridDataItem = currentRow.DataBoundItem as PropertyGridDataItem;
            if (propertyGridDataItem == null)
                return;

            // Only value cells the host wants shown as an object tree get PropertyCellGridEditor;
            // every other cell keeps the grid's default editor.
            if (DisplayPropertyInTreeView(currentColumn.Name, propertyGridDataItem))
                {
                e.EditorType = typeof(PropertyCellGridEditor);
                }
            }

        /// <summary>
        /// This is called to give us an opportunity to initialize the editor with some custom setup.
        /// </summary>
        private void PropertiesRadGrid_CellEditorInitialized(object sender, GridViewCellEventArgs e)
            {
            PropertyCellGridEditor propertyCellGridEditor = e.ActiveEditor as PropertyCellGridEditor;
            if (propertyCellGridEditor != null)
                {
                // Both value columns use the same editor type, so it is told which side it shows,
                // along with the host and the display mode.
                PropertyGridDataItem propertyGridDataItem = this.PropertiesRadGrid.CurrentRow.DataBoundItem as PropertyGridDataItem;
                if (propertyGridDataItem == null)
                    return;

                bool columnIsNewPropertyValue = this.PropertiesRadGrid.CurrentColumn.Name == PROPERTY_NEWVALUE_COLUMNNAME;
                propertyCellGridEditor.Initialize(m_hostApplication, propertyGridDataItem, columnIsNewPropertyValue, m_displayMode);
                }
            if (e.Column != null && e.Column.Name == PROPERTY_ACCEPTEDSTATE_COLUMNNAME)
                {
                var editor = this.PropertiesRadGrid.ActiveEditor as RadDropDownListEditor;
                if (editor == null)
                    return;

                var element = editor.EditorElement as RadDropDownListEditorElement;
                if (element == null)
                    return;

                /** PTS184753 - Undecide option does not work when multiple filters other than accepted state is applied and Undecide value blocked by watchdog.
                 * SelectedValue is cleared before setting the Filter so that the selected value (which is Accepted) is removed from the accepted state combo list*/ 
                element.SelectedValue = null;
                element.Filter = new Predicate<RadListDataItem>(FilterAcceptedStateComboBox);
                element.SelectedValue = this.PropertiesRadGrid.CurrentCell.Value;// PCR 930018 -  Need to set the selected value again as the filter is getting the last selected value from the Objects grid.
                }
            }

        /// <summary>
        /// Predicate for the Change drop-down. None, Conficting and NotEditable are display-only
        /// states and cannot be picked. Every other listed state is offered, including the
        /// host-optional ones when present.
        /// </summary>
        private bool FilterAcceptedStateComboBox(RadListDataItem item)
            {
            PropertyGridDataItem.AcceptStateDisplay acceptedState = (PropertyGridDataItem.AcceptStateDisplay) item.Value;

            switch (acceptedState)
                {
                case PropertyGridDataItem.AcceptStateDisplay.Conficting:
                case PropertyGridDataItem.AcceptStateDisplay.None:
                case PropertyGridDataItem.AcceptStateDisplay.NotEditable:
                    return false;
                default:
                    return true;
                }  
            }

        /// <summary>
        /// Attached only by the DataSource setter. Clears the search before a filter change and
        /// keeps its text in m_searchCriteria for FilterChanged to put back.
        /// </summary>
        private void PropertiesRadGrid_FilterChanging(object sender, GridViewCollectionChangingEventArgs e)
            {
            GridViewSearchRowInfo searchRowInfo = PropertiesRadGrid.MasterView.TableSearchRow;
            if (searchRowInfo != null)
                {
                //Preserve the search criteria so that if the applied filter changes, we can restore the search criteria.
                m_searchCriteria = searchRowInfo.SearchCriteria;
                searchRowInfo.Search("");
                }           
            }

        /// <summary>
        /// Paired with FilterChanging. After any filter change, the ticked count is rebuilt from
        /// zero over the rows the filters now let through.
        /// </summary>
        private void PropertiesRadGrid_FilterChanged(object sender, GridViewCollectionChangedEventArgs e)
            {
            //If there was search critieria preserved, restore it now. 
            if (!string.IsNullOrEmpty(m_searchCriteria))
                {
                GridViewSearchRowInfo searchRowInfo = PropertiesRadGrid.MasterView.TableSearchRow;
                if (searchRowInfo != null)
                    {
                    searchRowInfo.Search(m_searchCriteria);
                    }
                m_searchCriteria = "";
                }
            this.ResetSelectedRowCount(true);
            }

        /// <summary>
        /// Notification that a grid cell data value has changed.
        /// </summary>
        private void PropertiesRadGrid_CellValueChanged(object sender, GridViewCellEventArgs e)
            {
            // Only data rows matter here; group headers and other row kinds return early.
            GridViewDataRowInfo currentRow = e.Row as GridViewDataRowInfo;
            if (currentRow == null)
                return;

            switch (e.Column.Name)  
                {
                case PROPERTY_ACCEPTEDSTATE_COLUMNNAME:
                    {
                    // With a filter on the Change column, an accept-state change can hide the row.
                    // The row and its parents are then checked, and ticked hidden ones are taken
                    // out of the count.
                    if (PropertiesRadGrid.Columns[PROPERTY_ACCEPTEDSTATE_COLUMNNAME].FilterDescriptor != null)
                        {
                        UpdateSelectedCountForFilteredRows(currentRow);
                        return;
                        }
                    break;
                    }
                case PROPERTY_SELECTED_COLUMNNAME:
                    {
                    if (e.Value == null)
                        return;
                    // Example: with two ticked, ticking a third gives 3. Unticking when the count
                    // is already 0 leaves it at 0 instead of going negative.
                    bool isSelected = (bool) e.Value;
                    if (isSelected)
                        m_selectedPropertiesCount++;
                    else if (m_selectedPropertiesCount > 0) //should not be needed
                        m_selectedPropertiesCount--;
                    // Example: a filter shows only unticked rows. Ticking one adds 1, the row then
                    // drops out of view, and the check subtracts 1, so the count matches the
                    // visible ticks.
                    if (PropertiesRadGrid.Columns[PROPERTY_SELECTED_COLUMNNAME].FilterDescriptor != null)
                        {
                        UpdateSelectedCountForFilteredRows(currentRow);
                        }
                    SetSelectedPropertiesCountDisplay();
                    return;
                    }
                default:
                    break;
                }
            }

        /// <summary>
        /// We use this as an opportunity to commit the changes the user makes to the "AcceptedState" cell. For these changes,
        /// the data grid cell has no editor to actually commit the data. Because of this, we have to tell the DataGridViewColumn directly
        /// that we want to commit.
        /// </summary>
        private void PropertiesRadGrid_CellValidating(object sender, CellValidatingEventArgs e)
            {
            if (PropertiesRadGrid.CurrentColumn.Name == PROPERTY_ACCEPTEDSTATE_COLUMNNAME)
                {
                GridViewRowInfo currentRow = this.PropertiesRadGrid.CurrentRow;

                var propertyGridDataItem = currentRow.DataBoundItem as PropertyGridDataItem;
                if (propertyGridDataItem == null)
                    return;

                // A null on either side, or an unchanged value, skips the plugin call and lets the
                // edit through.
                if (e.Value == null || e.OldValue == null)
                    return;

                if (e.Value.ToString() == e.OldValue.ToString())
                    return;

                AcceptState newAcceptState = (AcceptState) e.Value;

                // If the plugin or a read-only item refuses the change, the edit is cancelled and
                // the cell keeps its old value.
                if (!SetRowAcceptState(newAcceptState, propertyGridDataItem))
                    {
                    e.Cancel = true;
                    }
                }
            }

        /// <summary>
        /// Allow user to navigate to the related objects by clicking on the "New" or "Old" value hyperlinks.
        /// </summary>
        private void PropertiesRadGrid_CellClick(object sender, GridViewCellEventArgs e)
            {

            if (e.Column == null)
                return;

            if (e.Column.Name == PROPERTY_NEWVALUE_COLUMNNAME || e.Column.Name == PROPERTY_OLDVALUE_COLUMNNAME)
                {
                PropertyGridDataItem rowData = e.Row.DataBoundItem as PropertyGridDataItem;
                if (rowData == null)
                    return;

                HashSet<IECKey> relatedKeys = null;

                // The old value's keys are taken first and replaced by the new value's keys when
                // the new column was clicked. A cell with no related keys does nothing.
                relatedKeys = rowData.OldPropertyValue.RelatedECKeys;
                if (e.Column.Name == PROPERTY_NEWVALUE_COLUMNNAME)
                    relatedKeys = rowData.NewPropertyValue.RelatedECKeys;

                if (relatedKeys != null)
                    {
                    UpdateObjectGridSelectedObjects(relatedKeys);
                    }
                }
            }

        /// <summary>
        /// Check if we should enable the editor.
        /// </summary>
        private void PropertiesRadGrid_CellBeginEdit(object sender, GridViewCellCancelEventArgs e)
            {
            PropertyGridDataItem propertyGridDataItem = e.Row.DataBoundItem as PropertyGridDataItem;
            if (propertyGridDataItem == null)
                return;

            // Value cells open only when the tree editor applies; plain values stay read-only.
            if (e.Column.Name == PROPERTY_NEWVALUE_COLUMNNAME || e.Column.Name == PROPERTY_OLDVALUE_COLUMNNAME)
                {
                //If this datasource type doesn't support display values, just disable the cell.
                if (!DisplayPropertyInTreeView(e.Column.Name, propertyGridDataItem))
                    e.Cancel = true;
                }
            else if (propertyGridDataItem.IsReadOnly) //also check if the associated datasource instance is editable
                {
                e.Cancel = true;
                }
            }

        /// <summary>
        /// Row part of the highlight: the current or selected row gets a solid RowHighlightColor
        /// background, and other rows have the local values reset because row elements are reused.
        /// Text color follows the difference status, except for conflicting rows, which fall back
        /// to the theme color. Rows standing for multiple instances are drawn in italics.
        /// </summary>
        private void PropertiesRadGrid_RowFormatting(object sender, RowFormattingEventArgs e)
            {
            if (m_rowHighlightColor.HasValue)
                {
                if (e.RowElement.IsSelected || e.RowElement.IsCurrent)
                    {
                    e.RowElement.GradientStyle = GradientStyles.Solid;
                    e.RowElement.BackColor = m_rowHighlightColor.Value;
                    }
                else
                    {
                    e.RowElement.ResetValue(LightVisualElement.DrawFillProperty, ValueResetFlags.Local);
                    e.RowElement.ResetValue(VisualElement.BackColorProperty, ValueResetFlags.Local);
                    e.RowElement.ResetValue(LightVisualElement.GradientStyleProperty, ValueResetFlags.Local);
                    e.RowElement.ResetValue(LightVisualElement.DrawBorderProperty, ValueResetFlags.Local);
                    }
                }

            PropertyGridDataItem dataItem = e.RowElement.Data.DataBoundItem as PropertyGridDataItem;
            if (dataItem == null)
                return;
            if (!dataItem.DiffStatusConflict)
                e.RowElement.ForeColor = Utilities.GetTextColorForDiffStatus(dataItem.DifferencingStatus);
            else
                e.RowElement.ResetValue(VisualElement.ForeColorProperty, ValueResetFlags.Local);
            if (dataItem.MultipleInstances)
                e.RowElement.Font = new Font(Control.DefaultFont, FontStyle.Italic);
            }

        /// <summary>
        /// Allow for custom display based on values in each PropertyGridDataItem.
        /// </summary>
        private void PropertiesRadGrid_CellFormatting(object sender, CellFormattingEventArgs e)
            {

            PropertyGridDataItem propertyGridDataItem = e.Row.DataBoundItem as PropertyGridDataItem;
            if (propertyGridDataItem == null)
                return;

            if (e.Column.Name == PROPERTY_SELECTED_COLUMNNAME)
                {
                //If the checkbox is read only, disable its editor.
                var checkboxCell = e.CellElement as GridCheckBoxCellElement;
                RadCheckBoxEditor editor = null;
                if (checkboxCell != null)
                    editor = checkboxCell.Editor as RadCheckBoxEditor;
                if (editor != null)
                    {
                    // Set on every formatting pass because a reused cell element may still carry
                    // another row's enabled state.
                    if (propertyGridDataItem.IsReadOnly)
                        editor.EditorElement.Enabled = false;
                    else
                        editor.EditorElement.Enabled = true;
                    return;
                    }
                }
            else if ((propertyGridDataItem.NewPropertyValue.RelatedECKeys != null && e.Column.Name == PROPERTY_NEWVALUE_COLUMNNAME) ||
                (propertyGridDataItem.OldPropertyValue.RelatedECKeys != null && e.Column.Name == PROPERTY_OLDVALUE_COLUMNNAME))
                {
                //If the property has "relationship key" values, this means that this value came from a navigation property, and so
                //represents an instance. In that case, any values that represent instances should be displayed as clickable hyperlinks. So
                //show them in a hyperlink-style font, which in Telerik is the same as underlined.
                e.CellElement.Font = Utilities.GetFontForHyperlink(e.CellElement.Font);
                }
            }

        /// <summary>
        /// Override default column header createclell event to add checkbox header to the selected column.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PropertiesRadGrid_CreateCell(object sender, GridViewCreateCellEventArgs e)
            {
            if (e.CellType == typeof(GridCheckBoxHeaderCellElement))
                {
                RadGridCustomCheckBoxHeaderCellElement checkboxHeaderCell = new RadGridCustomCheckBoxHeaderCellElement(e.Column, e.Row);
                e.CellElement = checkboxHeaderCell;
                // The header checkbox is read-only, so clicking it never ticks rows; its Click
                // instead drives radCheckBoxHeaderCell_Click.
                checkboxHeaderCell.CheckBox.ReadOnly = true;
                // The field is replaced each time the header cell is created, and a Click handler
                // is attached to each new checkbox.
                m_objectSelectedColumnHeaderCheckBox = checkboxHeaderCell.CheckBox;
                this.m_objectSelectedColumnHeaderCheckBox.Click += new EventHandler(radCheckBoxHeaderCell_Click);
                }
            }

        /// <summary>
        /// A click event handler for the selected colum header check box to implement three-state sorting.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radCheckBoxHeaderCell_Click(object sender, EventArgs e)
            {
            // The sort cycles None to Ascending, Ascending to Descending, and Descending back to
            // None.
            RadSortOrder sortOrder = PropertiesRadGrid.Columns[PROPERTY_SELECTED_COLUMNNAME].SortOrder;
            RadSortOrder newSortOrder = RadSortOrder.None;

            switch (sortOrder)
                {
                case RadSortOrder.None:
                    newSortOrder = RadSortOrder.Ascending;
                    break;
                case RadSortOrder.Ascending:
                    newSortOrder = RadSortOrder.Descending;
                    break;
                case RadSortOrder.Descending:
                    newSortOrder = RadSortOrder.None;
                    break;
                default:
                    break;
                }

            PropertiesRadGrid.Columns[PROPERTY_SELECTED_COLUMNNAME].Sort(newSortOrder, false);
            }

        /// <summary>
        /// See if we should show the custom tree view editor for this item for the specified column.
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        private bool DisplayPropertyInTreeView(string columnName, PropertyGridDataItem gridDataItem)
            {
            // Returns false unless the column is a value column and that side's ECPropertyValue is
            // not null; in that case the host decides.
            bool showTreeView = false;

            if (columnName == PROPERTY_NEWVALUE_COLUMNNAME || columnName == PROPERTY_OLDVALUE_COLUMNNAME)
                {
                IECPropertyValue propertyValue = null;

                if (columnName == PROPERTY_NEWVALUE_COLUMNNAME)
                    propertyValue = gridDataItem.NewPropertyValue.ECPropertyValue;
                else if (columnName == PROPERTY_OLDVALUE_COLUMNNAME)
                    propertyValue = gridDataItem.OldPropertyValue.ECPropertyValue;
                if (propertyValue != null)
                    {
                    showTreeView = m_hostApplication.DisplayPropertyObjectInTreeView(propertyValue);
                    }
                }

            return showTreeView;
            }

        /// <summary>
        /// Used to determine whether to group grid on Name or SortPriorityAndName columns.
        /// </summary>
        /// <returns></returns>
        private bool GroupGridByCategory()
            {
            // Grouping needs a category adapter. When the group button is hidden, the user cannot
            // turn grouping off, so grouping is used whenever an adapter exists. When the button
            // is visible, its checked state decides.
            if (CategoryAdapter == null)
                return false;

            if (GroupToolStripButton.Visible && !GroupToolStripButton.Checked)
                return false;

            return true;
            }
        /// <summary>
        /// PTS175813 - This method adds or removes the category and sort priority columns to/from grid and changes the column width.
        /// </summary>
        /// <param name="enable"></param>
        private void SetupGridGroupByCategory(bool enable)
            {
            // Enabling a second time does nothing; disabling always runs its cleanup.
            if (enable && m_gridGroupedByCategory)
                return;
            if (enable)
                {
                // Without an adapter there are no categories, so the grid stays ungrouped and the
                // flag stays false.
                if (m_categoryAdapter == null)
                    return;
                m_gridGroupedByCategory = true;
                PropertiesRadGrid.Columns[PROPERTY_SELECTED_COLUMNNAME].Width = PROPERTY_SELECTED_WITH_GROUPING_MAX_COLUMN_WIDTH;//PTS175813
                PropertiesRadGrid.EnableGrouping = true;//PTS174923
                PropertiesRadGrid.TableElement.BeginUpdate(); // PCR 944345 - Trying to add columns without calling BeginUpdate is resulting in failure to sort column to lack of refresh.
                // The hidden helper columns carry the category name, the sort priority and the
                // combined value used as the group key. Each is added only if it is missing.
                if (!this.PropertiesRadGrid.MasterTemplate.Columns.Contains(CATEGORYNAME_COLUMNNAME))
                    {
                    this.PropertiesRadGrid.MasterTemplate.Columns.Add(new GridViewTextBoxColumn(CATEGORYNAME_COLUMNNAME));
                    this.PropertiesRadGrid.MasterTemplate.Columns[CATEGORYNAME_COLUMNNAME].IsVisible = false;
                    }

                if (!this.PropertiesRadGrid.MasterTemplate.Columns.Contains(SORT_PRIORITY_COLUMNNAME))
                    {
                    this.PropertiesRadGrid.MasterTemplate.Columns.Add(new GridViewDecimalColumn(SORT_PRIORITY_COLUMNNAME));
                    this.PropertiesRadGrid.MasterTemplate.Columns[SORT_PRIORITY_COLUMNNAME].IsVisible = false;
                    }
                if (!this.PropertiesRadGrid.MasterTemplate.Columns.Contains(PRIORITYANDCATEGORY_COLUMNNAME))
                    {
                    this.PropertiesRadGrid.MasterTemplate.Columns.Add(new GridViewDecimalColumn(PRIORITYANDCATEGORY_COLUMNNAME));
                    this.PropertiesRadGrid.MasterTemplate.Columns[PRIORITYANDCATEGORY_COLUMNNAME].IsVisible = false;
                    }
                PropertiesRadGrid.TableElement.EndUpdate(); // PCR 944345 - Trying to add columns without calling BeginUpdate is resulting in failure to sort column to lack of refresh.

                // Groups on the combined priority-and-category value, descending. The Contains
                // check prevents a second descriptor when the data is bound again.
                if (!PropertiesRadGrid.GroupDescriptors.Contains(PRIORITYANDCATEGORY_COLUMNNAME))
                    {
                    GroupDescriptor descriptor = new GroupDescriptor();
                    descriptor.GroupNames.Add(PRIORITYANDCATEGORY_COLUMNNAME, ListSortDirection.Descending);
                    PropertiesRadGrid.GroupDescriptors.Add(descriptor);                    
                    }

                // Rows inside each group are then ordered by SortPriority, highest first.
                SetPropertyPrioritySortOrder();

                // Removing before adding keeps exactly one GroupSummaryEvaluate handler however
                // often grouping is enabled.
                PropertiesRadGrid.GroupSummaryEvaluate -= new GroupSummaryEvaluateEventHandler(PropertiesRadGrid_GroupSummaryEvaluate);
                PropertiesRadGrid.GroupSummaryEvaluate += new GroupSummaryEvaluateEventHandler(PropertiesRadGrid_GroupSummaryEvaluate);
                }
            else
                {
                // Reverses the enable path: the narrower Selected width, grouping off, the helper
                // columns and group descriptor removed, and group header relabelling stopped.
                m_gridGroupedByCategory = false;
                PropertiesRadGrid.Columns[PROPERTY_SELECTED_COLUMNNAME].Width = PROPERTY_SELECTED_MAX_COLUMN_WIDTH;//PTS175813
                PropertiesRadGrid.EnableGrouping = false; //PTS174923
                PropertiesRadGrid.TableElement.BeginUpdate();
                if (this.PropertiesRadGrid.MasterTemplate.Columns.Contains(CATEGORYNAME_COLUMNNAME))
                    this.PropertiesRadGrid.MasterTemplate.Columns.Remove(CATEGORYNAME_COLUMNNAME);
                if (this.PropertiesRadGrid.MasterTemplate.Columns.Contains(SORT_PRIORITY_COLUMNNAME))
                    this.PropertiesRadGrid.MasterTemplate.Columns.Remove(SORT_PRIORITY_COLUMNNAME);
                if (this.PropertiesRadGrid.MasterTemplate.Columns.Contains(PRIORITYANDCATEGORY_COLUMNNAME))
                    this.PropertiesRadGrid.MasterTemplate.Columns.Remove(PRIORITYANDCATEGORY_COLUMNNAME);                
                PropertiesRadGrid.TableElement.EndUpdate();
                if (PropertiesRadGrid.GroupDescriptors.Contains(PRIORITYANDCATEGORY_COLUMNNAME))
                    PropertiesRadGrid.GroupDescriptors.Remove(PRIORITYANDCATEGORY_COLUMNNAME);

                PropertiesRadGrid.GroupSummaryEvaluate -= new GroupSummaryEvaluateEventHandler(PropertiesRadGrid_GroupSummaryEvaluate);
                }
            }
        /// <summary>
        /// PTS 175206 - This is called to set the SortDescriptors to sorting in descending order for SortPriority column.
        /// </summary>
        private void SetPropertyPrioritySortOrder()
            {
            // Replaces every sort descriptor, so any column sort the user chose is discarded in
            // favour of SortPriority descending.
            SortDescriptor descriptor = new SortDescriptor();
            descriptor.PropertyName = SORT_PRIORITY_COLUMNNAME;
            descriptor.Direction = ListSortDirection.Descending;

            PropertiesRadGrid.MasterTemplate.SortDescriptors.Clear();
            PropertiesRadGrid.MasterTemplate.SortDescriptors.Add(descriptor);
            }       

        /// <summary>
        /// Reads and applies the search row's text. The getter returns empty text, and the setter
        /// does nothing, when the grid has no search row.
        /// </summary>
        public string SearchCriteria
            {
            get
                {
                string searchCriteria = "";
                GridViewSearchRowInfo searchRowInfo = PropertiesRadGrid.MasterView.TableSearchRow;
                if (searchRowInfo != null)
                    {
                    searchCriteria = searchRowInfo.SearchCriteria;
                    }
                return searchCriteria;
                }
            set
                {
                GridViewSearchRowInfo searchRowInfo = PropertiesRadGrid.MasterView.TableSearchRow;
                if (searchRowInfo == null)
                    return;
                searchRowInfo.Search(value);
                }
            }

        /// <summary>
        /// Gets or sets the data source.
        /// </summary>
        public object DataSource
            {
            get
                {
                    return PropertiesRadGrid.DataSource;
                    
                }
            // Rebinding clears the grid's filters, so they are copied out and reapplied after
            // binding. The filter handlers are detached meanwhile, so clearing and restoring the
            // filters neither wipes the search text nor recounts a half-bound grid. Grouping is
            // set up only for a non-null source, and the ticked count is rebuilt at the end.
            set
                {
                // A separate collection is needed because the Clear below empties the grid's own
                // collection.
                FilterDescriptorCollection filterDescriptors = new FilterDescriptorCollection();
                filterDescriptors.AddRange(PropertiesRadGrid.FilterDescriptors);
                PropertiesRadGrid.FilterChanged -= new GridViewCollectionChangedEventHandler(PropertiesRadGrid_FilterChanged);
                PropertiesRadGrid.FilterChanging -= new GridViewCollectionChangingEventHandler(PropertiesRadGrid_FilterChanging);
                PropertiesRadGrid.FilterDescriptors.Clear();
                if (value != null)
                    {
                    bool groupGridByCategory = GroupGridByCategory();//PTS175813
                    SetupGridGroupByCategory(groupGridByCategory);
                    }

                PropertiesRadGrid.DataSource = value;

                PropertiesRadGrid.FilterDescriptors.AddRange(filterDescriptors);
                PropertiesRadGrid.FilterChanged += new GridViewCollectionChangedEventHandler(PropertiesRadGrid_FilterChanged);
                PropertiesRadGrid.FilterChanging += new GridViewCollectionChangingEventHandler(PropertiesRadGrid_FilterChanging);
                ResetSelectedRowCount(true);//Needed after rebinding the data source.
                }
            }

        public PropertiesTabPagePlugin2 TabPagePlugin
            {
            get { return m_plugin; }
            }

        /// <summary>
        /// Gets or sets the custom highlight color for the selected row.
        /// </summary>
        public Color? RowHighlightColor
            {
            get
                {
                return m_rowHighlightColor;
                }
            // Only stores the color; it takes effect on the next formatting pass of the grid.
            set
                {
                m_rowHighlightColor = value;
                }
            }

        /// <summary>
        /// A null or empty key set does nothing. When relationships are not shown as properties,
        /// the objects grid selects the row of the first key in the set's enumeration order.
        /// Otherwise the objects grid is refilled with all the keys as related items.
        /// </summary>
        private void UpdateObjectGridSelectedObjects(ICollection<IECKey> keys)
            {
            if (keys == null || keys.Count < 1)
                return;

             if (!m_plugin.DisplayRelationshipsAsProperties)
                {              
                m_plugin.differencingControl.SelectGridRow(keys.FirstOrDefault());
                return;
                }

            m_plugin.differencingControl.PopulateObjectsGridView(keys, ObjectGridListSource.RelatedItemDisplay);
            }

        /// <summary>
        /// Returns false for read-only items or when the plugin refuses. Property rows ask the
        /// plugin with the property name, the new state and the current state. Relationship rows
        /// send their keys and the new state. Rows with neither are updated without asking the
        /// plugin. The item is changed only after approval, so a refusal leaves it untouched.
        /// </summary>
        private bool SetRowAcceptState(AcceptState newAcceptState, PropertyGridDataItem propertyGridDataItem)
            {
            if (propertyGridDataItem.IsReadOnly)
                return false;

            bool shouldBeApplied = true;

            if (propertyGridDataItem.ECProperty != null)
                {
                shouldBeApplied = m_plugin.PropertyAcceptedStateChange(propertyGridDataItem.ECProperty.Name, newAcceptState, propertyGridDataItem.AcceptedState);
                }
            else if (propertyGridDataItem.RelationshipKeys != null)
                {
                //The relationship endpoint instance will either be the active (for accepted) or the old one (for rejected) 
                //we are most likely to actually be able to change, but if not, it will be grayed out.
                shouldBeApplied = m_plugin.RelationshipInstanceAcceptStateChange(propertyGridDataItem.RelationshipKeys, newAcceptState);
                }

            if (!shouldBeApplied)
                {
                return false;
                }

            propertyGridDataItem.AcceptedState = newAcceptState;
            return true;
            }

        /// <summary>
        /// Applies one state to every ticked, editable item among those the filters let through. A
        /// refusal from the plugin is skipped silently and the loop continues with the next item.
        /// </summary>
        private void SetAllRowsAcceptState(AcceptState acceptState)
            {
            IEnumerable<PropertyGridDataItem> rowsItems = this.GetUnfilteredGridDataItems();

            foreach (PropertyGridDataItem rowData in rowsItems)
                {
                if (!rowData.IsReadOnly && rowData.Selected)
                    {
                    SetRowAcceptState(acceptState, rowData);
                    }
                }
            }

        /// <summary>
        /// The accept, reject and undecide buttons act only on ticked rows; rows get ticked through
        /// the Selected column or Select All.
        /// </summary>
        private void toolStripButtonAcceptPropert_Click(object sender, EventArgs e)
            {
            SetAllRowsAcceptState(AcceptState.Accepted);
            }

        private void toolStripButtonRejectProperty_Click(object sender, EventArgs e)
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

        /// <summary>
        /// Ticks or unticks every editable item the filters let through and recounts from zero.
        /// Read-only items keep their tick and are not counted.
        /// </summary>
        private void SelectAllRows(bool select)
            {
            IEnumerable<PropertyGridDataItem> rowData = this.GetUnfilteredGridDataItems();

            m_selectedPropertiesCount = 0; // Reset the count, because GetUnfilteredGridDataItems would return only visible objects. If there is any object in the grid which is not visible, we need to take them into account.
               foreach (PropertyGridDataItem rowItem in rowData)
                {
                if (!rowItem.IsReadOnly)
                    {
                    rowItem.Selected = select;
                    if (select)
                        m_selectedPropertiesCount++;
                    }             
                }
            SetSelectedPropertiesCountDisplay();            
            }

        /// <summary>
        /// Without filters, the bound PropertyGridDataItemList is returned directly, or an empty
        /// list when the source is null or another type. With filters, the rows still shown are
        /// collected from MasterTemplate.ChildRows by the utility helper, into a list sized to the
        /// top-level row count.
        /// </summary>
        private IEnumerable<PropertyGridDataItem> GetUnfilteredGridDataItems()
            {
            if (PropertiesRadGrid.FilterDescriptors.Count == 0)
                {
                IEnumerable<PropertyGridDataItem> items = PropertiesRadGrid.DataSource as PropertyGridDataItemList;
                if (items == null)
                    items = new List<PropertyGridDataItem>();

                return items;
                }
                                
            IList<PropertyGridDataItem> objInstancesInGrid = new List<PropertyGridDataItem>(PropertiesRadGrid.MasterTemplate.ChildRows.Count);
            UtilitiesTelerik.IterateUnfilteredGridDataItems(PropertiesRadGrid.MasterTemplate.ChildRows, objInstancesInGrid);
            return objInstancesInGrid;
            }
        
        /// <summary>
        /// Method which is called to update the selection count if user has applied any filter on the grid
        /// This method is called when user select/unselect the rows in a grid with filter and when user applies/removes filters on the grid.
        /// </summary>
        /// <param name="item"></param>
        private void UpdateSelectedCountForFilteredRows(GridViewDataRowInfo gridDataRowInfo)
            {
            this.UpdateSelectedCountForFilteredRowsRecursive(gridDataRowInfo);            
            this.SetSelectedPropertiesCountDisplay();
            }

        /// <summary>
        /// It decrements the m_selectedInstancesCount count by one each time it encounters one row which is selected and hidden by filter so that it is safe to traverse only the visible rows through an iterator.
        /// Also, it recursively goes to the parent row and updates the counts recursively for that parent and the parent of that and so on.
        /// Example : This is one scenario. Suppose we have 5 children and one parent in the DO grid. Of all these 6 items, say 5 items are selected and 2 of them are filtered out from the grid since of the filter applied. If parent
        /// and all 5 children are selected, we are still not counting any child items in the selection count because none of the children are visible in the grid. but we make sure that we count at least one parent since atleast one of the children are
        /// made invisible because of the filtering. It also recursively inspects its parent to see if the parent was already accounted for. 
        /// </summary>
        /// <param name="gridDataRowInfo"></param>
        private void UpdateSelectedCountForFilteredRowsRecursive(GridViewDataRowInfo gridDataRowInfo)
            {
            if (gridDataRowInfo == null)
                return;
            PropertyGridDataItem rowData = gridDataRowInfo.DataBoundItem as PropertyGridDataItem;
            if (rowData == null)
                return;

            // The walk up stops at the first row the filter does not hide. Example: count 4, with
            // a ticked child and its ticked parent both filtered out; the child brings it to 3 and
            // the parent to 2. If the parent were visible, the walk would stop at 3.
            if (!UtilitiesTelerik.IsRowFiltered(PropertiesRadGrid, gridDataRowInfo))
                return;
            
            if (rowData.Selected) // This item is selected and is one of the filtered items in the grid, take this number out from the selection count
                m_selectedPropertiesCount--;

            if (gridDataRowInfo.Parent != null)
                {
                GridViewDataRowInfo dataRow = gridDataRowInfo.Parent as GridViewDataRowInfo;
                UpdateSelectedCountForFilteredRowsRecursive(dataRow);
                }
            }

        /// <summary>
        /// Iterate through the property grid items and count the number of selected objects.
        /// </summary>
        private void ResetSelectedRowCount(bool updateDisplay)
            {
            // Counts Selected items among the rows the filters let through, so ticked rows hidden
            // by a filter are left out of the total.
            m_selectedPropertiesCount = 0;
            IEnumerable<PropertyGridDataItem> rowsData = this.GetUnfilteredGridDataItems();

            foreach (PropertyGridDataItem rowData in rowsData)
                {
                if (rowData.Selected)
                    m_selectedPropertiesCount++;
                }
            if (updateDisplay)
                this.SetSelectedPropertiesCountDisplay();
            }

        /// <summary>
        /// Every status toggle only asks the plugin to rebuild the grid. CheckOnClick has already
        /// flipped the button's Checked state by the time Click is raised.
        /// </summary>
        private void ShowNewtoolStripButton_Click(object sender, EventArgs e)
            {
            m_plugin.RefreshPropertiesGridView();
            }

        private void ShowDeletedToolStripButton_Click(object sender, EventArgs e)
            {
            m_plugin.RefreshPropertiesGridView();
            }

        private void ShowModifiedToolStripButton_Click(object sender, EventArgs e)
            {
            m_plugin.RefreshPropertiesGridView();
            }

        private void ShowEqualToolStripButton_Click(object sender, EventArgs e)
            {
            m_plugin.RefreshPropertiesGridView();
            }

        private void ShowAcceptedToolStripButton_Click(object sender, EventArgs e)
            {
            m_plugin.RefreshPropertiesGridView();
            }

        private void ShowRejectedToolStripButton_Click(object sender, EventArgs e)
            {
            m_plugin.RefreshPropertiesGridView();
            }

        private void ShowAlwaysRejectedToolStripButton_Click(object sender, EventArgs e)
            {
            m_plugin.RefreshPropertiesGridView();
            }

        private void ShowUndecidedToolStripButton_Click(object sender, EventArgs e)
            {
            m_plugin.RefreshPropertiesGridView();
            }

   
        /// <summary>
        /// The label shows the count, a space and the localized word from DiffResources.SELECTED.
        /// </summary>
        private void SetSelectedPropertiesCountDisplay()
            {
            string selected = DiffResources.SELECTED;
            toolStripLabelPropertiesCount.Text = (m_selectedPropertiesCount).ToString() + " " + selected;
            }

        /// <summary>
        /// The search button does not check on click, so its state is flipped here before being
        /// copied to the grid.
        /// </summary>
        private void SearchtoolStripButton_Click(object sender, EventArgs e)
            {
            SearchtoolStripButton.Checked = !SearchtoolStripButton.Checked;
            ToggleSearchRow();
            }

        /// <summary>
        /// Also toggled by hand. GroupGridByCategory reads this flag the next time DataSource is
        /// assigned, and the plugin refresh follows.
        /// </summary>
        private void GroupToolStripButton_Click(object sender, EventArgs e)
            {
            GroupToolStripButton.Checked = !GroupToolStripButton.Checked;

            m_plugin.RefreshPropertiesGridView();
            }

        private void ToggleSearchRow()
            {
            // Adds or removes the grid's search row, which SearchCriteria and the filter handlers
            // depend on.
            PropertiesRadGrid.AllowSearchRow = SearchtoolStripButton.Checked;
            }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
            {
            // Releases the designer's component container when disposing, then lets the base class
            // dispose the child controls.
            if (disposing && (components != null))
                {
                components.Dispose();
                }
            base.Dispose(disposing);
            }

        /// <summary>
        /// Designer-built layout: the select/accept toolstrip, the filter toolstrip with
        /// right-aligned status, search and group buttons, and the grid, with captions and sizes
        /// from the resource file. New, Deleted and Modified start checked and Equal unchecked. All
        /// four status buttons check on click, while the search and group buttons do not.
        /// </summary>
        private void InitializeComponent()
            {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PropertiesTabPageControl2));
            this.AcceptedStateToolStrip = new ToolStrip();
            this.toolStripButtonSelectAllProperties = new ToolStripButton();
            this.toolStripButtonClearAll = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripButtonAcceptPropert = new ToolStripButton();
            this.toolStripButtonRejectProperty = new ToolStripButton();
            this.ToolStripButtonUndecideProperty = new ToolStripButton();
            this.toolStripLabelPropertiesCount = new ToolStripLabel();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.FiltersToolStrip = new ToolStrip();
            this.ShowEqualToolStripButton = new ToolStripButton();
            this.ShowModifiedToolStripButton = new ToolStripButton();
            this.ShowDeletedToolStripButton = new ToolStripButton();
            this.ShowNewtoolStripButton = new ToolStripButton();
            this.toolStripSeparatorDiffStatus = new ToolStripSeparator();
            this.SearchtoolStripButton = new ToolStripButton();
            this.GroupToolStripButton = new ToolStripButton();
            this.PropertiesRadGrid = new RadGridView();
            this.AcceptedStateToolStrip.SuspendLayout();
            this.FiltersToolStrip.SuspendLayout();
            ((ISupportInitialize)(this.PropertiesRadGrid)).BeginInit();
            ((ISupportInitialize)(this.PropertiesRadGrid.MasterTemplate)).BeginInit();
            this.SuspendLayout();
            // 
            // AcceptedStateToolStrip
            // 
            resources.ApplyResources(this.AcceptedStateToolStrip, "AcceptedStateToolStrip");
            this.AcceptedStateToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.AcceptedStateToolStrip.Items.AddRange(new ToolStripItem[] {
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
            this.toolStripButtonSelectAllProperties.DisplayStyle = ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButtonSelectAllProperties, "toolStripButtonSelectAllProperties");
            this.toolStripButtonSelectAllProperties.Name = "toolStripButtonSelectAllProperties";
            this.toolStripButtonSelectAllProperties.Click += new EventHandler(this.toolStripButtonSelectAllProperties_Click);
            // 
            // toolStripButtonClearAll
            // 
            this.toolStripButtonClearAll.DisplayStyle = ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButtonClearAll, "toolStripButtonClearAll");
            this.toolStripButtonClearAll.Name = "toolStripButtonClearAll";
            this.toolStripButtonClearAll.Click += new EventHandler(this.toolStripButtonClearAll_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonAcceptPropert
            // 
            this.toolStripButtonAcceptPropert.DisplayStyle = ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButtonAcceptPropert, "toolStripButtonAcceptPropert");
            this.toolStripButtonAcceptPropert.Name = "toolStripButtonAcceptPropert";
            this.toolStripButtonAcceptPropert.Click += new EventHandler(this.toolStripButtonAcceptPropert_Click);
            // 
            // toolStripButtonRejectProperty
            // 
            this.toolStripButtonRejectProperty.DisplayStyle = ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButtonRejectProperty, "toolStripButtonRejectProperty");
            this.toolStripButtonRejectProperty.Name = "toolStripButtonRejectProperty";
            this.toolStripButtonRejectProperty.Click += new EventHandler(this.toolStripButtonRejectProperty_Click);
            // 
            // ToolStripButtonUndecideProperty
            // 
            this.ToolStripButtonUndecideProperty.DisplayStyle = ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.ToolStripButtonUndecideProperty, "ToolStripButtonUndecideProperty");
            this.ToolStripButtonUndecideProperty.Name = "ToolStripButtonUndecideProperty";
            this.ToolStripButtonUndecideProperty.Click += new EventHandler(this.toolStripButtonUndecideProperty_Click);
            // 
            // toolStripLabelPropertiesCount
            // 
            this.toolStripLabelPropertiesCount.Alignment = ToolStripItemAlignment.Right;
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
            this.FiltersToolStrip.GripMargin = new Padding(0);
            this.FiltersToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.FiltersToolStrip.Items.AddRange(new ToolStripItem[] {
                this.ShowEqualToolStripButton,
                this.ShowModifiedToolStripButton,
                this.ShowDeletedToolStripButton,
                this.ShowNewtoolStripButton,
                this.toolStripSeparatorDiffStatus,
                this.SearchtoolStripButton,
                this.GroupToolStripButton});
            resources.ApplyResources(this.FiltersToolStrip, "FiltersToolStrip");
            this.FiltersToolStrip.Name = "FiltersToolStrip";
            // 
            // ShowEqualToolStripButton
            // 
            this.ShowEqualToolStripButton.Alignment = ToolStripItemAlignment.Right;
            resources.ApplyResources(this.ShowEqualToolStripButton, "ShowEqualToolStripButton");
            this.ShowEqualToolStripButton.CheckOnClick = true;
            this.ShowEqualToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.ShowEqualToolStripButton.Margin = new Padding(0, 2, 0, 2);
            this.ShowEqualToolStripButton.Name = "ShowEqualToolStripButton";
            this.ShowEqualToolStripButton.Padding = new Padding(2);
            this.ShowEqualToolStripButton.Click += new EventHandler(this.ShowEqualToolStripButton_Click);
            // 
            // ShowModifiedToolStripButton
            // 
            this.ShowModifiedToolStripButton.Alignment = ToolStripItemAlignment.Right;
            resources.ApplyResources(this.ShowModifiedToolStripButton, "ShowModifiedToolStripButton");
            this.ShowModifiedToolStripButton.Checked = true;
            this.ShowModifiedToolStripButton.CheckOnClick = true;
            this.ShowModifiedToolStripButton.CheckState = CheckState.Checked;
            this.ShowModifiedToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.ShowModifiedToolStripButton.Margin = new Padding(0, 2, 0, 2);
            this.ShowModifiedToolStripButton.Name = "ShowModifiedToolStripButton";
            this.ShowModifiedToolStripButton.Padding = new Padding(2);
            this.ShowModifiedToolStripButton.Click += new EventHandler(this.ShowModifiedToolStripButton_Click);
            // 
            // ShowDeletedToolStripButton
            // 
            this.ShowDeletedToolStripButton.Alignment = ToolStripItemAlignment.Right;
            resources.ApplyResources(this.ShowDeletedToolStripButton, "ShowDeletedToolStripButton");
            this.ShowDeletedToolStripButton.Checked = true;
            this.ShowDeletedToolStripButton.CheckOnClick = true;
            this.ShowDeletedToolStripButton.CheckState = CheckState.Checked;
            this.ShowDeletedToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.ShowDeletedToolStripButton.Margin = new Padding(0, 2, 0, 2);
            this.ShowDeletedToolStripButton.Name = "ShowDeletedToolStripButton";
            this.ShowDeletedToolStripButton.Padding = new Padding(2);
            this.ShowDeletedToolStripButton.Click += new EventHandler(this.ShowDeletedToolStripButton_Click);
            // 
            // ShowNewtoolStripButton
            // 
            this.ShowNewtoolStripButton.Alignment = ToolStripItemAlignment.Right;
            resources.ApplyResources(this.ShowNewtoolStripButton, "ShowNewtoolStripButton");
            this.ShowNewtoolStripButton.Checked = true;
            this.ShowNewtoolStripButton.CheckOnClick = true;
            this.ShowNewtoolStripButton.CheckState = CheckState.Checked;
            this.ShowNewtoolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.ShowNewtoolStripButton.Margin = new Padding(0, 2, 0, 2);
            this.ShowNewtoolStripButton.Name = "ShowNewtoolStripButton";
            this.ShowNewtoolStripButton.Padding = new Padding(2);
            this.ShowNewtoolStripButton.Click += new EventHandler(this.ShowNewtoolStripButton_Click);
            // 
            // toolStripSeparatorDiffStatus
            // 
            this.toolStripSeparatorDiffStatus.Alignment = ToolStripItemAlignment.Right;
            this.toolStripSeparatorDiffStatus.Name = "toolStripSeparatorDiffStatus";
            resources.ApplyResources(this.toolStripSeparatorDiffStatus, "toolStripSeparatorDiffStatus");
            // 
            // SearchtoolStripButton
            // 
            this.SearchtoolStripButton.Alignment = ToolStripItemAlignment.Right;
            this.SearchtoolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.SearchtoolStripButton, "SearchtoolStripButton");
            this.SearchtoolStripButton.Name = "SearchtoolStripButton";
            this.SearchtoolStripButton.Click += new EventHandler(this.SearchtoolStripButton_Click);
            // 
            // GroupToolStripButton
            // 
            this.GroupToolStripButton.Alignment = ToolStripItemAlignment.Right;
            this.GroupToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.GroupToolStripButton, "GroupToolStripButton");
            this.GroupToolStripButton.Name = "GroupToolStripButton";
            this.GroupToolStripButton.Click += new EventHandler(this.GroupToolStripButton_Click);
            // 
            // PropertiesRadGrid
            // 
            resources.ApplyResources(this.PropertiesRadGrid, "PropertiesRadGrid");
            this.PropertiesRadGrid.Name = "PropertiesRadGrid";
            this.PropertiesRadGrid.RootElement.AccessibleDescription = resources.GetString("PropertiesRadGrid.RootElement.AccessibleDescription");
            this.PropertiesRadGrid.RootElement.AccessibleName = resources.GetString("PropertiesRadGrid.RootElement.AccessibleName");
            this.PropertiesRadGrid.RootElement.Alignment = ((ContentAlignment)(resources.GetObject("PropertiesRadGrid.RootElement.Alignment")));
            this.PropertiesRadGrid.RootElement.AngleTransform = ((float)(resources.GetObject("PropertiesRadGrid.RootElement.AngleTransform")));
            this.PropertiesRadGrid.RootElement.FlipText = ((bool)(resources.GetObject("PropertiesRadGrid.RootElement.FlipText")));
            this.PropertiesRadGrid.RootElement.Margin = ((Padding)(resources.GetObject("PropertiesRadGrid.RootElement.Margin")));
            this.PropertiesRadGrid.RootElement.Text = resources.GetString("PropertiesRadGrid.RootElement.Text");
            this.PropertiesRadGrid.RootElement.TextOrientation = ((Orientation)(resources.GetObject("PropertiesRadGrid.RootElement.TextOrientation")));
            // 
            // PropertiesTabPageControl2
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.PropertiesRadGrid);
            this.Controls.Add(this.AcceptedStateToolStrip);
            this.Controls.Add(this.FiltersToolStrip);
            this.Name = "PropertiesTabPageControl2";
            this.AcceptedStateToolStrip.ResumeLayout(false);
            this.AcceptedStateToolStrip.PerformLayout();
            this.FiltersToolStrip.ResumeLayout(false);
            this.FiltersToolStrip.PerformLayout();
            ((ISupportInitialize)(this.PropertiesRadGrid.MasterTemplate)).EndInit();
            ((ISupportInitialize)(this.PropertiesRadGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
            }

        #endregion
        }
    }
