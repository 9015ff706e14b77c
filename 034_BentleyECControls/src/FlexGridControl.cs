/*
 * A Windows Forms user control that shows the rows of a table editor model in a virtual-mode
 * DataGridView, so the grid stores no cell values and asks for each one through CellValueNeeded,
 * which reads it from the model's column definitions and formats it by field kind. Assigning
 * TableModel removes the old model's handlers, lays out columns and the row count once per model,
 * then subscribes to the model's items, position and sort/filter events and caches the top-level
 * form so it can unhook at close. Model events are turned into grid updates (row count, row
 * repaint, current cell) and then raised again as this control's own events. The nested GridFilter
 * places a text box over each column header; when the user commits a text, the control writes it
 * into the model's filter context and reapplies sorting and filtering. Hover tooltips are fetched
 * on a worker thread and marshalled back to the UI thread, and header right-clicks raise events
 * that let subscribers fill the context menus.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms; 
using System.Globalization;
using Bentley.Exceptions;
using Bentley.UI.Controls.WinForms;
using Bentley.EC.Presentation;
namespace Bentley.EC.Controls
{
    public class FlexGridControl : UserControl
    {
        public const string SampleCharWidthString = "Sample String For Determining Average Length";

        /// <summary>
        /// Raised by ParentForm_VisibleChanged whenever the cached top-level form changes
        /// visibility, with this control as sender instead of the form.
        /// </summary>
        [Category("Bentley")]
        internal event EventHandler ParentFormVisibleChanged;
        /// <summary>
        /// Raised on the UI thread after reading a cell value has failed, once the grid has been
        /// cut down to one empty row and given an error message.
        /// </summary>
        [Category("Bentley")]
        public event EventHandler DataError;
        /// <summary>
        /// Raised after the grid's row count has been resynced and any modified rows repainted, so
        /// subscribers already see the updated grid.
        /// </summary>
        [Category("Bentley")]
        public event ItemsChangedEventHandler ItemsChanged;
        /// <summary>
        /// Relayed from the model's PositionChanged with the model's own sender, after the grid's
        /// current cell has been moved to match.
        /// </summary>
        [Category("Bentley")]
        public event PositionChangeHandler PositionChanged;
        /// <summary>
        /// Raised once for each cell value request that passes the guards while IsCopying is set; a
        /// subscriber sets Cancelled on the arguments to stop further value requests.
        /// </summary>
        [Category("Bentley")]
        public event ProgressUpdateChangedEventHandler ProgressUpdateChanged;
        /// <summary>
        /// Raised on a right-click in the row header column; the subscriber can put a menu into the
        /// arguments' ContextMenu, which then becomes the grid's context menu.
        /// </summary>
        [Category("Bentley")]
        public event FlexGridRowMenuRequestedHandler FlexGridRowMenuRequested;
        /// <summary>
        /// Raised from the tooltip worker thread, not the UI thread, after a tooltip has been
        /// fetched for a hovered cell.
        /// </summary>
        [Category("Bentley")]
        public event FlexGridToolTipRequestedHandler FlexGridToolTipRequested;
        /// <summary>
        /// Raised on a right-click on a column header; the subscriber fills the menu passed in the
        /// arguments, and that menu is shown.
        /// </summary>
        [Category("Bentley")]
        public event FlexGridColumnMenuRequestedHandler FlexGridColumnMenuRequested;
        /// <summary>
        /// Relayed from an ISelectableTableEditorModel before it sorts and filters.
        /// </summary>
        [Category("Bentley")]
        public event EventHandler BeforeSortAndFilter;
        [Category("Bentley")]
        public event EventHandler AfterSortAndFilter;
        /// <summary>
        /// Raised only through OnBeforePaste, paired with AfterPaste from OnAfterPaste.
        /// </summary>
        [Category("Bentley")]
        public event EventHandler BeforePaste;
        [Category("Bentley")]
        public event EventHandler AfterPaste;

        /// <summary>
        /// Created on the first ShowInformationBar call and then reused; hiding only removes it
        /// from Controls.
        /// </summary>
        private InformationBar m_infobar;
        /// <summary>
        /// Default for the filter boxes' syntax guidance menu; copied into the GridFilter in the
        /// constructor and on every change.
        /// </summary>
        private bool m_showSyntaxGuidanceMenuForFilters = true;

        /// <summary>
        /// The first call builds, docks and wires the bar; later calls only swap its text and menu,
        /// so the CloseClick handler stays subscribed exactly once.
        /// </summary>
        public void ShowInformationBar(string info, ContextMenuStrip infoBarClickMenu)
        {
            if (null == m_infobar)
            {
                m_infobar = new InformationBar(info, infoBarClickMenu);
                m_infobar.Name = "m_infobar";
                m_infobar.Size = new Size(100, 20);
                m_infobar.Dock = DockStyle.Top;
                m_infobar.Font = this.Font;
                m_infobar.Location = new Point(this.Left, this.Top);
                m_infobar.CloseClick += m_infobar_CloseClicked;
            }
            else
            {
                m_infobar.Text = info;
                m_infobar.ClickMenu = infoBarClickMenu;
            }
            // HideInformationBar and the close click remove the bar from Controls, so it is added
            // back here before being shown again.
            if (!this.Controls.Contains(m_infobar))
            {
                this.Controls.Add(m_infobar);
            }
            m_infobar.Show();
        }

        /// <summary>
        /// Does nothing if the bar was never shown; the instance is kept so the next
        /// ShowInformationBar reuses it.
        /// </summary>
        public void HideInformationBar()
        {
            if (null == m_infobar)
                return;
            m_infobar.Visible = false;
            if (this.Controls.Contains(m_infobar))
            {
                this.Controls.Remove(m_infobar);
            }
        }

        /// <summary>
        /// Set only by MakeCommitOnLeave and never cleared, so once set every later grid Leave
        /// commits the model.
        /// </summary>
        private bool m_boolCommitOnLeave;
        private bool m_boolIsResizing;
        private DataGridViewEx m_gridControl;  //Control for Virtual mode Data GridView
        private ITableEditorModel m_tablemodel;
        /// <summary>
        /// Column index of the last header right-click, recorded before the column menu is
        /// requested.
        /// </summary>
        private int m_columnindex;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// A bare control used as the tooltip surface: SetText positions and shows it and
        /// lbTt_Paint draws the text or image on it.
        /// </summary>
        private Control lbTt = new Control();
        /// <summary>
        /// Guards InitializeGridLayout so columns and row count are built once per model; the
        /// TableModel setter clears it when a model is replaced.
        /// </summary>
        private bool m_boolIsLayedOut = false;
        private DateTime m_mousedowntime = DateTime.Now;
        private bool m_skipShowingDropDown;
        /// <summary>
        /// Copy state read by HandleGrid_QueryCellInfo: while copying, each value request raises
        /// progress, and after a cancel all value requests are ignored.
        /// </summary>
        private bool m_boolIsCopying;
        private bool m_boolIsCopyingCancelled;
        private int m_copyProgressCount;
        private int m_copyProgressTotal;
        /// <summary>
        /// The form the Closing and VisibleChanged handlers are attached to; kept so they can be
        /// removed from the same form when the parent changes or the control unhooks.
        /// </summary>
        private Form m_parentForm;
        /// <summary>
        /// True once GridFilter has built boxes for the current columns; ClearFilters resets it so
        /// the next FilterVisible = true builds them again.
        /// </summary>
        private bool m_filterAttached;
        private EventHandler<SyntaxGuidanceMenuEventArgs> m_syntaxGuidanceMenuRequestHandler;
        /// <summary>
        /// A drag-size rectangle centred on the last mouse-down point, or Rectangle.Empty after
        /// mouse up; MouseMove treats leaving it with the left button held as the start of a drag.
        /// </summary>
        private Rectangle dragBoxFromMouseDown;
        private Point screenOffset;
        /// <summary>
        /// Hover tooltips are only looked up while this is true.
        /// </summary>
        public bool ShowTooltips;

        public bool CopyToClipboard()
        {
            return false;
        }
        /// <summary>
        /// The handler is removed before being added, so repeated calls still leave exactly one
        /// Leave subscription.
        /// </summary>
        public void MakeCommitOnLeave()
        {
            m_boolCommitOnLeave = true;
            Grid.Leave -= HandleGrid_Leave;
            Grid.Leave += HandleGrid_Leave;
        }
        /// <summary>
        /// Ends any cell edit first so the editor's value is committed before the whole grid is
        /// repainted and values are asked for again.
        /// </summary>
        public void FullRefresh()
        {
            EndEditingInCurrentCell();
            Grid.Refresh();
        }
         /// <summary>
         /// Ends the edit, then asks the grid to reload the current cell's value.
         /// </summary>
         public void RefreshCurrentCell()
        {
            EndEditingInCurrentCell();
            Grid.RefreshEdit();
        }
        /// <summary>
        /// Moves the Closing and VisibleChanged subscriptions from the previously cached form to
        /// the current top-level form; disposed forms are neither unhooked nor hooked, and a
        /// control with no form ends with m_parentForm null.
        /// </summary>
        internal void CacheTopLevelForm() //NOTE: Should only be called internally - such as in OnParentChanged method
        {
            if (m_parentForm != null && !m_parentForm.IsDisposed)
            {
                m_parentForm.Closing -= FlexGridControl_Closing;
                m_parentForm.VisibleChanged -= ParentForm_VisibleChanged;
            }
            m_parentForm = this.TopLevelControl as Form;
            if (m_parentForm != null && !m_parentForm.IsDisposed)
            {
                m_parentForm.Closing += FlexGridControl_Closing; 
                m_parentForm.VisibleChanged += ParentForm_VisibleChanged;
            }
        }
        /// <summary>
        /// Filter boxes are cleared first because they are tied to the columns through Tag; the
        /// value handler is detached while columns are removed so no value request reaches the
        /// model for cells that are going away.
        /// </summary>
        internal void ClearColumns()
        {
            ClearFilters();
            m_gridControl.CellValueNeeded -= HandleGrid_QueryCellInfo;
            m_gridControl.Columns.Clear();
            m_gridControl.CellValueNeeded += HandleGrid_QueryCellInfo;
        }
        /// <summary>
        /// Same detach-clear-reattach pattern as ClearColumns, for rows.
        /// </summary>
        internal void ClearRows()
        {
            m_gridControl.CellValueNeeded -= HandleGrid_QueryCellInfo;
            m_gridControl.Rows.Clear();
            m_gridControl.CellValueNeeded += HandleGrid_QueryCellInfo;
        }
        /// <summary>
        /// Enter commits the current edit and returning true marks the key handled, so no later key
        /// handling sees it; the Apps (menu) key is consumed the same way, and every other key goes
        /// to the base class.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Return)
            {
                Grid.EndEdit();
                return true;
            }
            if (keyData == Keys.Apps)
            {
                return true;
            }
            else
            {
                return base.ProcessCmdKey(ref msg, keyData);//pass to base class
            }
        }
        private void InitializeGridCultureInfo()
        {
        }
        /// <summary>
        /// Returns at once when there is no model, as in the constructor; layout runs only when
        /// IsLayedOut is false, but handlers are added on every call, so each call must follow a
        /// RemoveEventHandlers for the same model.
        /// </summary>
        private void InitializeGrid()
        {
            if (TableModel == null)
                return;
            if (!IsLayedOut)
                InitializeGridLayout();
            AddEventHandlers();
        }
        /// <summary>
        /// When the control sits in a Form, the handlers are removed by FlexGridControl_Closing
        /// instead; in every case the current model is disposed, so the control owns the model it
        /// is given.
        /// </summary>
        private void DisposeGrid()
        {
            if (TableModel == null)
                return;
            if (!(this.TopLevelControl is Form))
                RemoveEventHandlers();
            TableModel.Dispose();
        }
        /// <summary>
        /// Every subscription here has a matching removal in RemoveEventHandlers; the sort/filter
        /// events exist only on ISelectableTableEditorModel models.
        /// </summary>
        private void AddEventHandlers()
        {
            TableModel.ItemsChanged += HandleTableModel_ItemsChanged;
            TableModel.PositionChanged += HandleTableModel_PositionChanged;
            if (TableModel is ISelectableTableEditorModel)
            {
                ((ISelectableTableEditorModel)TableModel).BeforeSortAndFilter += HandleTableModel_BeforeSortAndFilter;
                ((ISelectableTableEditorModel)TableModel).AfterSortAndFilter += HandleTableModel_AfterSortAndFilter;
            }
            CacheTopLevelForm();
        }
        /// <summary>
        /// Also forgets the cached form, so a later CacheTopLevelForm starts with no form to
        /// unhook.
        /// </summary>
        private void RemoveEventHandlers()
        {
            if (TableModel == null)
                return;
            TableModel.ItemsChanged -= HandleTableModel_ItemsChanged;
            TableModel.PositionChanged -= HandleTableModel_PositionChanged;
            if (TableModel is ISelectableTableEditorModel)
            {
                ((ISelectableTableEditorModel)TableModel).BeforeSortAndFilter -= HandleTableModel_BeforeSortAndFilter;
                ((ISelectableTableEditorModel)TableModel).AfterSortAndFilter -= HandleTableModel_AfterSortAndFilter;
            }
            if (m_parentForm != null && !m_parentForm.IsDisposed)
            {
                m_parentForm.Closing -= FlexGridControl_Closing;
                m_parentForm.VisibleChanged -= ParentForm_VisibleChanged;
                m_parentForm = null;
            }
        }
        /// <summary>
        /// Passes the model's sender and arguments through unchanged.
        /// </summary>
        private void OnPositionChanged(object sender, PositionEventArgs e)
        {
            if (PositionChanged != null)
            {
                PositionChanged(sender, e);
            }
        }

        /// <summary>
        /// The grid must exist (InitializeComponent) before GridFilter is created, because the
        /// filter hooks the grid's CellPainting; InitializeGrid does nothing here since no model is
        /// set yet, and the model constructor assigns TableModel afterwards.
        /// </summary>
        public FlexGridControl()
        {
            InitializeComponent();
            InitializeGridCultureInfo();

            //Control is to display tool tip text
            lbTt.SuspendLayout();
            // Parenting to this control puts the tooltip surface in the control's coordinates; it
            // starts hidden until SetText shows it.
            lbTt.Parent = this;
            lbTt.AutoSize = true;
            lbTt.BackColor = Color.Wheat;
            lbTt.Visible = false;
            lbTt.Paint += lbTt_Paint;
            lbTt.ResumeLayout();  
            // GridFilter is created once and never replaced, so the members that use m_filter rely
            // on it being non-null.
            m_filter = new GridFilter(Grid);
            m_filter.ShowSyntaxGuidanceMenu = ShowSyntaxGuidanceMenuForFilters;
            if( SyntaxGuidanceMenuRequestHandler != null )
                m_filter.SyntaxGuidanceMenuRequestHandler = SyntaxGuidanceMenuRequestHandler;
            m_filter.FilterEnforced += m_filter_FilterEnforced;
            
            InitializeCustomGridCellTypes();
            InitializeGrid();
        }

        /// <summary>
        /// False whenever the filter is hidden; the setter builds the filter boxes lazily, on the
        /// first show after construction or after ClearFilters, and hiding keeps the boxes for the
        /// next show.
        /// </summary>
        public bool FilterVisible
        {
            get 
            { 
                if(m_filter != null && m_filter.Visible)
                    return true;
                return false;
            }
            set
            {
                if(value && !m_filterAttached)
                {
                    // AttachFilter ends with the filter hidden, so the visibility below always
                    // turns into a real change when value is true and the header height grows
                    // once.
                    AttachFilter();
                    m_filterAttached = true;
                }
                m_filter.Visible = value;
            }
        }

        /// <summary>
        /// The model is assigned through TableModel, so layout and handlers are set up as for any
        /// later assignment.
        /// </summary>
        public FlexGridControl(ITableEditorModel atablemodel) 
            : this()
        {
            TableModel = atablemodel;
        }

        /// <summary>
        /// Disposes the model through DisposeGrid, empties the filter boxes and unhooks
        /// FilterEnforced before the base class disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeGrid();
                ClearFilters();
                m_filter.FilterEnforced -= m_filter_FilterEnforced;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_gridControl = new Bentley.EC.Controls.DataGridViewEx();
            this.m_gridControl.VirtualMode = true;
            this.m_gridControl.Size = new System.Drawing.Size(384, 244);
            this.m_gridControl.AllowUserToAddRows = false;
            this.m_gridControl.AllowUserToDeleteRows = false;
            System.Windows.Forms.DataGridViewCellStyle columnHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
            columnHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            columnHeaderStyle.BackColor = System.Drawing.SystemColors.Control;
            columnHeaderStyle.Font = new System.Drawing.Font(Bentley.UI.Controls.WinForms.ControlDefaults.Font.FontFamily, 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            columnHeaderStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            columnHeaderStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            columnHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            columnHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.m_gridControl.ColumnHeadersDefaultCellStyle = columnHeaderStyle;
            ((System.ComponentModel.ISupportInitialize)(this.m_gridControl)).BeginInit();
            this.SuspendLayout();

            //Grid events
            this.Grid.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(HandleGrid_QueryCellInfo);
            this.Grid.MouseDown += HandleGrid_MouseDown;
            this.Grid.Scroll += HandleGrid_Scroll;
            
            //m_gridControl
            this.Name = "m_gridControl";
            this.Grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.Add(this.m_gridControl);
            this.Name = "FlexGridControl";
            this.Size = new System.Drawing.Size(384, 271);
            ((System.ComponentModel.ISupportInitialize)(this.m_gridControl)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Clearing the drag box ends drag detection, so mouse moves without a new mouse-down are
        /// not read as a drag.
        /// </summary>
        private void m_gridControl_MouseUp(object sender, MouseEventArgs e)
        {
            dragBoxFromMouseDown = Rectangle.Empty;
        }

        void m_gridControl_DragDrop(object sender, DragEventArgs e)
        {

        }

        void m_gridControl_DrawCell(object sender, DataGridViewCellPaintingEventArgs e)
        {

        }

        void m_gridControl_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // Use a custom cursor and set the UseDefaultCursors property to false to prevent Windows Forms from changing the cursor to the default (DoDragDrop) cursor.
            e.UseDefaultCursors = false;
            Cursor.Current = Cursors.Cross;
        }
        #endregion

        //EC Properties
        private void InitializeGridLayout()
        {
            //initialize grid's column collection
            InitializeGridColumns();
            //request row count from tableeditormodel
            HandleGrid_QueryRowCount();
            //indicate that we have finished performing layout specific initializations
            IsLayedOut = true;
        }
        /// <summary>
        /// Rows are cleared before columns so the grid has no rows whose cells refer to removed
        /// columns; each column definition is then passed to ConfigureColumn, which derived classes
        /// can override.
        /// </summary>
        private void InitializeGridColumns()
        {
            lock (this)
            {
                Grid.Rows.Clear();
                Grid.Columns.Clear();
                if (TableModel is IFlexGridTableEditorModel)
                {
                    // Only IFlexGridTableEditorModel models supply a row header width; for other
                    // models the grid keeps its current width.
                    int charwidth = ((IFlexGridTableEditorModel)TableModel).RowHeaderColumnWidthInCharacters;
                    //Set the first column as the Row Header Column
                    Grid.RowHeadersWidth = charwidth;
                }
                for (int i = 0; i < TableModel.ColumnDefinitions.Count; i++)
                {
                    // The cast throws InvalidCastException if a definition is not a
                    // ColumnDefinition, which ends the layout part way through.
                    var columndef = (ColumnDefinition)TableModel.ColumnDefinitions[i];
                    ConfigureColumn(columndef);
                }
            }
        }
        private void ConfigureChoiceFieldColumn(ColumnDefinition acolumndef)
        {
        }
        private GridFilter m_filter;
        /// <summary>
        /// Last mouse position seen with no left button held, in grid coordinates; SetText and the
        /// tooltip worker thread read it.
        /// </summary>
        private MouseEventArgs m_lastPos;

        /// <summary>
        /// Rebuilds one box per filterable column from the grid's current columns and leaves the
        /// filter hidden; FilterVisible then applies the visibility that was asked for.
        /// </summary>
        private void AttachFilter()
        {
            m_filter.AttachFilters();
            m_filter.Visible = false;
        }

        /// <summary>
        /// Quietly does nothing when the model does not support filtering or no grid column has
        /// that name.
        /// </summary>
        public void ClearFilter(string columnName)
        {
            ISelectableTableEditorModel tableEditor = TableModel as ISelectableTableEditorModel;
            if (tableEditor == null)
            {
                return;
            }
            DataGridViewColumn column = Grid.Columns[columnName];
            if (column == null)
            {
                return;
            }
            ClearFilter(tableEditor, column);
        }

        /// <summary>
        /// Only the boxes change: the guidance handler is taken off them, their texts are emptied
        /// without raising FilterEnforced, and they are marked for rebuilding; the model's filter
        /// context keeps its entries.
        /// </summary>
        public void ClearFilters()
        {
            m_filter.SyntaxGuidanceMenuRequestHandler = null;
            m_filter.Filters = null;
            m_filterAttached = false;
        }

        /// <summary>
        /// Hidden from the designer; get returns a new snapshot of all box texts, empty ones
        /// included, and set writes texts into the boxes without applying them.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public TableEditorFilterContextCollection Filters
        {
            get { return m_filter.Filters; }
            set { m_filter.Filters = value; }
        }
        /// <summary>
        /// Resends every filter in the model's context to OnFilterChanged and then reapplies once;
        /// a UserFriendlyException is shown in a message box, and any other exception propagates to
        /// the caller.
        /// </summary>
        public void RefreshFilters()
        {
            ISelectableTableEditorModel tableEditor = TableModel as ISelectableTableEditorModel;
            if (tableEditor == null)
            {
                return;
            }
            TableEditorFilterContextCollection filters = tableEditor.FilterContext;
            foreach (KeyValuePair<string, TableEditorFilterContext> keyValuePair in filters)
            {
                tableEditor.OnFilterChanged(keyValuePair.Key, keyValuePair.Value.Value.ToString());
            }
            try
            {
                tableEditor.ApplySortFilter();
            }
            catch (UserFriendlyException e)
            {
                RightToLeftAwareMessageBox.Show(e.Message, LocalizedStrings.ErrorBoxTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Keeps the model's filter context in step with one box: an empty text for a column with
        /// no entry changes nothing; an empty or null text removes the entry; any other text adds
        /// or replaces it; the model is then told and the filter reapplied.
        /// </summary>
        void m_filter_FilterEnforced(DataGridViewColumn column, string filterExpression)
        {
            ISelectableTableEditorModel tableEditor = TableModel as ISelectableTableEditorModel;
            if (tableEditor == null)
            {
                return;
            }
            TableEditorFilterContextCollection filters = tableEditor.FilterContext;
            if (!filters.ContainsKey(column.Name))
            {
                // An empty expression for an unfiltered column returns before OnFilterChanged and
                // ApplySortFilter, so clearing an empty box costs no reapply.
                if (filterExpression.Equals(string.Empty))
                {
                    return;
                }
                filters[column.Name] = new TableEditorFilterContext(filterExpression);
            }
            else if (string.IsNullOrEmpty(filterExpression))
            {
                filters.Remove(column.Name);
            }
            else
            {
                filters[column.Name].Value = filterExpression;
            }

            // The model is notified only after its context holds the new expression, so the
            // reapply below sees it.
            tableEditor.OnFilterChanged(column.Name, filterExpression);
            // On failure the column's filter is reset by ClearFilter, which empties the box and
            // calls this method again with an empty text; for example, a rejected "abc" on column
            // Name shows a message, blanks the box, removes the Name entry and reapplies without
            // it.
            try
            {
                tableEditor.ApplySortFilter();
            }
            catch (UserFriendlyException e)
            {
                RightToLeftAwareMessageBox.Show(e.Message, LocalizedStrings.ErrorBoxTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Stop);
                ClearFilter(tableEditor, column);
            }
            catch
            {
                // For exceptions other than UserFriendlyException the message names the rejected
                // expression instead of showing the exception text.
                RightToLeftAwareMessageBox.Show(string.Format(LocalizedStrings.InvalidFilterExpression, filterExpression), LocalizedStrings.ErrorBoxTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Stop);
                ClearFilter(tableEditor, column);
            }
        }

        /// <summary>
        /// The one-entry collection empties only this column's box, since the Filters setter
        /// ignores columns missing from the collection; passing an empty text to the enforcement
        /// path then removes the context entry and reapplies.
        /// </summary>
        private void ClearFilter(ISelectableTableEditorModel tableEditor, DataGridViewColumn column)
        {
            tableEditor.OnFilterChanged(column.Name, "");
            TableEditorFilterContextCollection filters = new TableEditorFilterContextCollection();
            filters[column.Name] = new TableEditorFilterContext(string.Empty);
            m_filter.Filters = filters;
            m_filter_FilterEnforced(column, "");
        }

        /// <summary>
        /// Called once per column definition during layout; derived classes override it to shape a
        /// column by field data type, and the cases here leave the grid unchanged.
        /// </summary>
        protected virtual void ConfigureColumn(ColumnDefinition acolumndef)
        {
            switch (acolumndef.FieldDataType)
            {
                case FieldDataType.Integer:
                {
                    break;
                }
                case FieldDataType.Real:
                {
                    break;
                }
                case FieldDataType.Text:
                {
                    break;
                }
                case FieldDataType.LongText:
                {
                    break;
                }
                case FieldDataType.DateTime:
                {
                    break;
                }
                case FieldDataType.Boolean:
                {
                    break;
                }
                case FieldDataType.LongBinary:
                {
                    break;
                }
                case FieldDataType.Referenced:
                {
                    break;
                }
                case FieldDataType.Collection:
                {
                    break;
                }
            }
        }
        private void SetColumnAlignment(ColumnDefinition acolumndef)
        {
            switch (acolumndef.HorizontalAlignment)
            {
                case ColumnDefinitionHorizontalAlignment.Left:
                {
                    break;
                }
                case ColumnDefinitionHorizontalAlignment.Center:
                {
                    break;
                }
                case ColumnDefinitionHorizontalAlignment.Right:
                {
                    break;
                }
            }
        }

        private int GetPixelWidthFromCharacterWidth(int awidthInCharacters)
        {
            return 1;
        }

        private int GetCharacterWidthFromPixelWidth(ColumnDefinition acolumndef)
        {
            return 1;
        }
        private void InitializeCustomGridCellTypes()
        {

        }

        #region EC_PROPERTIES

        /// <summary>
        /// Replacing a model unhooks the old one and clears IsLayedOut so the new model's columns
        /// and row count are rebuilt; the old model is not disposed here, and assigning null leaves
        /// the grid's columns and rows as they were.
        /// </summary>
        [Category("Bentley")]
        public ITableEditorModel TableModel
        {
            get { return m_tablemodel; }
            set
            {
                if (m_tablemodel != null)
                {
                    RemoveEventHandlers();
                    IsLayedOut = false;
                }
                m_tablemodel = value;
                InitializeGrid();
            }
        }

        public DataGridViewEx Grid
        {
            get 
            { 
                return m_gridControl; 
            }
        }
        /// <summary>
        /// Forwarded to GridFilter, which applies it to every existing box and to boxes built
        /// later.
        /// </summary>
        public bool ShowSyntaxGuidanceMenuForFilters
        {
            get { return m_showSyntaxGuidanceMenuForFilters; }
            set 
            { 
                m_showSyntaxGuidanceMenuForFilters = value;
                if (m_filter != null)
                    m_filter.ShowSyntaxGuidanceMenu = value;
            }
        }
        internal Form TopLevelForm
        {
            get { return m_parentForm; }
        }
        /// <summary>
        /// Forwarded to GridFilter, which moves the subscription on every existing box from the old
        /// handler to the new one.
        /// </summary>
        public EventHandler<SyntaxGuidanceMenuEventArgs> SyntaxGuidanceMenuRequestHandler
        {
            get { return m_syntaxGuidanceMenuRequestHandler; }
            set 
            { 
                m_syntaxGuidanceMenuRequestHandler = value;
                if (m_filter != null)
                    m_filter.SyntaxGuidanceMenuRequestHandler = value;
            }
        }

        /// <summary>
        /// True only when the model supports filtering and its filter context has at least one
        /// entry; row header labels are coloured by it.
        /// </summary>
        private bool IsFiltered()
        {
            return ((TableModel is ISelectableTableEditorModel) &&
                 ((ISelectableTableEditorModel)TableModel).FilterContext != null &&
                 ((ISelectableTableEditorModel)TableModel).FilterContext.Count > 0);
        }

        #endregion

        #region EC_PROPERTIES

        private bool IsLayedOut
        {
            get
            {
                return m_boolIsLayedOut;
            }
            set
            {
                m_boolIsLayedOut = value;
            }
        }
        /// <summary>
        /// Read-only; only MakeCommitOnLeave turns it on.
        /// </summary>
        private bool ShouldCommitOnLeave
        {
            get
            {
                return m_boolCommitOnLeave;
            }
        }
       
        private bool SkipShowingDropDown
        {
            get
            {
                return m_skipShowingDropDown;
            }
            set
            {
                m_skipShowingDropDown = value;
            }
        }
        private bool IsCopying
        {
            get
            {
                return m_boolIsCopying;
            }
            set
            {
                m_boolIsCopying = value;
            }
        }
        private bool IsCopyingCancelled
        {
            get
            {
                return m_boolIsCopyingCancelled;
            }
            set
            {
                m_boolIsCopyingCancelled = value;
            }
        }

        private bool IsResizing
        {
            get
            {
                return m_boolIsResizing;
            }
            set
            {
                m_boolIsResizing = value;
            }
        }

        #endregion

        #region EVENT_HANDLERS
        /// <summary>
        /// Re-raised with this control as sender, so subscribers need not know the form.
        /// </summary>
        private void ParentForm_VisibleChanged(object sender, EventArgs e)
        {
            if (ParentFormVisibleChanged != null)
                ParentFormVisibleChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Unhooks from the model and the form while the form is closing, so the model's events no
        /// longer reach this control after its form has closed.
        /// </summary>
        private void FlexGridControl_Closing(object sender, CancelEventArgs e)
        {
            if (TableModel != null)
            {
                RemoveEventHandlers();
            }
        }
        private void HandleTableModel_BeforeSortAndFilter(object sender, EventArgs e)
        {
            OnBeforeSortAndFilter();
        }
        private void HandleTableModel_AfterSortAndFilter(object sender, EventArgs e)
        {
            OnAfterSortAndFilter();
        }

        private void OnBeforeSortAndFilter()
        {
            if (BeforeSortAndFilter != null)
                BeforeSortAndFilter(this, EventArgs.Empty);
        }

        private void OnAfterSortAndFilter()
        {
            if (AfterSortAndFilter != null)
                AfterSortAndFilter(this, EventArgs.Empty);
        }

        private void OnBeforePaste()
        {
            if (BeforePaste != null)
                BeforePaste(this, EventArgs.Empty);
        }

        private void OnAfterPaste()
        {
            if( AfterPaste != null)
                AfterPaste(this, EventArgs.Empty);
        }

        private void HandleTableModel_PositionChanged(object sender, PositionEventArgs e)
        {
            // Only a real position (greater than -1) moves the grid's current cell, and only while
            // the grid has one; the event is always passed on to PositionChanged subscribers.
            if (e.Position > -1 && Grid.CurrentCell != null)
            {
                int row, col;
                col = Grid.CurrentCell.ColumnIndex;
                row = e.Position;
                // A position at or beyond the grid's row count leaves the current cell where it
                // is; for example, position 10 with RowCount 10 moves nothing.
                if (row < Grid.RowCount)
                    Grid.CurrentCell = Grid[col, row];
            }
            OnPositionChanged(sender, e);
        }
        /// <summary>
        /// The row count is resynced for every kind of change, so added and removed items show up;
        /// for modified items only the rows between the smallest and largest index are repainted.
        /// </summary>
        protected virtual void HandleTableModel_ItemsChanged(object sender, ItemsChangedEventArgs e)
        {
            HandleGrid_QueryRowCount();
            switch (e.ItemChangeType)
            {
                case ItemChangeType.ItemsModified:
                {
                    // Starting at the extreme values means an empty index list leaves min above
                    // max, so the repaint loop below does not run.
                    int minRowModified = Int32.MaxValue;
                    int maxRowModified = Int32.MinValue;
                    // not optimized for speed here, but the number of selected rows should typically be small enough to not worry about
                    for (int i = 0; i < e.ItemIndices.Count; i++)
                    {
                        int index = (int) e.ItemIndices[i];
                        minRowModified = Math.Min(minRowModified, index);
                        maxRowModified = Math.Max(maxRowModified, index);
                    }
                    // Indices 3, 7 and 5 repaint rows 3 to 7; negative indices are raised to 0 and
                    // the span is cut at the grid's last row.
                    for (int r = Math.Max(minRowModified, 0); r <= maxRowModified && r < Grid.RowCount; r++)
                        Grid.InvalidateRow(r);
                    break;
                }
            }
            // Subscribers are told only after the grid reflects the change.
            OnItemsChanged(this, e);
        }
        private void OnItemsChanged(object sender, ItemsChangedEventArgs e)
        {
            if (ItemsChanged != null)
            {
                ItemsChanged(sender, e);
            }
        }

        private void OnProgressUpdateChanged(object sender, ProgressUpdateChangedEventArgs e)
        {
            if (ProgressUpdateChanged != null)
            {
                ProgressUpdateChanged(sender, e);
            }
        }

        /// <summary>
        /// When the model allows both editing and adding, one extra row is shown for entering a new
        /// item, so Count 5 gives RowCount 6 and row 5 is drawn by HandleGridQueryNewRowInfo;
        /// otherwise the row count equals Count.
        /// </summary>
        protected virtual void HandleGrid_QueryRowCount()
        {
            if (TableModel == null)
                return;
            if (TableModel.AllowEdit && TableModel.AllowNew)
            {
                Grid.RowCount = TableModel.Count + 1;
            }
            else
            {
                // With no columns, ColumnHeaderSelect is switched to RowHeaderSelect before the
                // row count is set.
                if (Grid.ColumnCount==0 && Grid.SelectionMode == DataGridViewSelectionMode.ColumnHeaderSelect)
                    Grid.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
                Grid.RowCount = TableModel.Count;
            }
        }
        private void HandleGrid_QueryColCount(object sender)
        {
        }
        /// <summary>
        /// Filters out requests the model cannot answer, then sends header, row header, new-row and
        /// data cells to their own handlers; with AllowNew and Count 4, rows 0 to 3 are data, row 4
        /// is the new-item row, and row 5 is ignored.
        /// </summary>
        private void HandleGrid_QueryCellInfo(object sender, DataGridViewCellValueEventArgs e)
        {
            if (IsCopying && IsCopyingCancelled)
                return;
            if (e.RowIndex > Grid.RowCount - 1)
                return;
            if (TableModel == null)
                return;
            // Index -1 marks a header, so only values below -1 are rejected.
            if (e.RowIndex < -1 || e.ColumnIndex < -1)
                return;
            if (e.ColumnIndex > TableModel.ColumnDefinitions.Count - 1)
                return;
            if (e.RowIndex > (TableModel.AllowNew
                                     ? TableModel.Count
                                     : TableModel.Count - 1))
                return;
            if (!Grid.Enabled)
                Grid.Enabled = false;

            if (-1 == e.RowIndex)
            {
                HandleGridQueryColumnHeaderInfo(e);
            }
            else if (-1 == e.ColumnIndex)
            {
                HandleGridQueryRowHeaderInfo(e);
            }
            else
            {
                if (TableModel.AllowNew && e.RowIndex == TableModel.Count)
                {
                    HandleGridQueryNewRowInfo(e);
                }
                else
                {
                    // A failed read is handled later through BeginInvoke, so the grid's row and
                    // column counts are not changed inside its own CellValueNeeded callback; every
                    // failing cell queues its own callback.
                    try
                    {
                        HandleGridQueryCellInfo(e);
                    }
                    catch (Exception x)
                    {

                        this.BeginInvoke(new MethodInvoker(
                            () =>
                                {
                                    // The handler is detached while the grid is cut to one row and
                                    // no columns, then added again; this also restores the
                                    // subscription if HandleGridQueryCellInfo threw while it was
                                    // detached.
                                    m_gridControl.CellValueNeeded -=HandleGrid_QueryCellInfo;
                                    Grid.RowCount = 1;
                                    Grid.ColumnCount = 0;
                                    m_gridControl.CellValueNeeded +=HandleGrid_QueryCellInfo;
                                    HandlingPolicy.Apply(LocalizedStrings.ErrorDisplayingContent, x,
                                                         HandlingPolicy.Names.LastChance);
                                    if (x is UserFriendlyException)
                                    {
                                        Grid.SetErrorMessage(x.Message);
                                    }
                                    else
                                    {
                                        Grid.SetErrorMessage(LocalizedStrings.ErrorDisplayingContent);
                                    }
                                    if( DataError != null )
                                        DataError(this, EventArgs.Empty);
                                }));
                    } 
                }
            }
            // Every request that passed the guards counts toward progress, header requests
            // included; once a subscriber cancels, the check at the top makes all later value
            // requests return at once.
            if(IsCopying)
            {
                m_copyProgressCount++;
                ProgressUpdateChangedEventArgs args = new ProgressUpdateChangedEventArgs(ProgressOperationType.CopyToClipboard, ProgressUpdateType.Update, m_copyProgressCount, m_copyProgressTotal);
                OnProgressUpdateChanged(this, args);
                if(args.Cancelled)
                {
                    IsCopyingCancelled = true;
                }
            }
        }
        private void HandleGridQueryColumnHeaderInfo(DataGridViewCellValueEventArgs e)
        {
            var columndef = (ColumnDefinition)TableModel.ColumnDefinitions[e.ColumnIndex];
        }
        /// <summary>
        /// Rows past the model's last item are the new-item row and are marked with "*"; data rows
        /// get the model's row label, coloured to show whether any filter is active.
        /// </summary>
        private void HandleGridQueryRowHeaderInfo(DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex > TableModel.Count - 1)
            {
                Grid[e.ColumnIndex, e.RowIndex].Value = "*";
            }
            else if (e.RowIndex >= 0)
            {
                Grid[e.ColumnIndex, e.RowIndex].Style.ForeColor = (IsFiltered() ? ColorLibrary.FilterActiveTextColor
                                                                : SystemColors.WindowText);
                e.Value = TableModel.GetRowLabelAt(e.RowIndex);
            }
        }
        /// <summary>
        /// Runs an empty string through the normal formatting so the new-item row looks like empty
        /// values; ReadOnly is set on the whole column from the definition's default, and
        /// Collection columns are always read-only.
        /// </summary>
        private void HandleGridQueryNewRowInfo(DataGridViewCellValueEventArgs e)
        {
            var acolumndef = (ColumnDefinition)TableModel.ColumnDefinitions[e.ColumnIndex];
            object avalue = "";
            UpdateGridCellInfo(e, acolumndef, avalue);
            Grid.Columns[e.ColumnIndex].ReadOnly = acolumndef.DefaultReadOnly;
            if (acolumndef.FieldDataType == FieldDataType.Collection)
            {
                Grid.Columns[e.ColumnIndex].ReadOnly = true;
            }
        }
        /// <summary>
        /// Collection columns are never read, so their value stays null and UpdateGridCellInfo sets
        /// no value for them.
        /// </summary>
        private void HandleGridQueryCellInfo(DataGridViewCellValueEventArgs e)
        {
            var acolumndef = (ColumnDefinition)TableModel.ColumnDefinitions[e.ColumnIndex];
            IFieldDefinition fielddef = acolumndef.FieldDefinition;
            object value = null;
            if (fielddef.FieldDataType != FieldDataType.Collection)
            {

                // Detaching the value handler during GetValueAt stops any value request raised
                // while the model reads from re-entering this path.
                m_gridControl.CellValueNeeded -= HandleGrid_QueryCellInfo;
                value = acolumndef.GetValueAt(e.RowIndex);
                m_gridControl.CellValueNeeded += HandleGrid_QueryCellInfo;
            }
            UpdateGridCellInfo(e, acolumndef, value);
        }
        /// <summary>
        /// Picks a display value by field definition kind, taking the first match in order:
        /// collection, choice with a value member, date/time, colour, checkbox or image, then plain
        /// text.
        /// </summary>
        private void UpdateGridCellInfo(DataGridViewCellValueEventArgs e, ColumnDefinition acolumndef, object avalue)
        {
            IFieldDefinition fielddef = acolumndef.FieldDefinition;
            if (fielddef.FieldDataType == FieldDataType.Collection)
            {
                return;
            }
            // Choice fields with a value member show the raw value, with null as an empty string;
            // choice fields without one fall through to the later checks.
            if ((fielddef is IChoiceFieldDefinition) && ((IChoiceFieldDefinition)fielddef).ChoiceValueMember != null)
            {
                if (avalue == null)
                {
                    e.Value = "";
                    return;
                }
                else
                {
                    e.Value = avalue;
                    return;
                }
            }
            else if (fielddef is IDateTimeFieldDefinition)
            {
                // Only real DateTime values are formatted, using the current culture's long time
                // or short date pattern or the field's custom format; any other value, null
                // included, shows as empty, and a format outside these three cases leaves the
                // value unset.
                if (avalue is DateTime)
                    switch (((IDateTimeFieldDefinition)fielddef).Format)
                    {
                        case DateTimeFormat.Time:
                            {
                                e.Value =
                                    ((DateTime)avalue)
                                    .ToString(CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern);
                                break;
                            }
                        case DateTimeFormat.Date:
                            {
                                e.Value =
                                    ((DateTime)avalue)
                                    .ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                                break;
                            }
                        case DateTimeFormat.Custom:
                            {
                                e.Value =
                                    ((DateTime)avalue)
                                    .ToString(((IDateTimeFieldDefinition)fielddef).CustomFormat);
                                break;
                            }
                    }
                else
                    e.Value = string.Empty;
            }
            else if (fielddef is IColorFieldDefinition)
            {
                IColorFieldDefinition colorfield = (IColorFieldDefinition)fielddef;
                object cellvalue = avalue;
                switch (colorfield.ColorDisplayFormat)
                {
                    // For Argb display a Color paints the cell's background and shows no text; a
                    // value that is not a Color leaves e.Value unset, while every other display
                    // format shows the value's text.
                    case ColorDisplayFormat.Argb:
                        if (cellvalue is Color)
                        {
                            Color argb = (Color)cellvalue;
                            Grid[e.ColumnIndex, e.RowIndex].Style.BackColor = argb;
                            e.Value = string.Empty;
                        }
                        break;
                    default:
                        e.Value = avalue == null ? string.Empty : avalue.ToString();
                        break;

                }

            }
            else if (fielddef is CheckBoxFieldDefinition || fielddef is ImageFieldDefinition)
            {
                // Checkbox and image cells take the raw object, since their cells render it
                // themselves.
                e.Value = avalue;
            }
            else
            {
                e.Value = avalue == null ? string.Empty : avalue.ToString();
            }
        }
        /// <summary>
        /// Writes an edited cell value back to the model: an edit on the row past the last item
        /// first adds a new item, or is ignored when adding is not allowed; any exception is
        /// written to Trace and swallowed, so an item added before the failure stays in the model.
        /// </summary>
        private void HandleGrid_SaveCellInfo(object sender,DataGridViewCellParsingEventArgs e)
        {

            if (TableModel.ColumnDefinitions.Count == 0)
            {
                return;
            }
            try
            {
                if (e.RowIndex > TableModel.Count - 1)
                {
                    if (!TableModel.AllowNew)
                    {
                        return;
                    }
                    TableModel.AddNew();
                }
                if (e.ColumnIndex >= 0 && e.RowIndex >= 0)
                {

                    // The model's position is moved to the edited row before the write, with its
                    // PositionChanged handler detached so the grid's current cell does not jump.
                    UpdatePositionForRowIndex(e.RowIndex, false);
                    if (e.ColumnIndex >= TableModel.ColumnDefinitions.Count)
                    {
                        return;
                    }
                    var columndefinition = (ColumnDefinition)TableModel.ColumnDefinitions[e.ColumnIndex];
                    if (columndefinition.FieldDefinition is IChoiceFieldDefinition)
                    {
                        string choicevaluemember = ((IChoiceFieldDefinition)columndefinition.FieldDefinition).ChoiceValueMember;
                        if (null != choicevaluemember)
                        {
                            columndefinition.SetValueAt(e.RowIndex, e.Value);
                        }
                        else
                        {
                            columndefinition.SetValueAt(e.RowIndex, e.Value);
                        }
                    }
                        else if (columndefinition.FieldDefinition is IColorFieldDefinition)
                    {
                        // Text with a comma is read as a comma-separated colour by
                        // ColorLibrary.FromCsv, and anything else as a KnownColor name; "Red"
                        // parses, but "red" throws because Enum.Parse is case-sensitive here, and
                        // a null value throws as well, both ending in the Trace catch.
                        string strcell = e.Value.ToString();
                        if (strcell.Contains(","))
                        {
                            System.Drawing.Color color = ColorLibrary.FromCsv(strcell);
                            columndefinition.SetValueAt(e.RowIndex, color);
                        }
                        else
                        {
                            KnownColor namedcolor = (KnownColor)Enum.Parse(typeof(KnownColor), e.Value.ToString());
                            Color test = Color.FromKnownColor(namedcolor);
                            columndefinition.SetValueAt(e.RowIndex, test);

                        }

                    }
                    else
                    {
                        columndefinition.SetValueAt(e.RowIndex, e.Value);
                    }
                }
            }
            catch(Exception x)
            {
                Trace.WriteLine(Name + ".HandleSaveCellInfo: " + x);
            }
        }
        private void HandleGrid_CellButtonClicked(object sender)
        {
        }
        /// <summary>
        /// Does nothing unless the model allows removal; when any rows are selected it only clears
        /// the selection, and with no selection it removes the single item at the model's position
        /// if that lies between 0 and Count - 1.
        /// </summary>
        public void DeleteSelectedItems()
        {
            if (!TableModel.AllowRemove)
                return;
            DataGridViewSelectedRowCollection selectedrows = Grid.SelectedRows;
            if (selectedrows.Count > 0)
            {
                Grid.ClearSelection();
                return;
            }
            else
            {
                if (TableModel.Position != -1 && TableModel.Position < TableModel.Count)
                    TableModel.RemoveIndices(new int[] { TableModel.Position });
            }

        }
        private void HandleGrid_ClearingCells(object sender)
        {
        }
        private void HandleGrid_CurrentCellCloseDropDown(object sender)
        {
        }
        private void HandleGrid_CurrentCellShowingDropDown(object sender)
        {
       }
        /// <summary>
        /// Header rows are ignored; a data row moves the model's position to match the activated
        /// cell.
        /// </summary>
        private void HandleGrid_CurrentCellActivating(object sender, DataGridViewCellEventArgs e)
        {
            if(e.RowIndex<0)
                return;
            UpdatePositionForRowIndex(e.RowIndex, true);
        }

        /// <summary>
        /// Only a move onto a Boolean column repaints the whole grid; no cell, the row header
        /// column and all other field kinds return early.
        /// </summary>
        private void HandleGrid_CurrentCellChanged(object sender, EventArgs e)
        {
            if (Grid.CurrentCell == null)
                return;
            
            if(Grid.CurrentCell.ColumnIndex == -1)
                return;
            var columndef = (ColumnDefinition)TableModel.ColumnDefinitions[Grid.CurrentCell.ColumnIndex];
            FieldDataType fielddatatype = columndef.FieldDefinition.FieldDataType;
            if(fielddatatype != FieldDataType.Boolean)
                return;
            Grid.Refresh();
        }

        /// <summary>
        /// No tooltip is started for column 0 or row 0, because the worker later subtracts 1 from
        /// both; a hit at column 2, row 5 reads definition 1 at row 4, and every qualifying call
        /// starts a new thread.
        /// </summary>
        private void HandleGrid_MouseHover(object sender, EventArgs e)
        {
            if (ShowTooltips && m_lastPos != null)
            {

                int row, col;
                row = Grid.HitTest(m_lastPos.X, m_lastPos.Y).RowIndex;
                col = Grid.HitTest(m_lastPos.X, m_lastPos.Y).ColumnIndex;
                if (col > 0 && row > 0)
                {
                    Thread objthread = new Thread(new ParameterizedThreadStart(showTootip));
                    objthread.Start(new ToolTipData(col, row, m_lastPos.X, m_lastPos.Y));

                }
            }
        }

        /// <summary>
        /// Carries the hit cell and the mouse position captured at hover time into the worker
        /// thread.
        /// </summary>
        class ToolTipData
        {
            public int Col, Row, X, Y;

            public ToolTipData(int acol, int arow, int x, int y)
            {
                Col = acol;
                Row = arow;
                X = x;
                Y = y;
            }
        }
        /// <summary>
        /// Runs on a worker thread: after one second, a tooltip is shown only if m_lastPos is still
        /// the captured position, otherwise the tooltip is hidden; the model's tooltip lookup and
        /// FlexGridToolTipRequested both run on this worker thread.
        /// </summary>
        private void showTootip(object toolTipData)
        {
            Thread.Sleep(1000);
            ToolTipData tooltipData = toolTipData as ToolTipData;
            if (m_lastPos != null)
            {
                if (tooltipData.X == m_lastPos.X && tooltipData.Y == m_lastPos.Y)
                {

                    ColumnDefinition def = (ColumnDefinition)TableModel.ColumnDefinitions[tooltipData.Col - 1];
                    object aparameter = def.GetTooltipAt(tooltipData.Row-1);
                    SetText(aparameter);
                    OnFlexGridToolTipRequested(this, tooltipData.Row, tooltipData.Col,aparameter,m_lastPos.X,m_lastPos.Y);
                }
                else
                    SetText(string.Empty);
            }
        }

        delegate void SetTextCallback(Object text);

        /// <summary>
        /// The tooltip currently shown, either a string or a Bitmap, kept for lbTt_Paint.
        /// </summary>
        private object m_tooltip;

        private void SetText(Object tooltip)
        {   
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (this.lbTt.InvokeRequired)
            {
                SetTextCallback d = new SetTextCallback(SetText);
                // Invoke blocks the worker until the UI thread has run SetText again, which then
                // takes the else branch.
                this.Invoke(d, new object[] { tooltip });
            }

            else
            {
                m_tooltip = tooltip;
                // An empty string hides the tooltip surface and keeps it as the current tooltip,
                // so lbTt_Paint draws nothing.
                if (tooltip is String && tooltip.Equals(String.Empty))
                {
                    lbTt.Visible = false;
                    return;
                }
                // The tooltip appears only when this control has a parent, 10 pixels right of and
                // below the mouse; a Bitmap also sizes the surface to the image, and a value that
                // is neither string nor Bitmap is shown where the surface already is.
                if (this.Parent != null)
                {
                    if (tooltip is String)
                    {
                        lbTt.Left = m_lastPos.X + 10;
                        lbTt.Top = m_lastPos.Y + 10;
                    }
                    else if (tooltip is Bitmap)
                    {
                        lbTt.Left = m_lastPos.X + 10;
                        lbTt.Top = m_lastPos.Y + 10;
                        lbTt.Size = (tooltip as Bitmap).Size;
                    }
                    lbTt.Visible = true;

                    //place the Tooltip control above all
                    //  its sibling controls 
                    lbTt.BringToFront();
                }
            }

        } // end SetText()
        /// <summary>
        /// Draws on a Graphics from CreateGraphics; text is measured in a 9-pixel font and the
        /// surface sized to fit, so a measured width of 86.4 gives Width 4 + 86 = 90 and Height 20,
        /// with the text drawn at (2, 2).
        /// </summary>
        void lbTt_Paint(object sender, PaintEventArgs e)
        {
            if (m_tooltip == null)
            {
                return;
            }
            if (m_tooltip is String && m_tooltip.Equals(String.Empty))
            {
                return;
            }
            if (m_tooltip is String)
            {
                System.Drawing.Graphics gx = lbTt.CreateGraphics();
                var width = gx.MeasureString(m_tooltip as String,
                                               new Font(Bentley.UI.Controls.WinForms.ControlDefaults.Font.FontFamily, 9,
                                                        System.Drawing.GraphicsUnit.Pixel)).Width;


                lbTt.Height = 20;
                lbTt.Width = 4 + (int)width;
                gx.DrawString(m_tooltip as String,
                                  new Font(Bentley.UI.Controls.WinForms.ControlDefaults.Font.FontFamily, 9, System.Drawing.GraphicsUnit.Pixel), new SolidBrush(Color.Black),
                                  new Point(2, 2));

            }
            else if (m_tooltip is Bitmap)
            {
                lbTt.CreateGraphics().DrawImage(m_tooltip as Bitmap, new Point(0, 0));
            }
            
        }
        #endregion
        /// <summary>
        /// With the left button held only drag detection runs and the position is not recorded;
        /// every other move records the position and runs the hover check at once.
        /// </summary>
        void m_gridControl_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {

                // A drag starts once the pointer leaves the box recorded at mouse-down; at that
                // point the working area's origin and the current cell are read.
                if ((dragBoxFromMouseDown != Rectangle.Empty) &&
                    !dragBoxFromMouseDown.Contains(e.X, e.Y))
                {
                    screenOffset = SystemInformation.WorkingArea.Location;
                    var cell = Grid.CurrentCell;
                }
                return;
            }
            m_lastPos = e;
            HandleGrid_MouseHover(sender, new EventArgs());
        }
        void HandleGrid_Scroll(object sender, ScrollEventArgs e)
        {
            // While filters show, a horizontal scroll shows each box only for displayed columns
            // more than 45 pixels wide, the same limit CellPainting uses, so a column showing 40
            // pixels hides its box.
            if (FilterVisible && e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
            {
                foreach (DataGridViewColumn column in Grid.Columns)
                {
                    FilterControl filterControl = column.Tag as FilterControl;
                    if (filterControl != null)
                    {
                        Rectangle r = Grid.GetColumnDisplayRectangle(column.Index, true);
                        filterControl.Visible = r.Width > 45 && column.Displayed;
                    }
                }
            }
        }
        /// <summary>
        /// Clears the old menus and records the drag box: a 4 by 4 drag size at point (100, 50)
        /// gives the rectangle (98, 48, 4, 4); right-clicks on the row header column or on a column
        /// header then ask subscribers for menus.
        /// </summary>
        void HandleGrid_MouseDown(object sender, MouseEventArgs e)
        {
            Grid.ContextMenuStrip = null;
            Size dragSize = SystemInformation.DragSize;
            dragBoxFromMouseDown = new Rectangle(new Point(e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);
            int row, col;
            row = Grid.HitTest(e.X, e.Y).RowIndex;
            col = Grid.HitTest(e.X, e.Y).ColumnIndex;
            Grid.ContextMenu = null; 
            if(col==-1 && row >=0)
            {
                switch (e.Button)
                {
                    case MouseButtons.Right:
                        {
                            var menu = new ContextMenuStrip();
                            var args = new FlexGridMenuEventArgs(menu, row, col);
                            OnFlexGridRowMenuRequested(this, args);
                            // The row menu comes from the arguments, so a subscriber can replace
                            // the menu it was given.
                            Grid.ContextMenuStrip = args.ContextMenu;
                        }
                        break;
                }
            }
            // Only column headers (row -1, column 0 or more) are handled past this point.
            if (col < 0) return;
            if (row == -1)
            {

                switch (e.Button)
                {
                    case MouseButtons.Right:
                        {
                            m_columnindex = col;
                            Grid.ContextMenuStrip = null;
                            var menu = new ContextMenuStrip();
                            var args = new FlexGridMenuEventArgs(menu,row,col);
                            OnFlexGridColumnMenuRequested(this,args);
                            // Unlike the row case, the menu created here is always shown, on both
                            // the grid and this control, so a subscriber must fill it instead of
                            // replacing it.
                            Grid.ContextMenuStrip = menu;
                            this.ContextMenuStrip = menu;
                            break;
                        }
                    case MouseButtons.Left:
                        {
                            IsResizing = false;
                        }
                        break;
                }
            }
        }
       
        /// <summary>
        /// Removes the bar from Controls only if it is already invisible when the close click
        /// arrives.
        /// </summary>
        private void m_infobar_CloseClicked(object sender, EventArgs e)
        {
            if (m_infobar == null)
                return;
            if (!m_infobar.Visible && this.Controls.Contains(m_infobar))
            {
                this.Controls.Remove(m_infobar);
            }
        }
        /// <summary>
        /// Sorts by the current cell's column, replacing any existing sort with that single column;
        /// there must be a current cell and the model must be an ISelectableTableEditorModel, or
        /// this throws.
        /// </summary>
        private void ApplySort(ListSortDirection sortOrder)
        {
           int currcol = Grid.CurrentCell.ColumnIndex;

            ((ISelectableTableEditorModel)TableModel).SortContext = new[] { new TableEditorSortContext((ColumnDefinition)TableModel.ColumnDefinitions[currcol], sortOrder) }; // display a single context for better user feedback
            Cursor.Current = Cursors.WaitCursor;
            ((ISelectableTableEditorModel)TableModel).ApplySortFilter();
            Cursor.Current = Cursors.Default;
        }
        private void HandleSortAscending(object sender, EventArgs e)
        {
            ApplySort(ListSortDirection.Ascending);
        }
        private void HandleSortDescending(object sender, EventArgs e)
        {
            ApplySort(ListSortDirection.Descending);
        }

        private void HandleGrid_ResizingColumns(object sender, DataGridViewColumnEventArgs e)
        {
        }

        /// <summary>
        /// Copies the new width of the resized grid column into column definition index - 1, with
        /// index 0 raised to 1; resizing grid column 3 updates definition 2, and WidthInCharacters
        /// is set to 30 in every case.
        /// </summary>
        private void HandleGrid_ColWidthsChanged(object sender, DataGridViewColumnEventArgs e)
        {
            int colindex = Math.Max(e.Column.Index, 1);
            for (int currcol = colindex; currcol <= colindex; currcol++)
            {
                ColumnDefinition def = (ColumnDefinition)TableModel.ColumnDefinitions[currcol - 1];
                def.Width = Grid.Columns[currcol].Width;
                def.WidthInCharacters = 30;
            }
        }
        private void HandleGrid_ColsMoved(object sender)
        {
        }

        private void HandleGrid_ClipboardCopy(object sender)
        {
            lock (this)
            {
            }
        }

        private void HandleGrid_ClipboardPaste(object sender)
        {
        }

        private void HandleGrid_QueryOleDataSourceData(object sender)
        {
        }

        private void HandleGrid_EnabledChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Ends editing so the editor's value is pushed to the model before a commit, which happens
        /// only after MakeCommitOnLeave.
        /// </summary>
        private void HandleGrid_Leave(object sender, EventArgs e)
        {
            EndEditingInCurrentCell();
            if (ShouldCommitOnLeave && TableModel != null)
            {
                TableModel.Commit();
            }
        }

        private void OnFlexGridToolTipRequested(object aobject, int rowNumber, int colNumber, object tooltip, int x, int y)
        {
            // The delegate is copied to a local before the null check, so an unsubscribe between
            // the check and the call cannot cause a null invocation.
            var flexgridcelltooltipevt = FlexGridToolTipRequested;
            if (flexgridcelltooltipevt != null)
                flexgridcelltooltipevt(aobject, rowNumber, colNumber, tooltip, x, y);
        }

        private void OnFlexGridRowMenuRequested(object aobject, FlexGridMenuEventArgs e)
        {
            var flexrowmenuevt = FlexGridRowMenuRequested;
            if (flexrowmenuevt != null)
                flexrowmenuevt(aobject, e);

        }
        

        private void OnFlexGridColumnMenuRequested(object aobject, FlexGridMenuEventArgs e)
        {
            var flexcolmenuevt = FlexGridColumnMenuRequested;
            if (flexcolmenuevt != null)
                flexcolmenuevt(aobject, e);

        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Invalidate only the filter controls when the form is resized due to slow redrawing
            if (FilterVisible)
            {
                // Walks only displayed columns; repainting their header cells lets GridFilter's
                // CellPainting move the filter boxes to the new layout.
                for (DataGridViewColumn column = Grid.Columns.GetFirstColumn(DataGridViewElementStates.Displayed);
                    column != null;
                    column = Grid.Columns.GetNextColumn(column, DataGridViewElementStates.Displayed,
                                                       DataGridViewElementStates.None))
                {
                    Grid.InvalidateCell(column.DisplayIndex, -1);
                }
            }
        }

        /// <summary>
        /// Reparenting can change the top-level form, so the form subscriptions are moved each
        /// time.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            CacheTopLevelForm();
        }

        /// <summary>
        /// Does nothing if the model is already at that row; the model's PositionChanged handler is
        /// detached during the change so the move does not come back to reset the grid's current
        /// cell or reach PositionChanged subscribers, and finally reattaches it even if the setter
        /// throws.
        /// </summary>
        protected virtual void UpdatePositionForRowIndex(int arowindex, bool ensureFocused)
        {
            if (TableModel.Position == arowindex)
            {
                return;
            }
            lock (this)
            {
                TableModel.PositionChanged -= HandleTableModel_PositionChanged;
                try
                {
                    // The new-item row and anything beyond it have no model item, so position -1
                    // is used for them.
                    if (arowindex < TableModel.Count)
                        TableModel.Position = arowindex;
                    else
                        TableModel.Position = -1; 
                }
                finally
                {
                    TableModel.PositionChanged += HandleTableModel_PositionChanged;
                }
            }
        }

        private void EndEditingInCurrentCell()
        {
            Grid.EndEdit();
        }

        /// <summary>
        /// Needs a grid column whose Name equals the field definition's name; otherwise the lookup
        /// gives null and this throws.
        /// </summary>
        private void ApplyReadOnlyStyle(ColumnDefinition columnDefinition)
        {
            Grid.Columns[columnDefinition.FieldDefinition.Name].DefaultCellStyle.ForeColor = SystemColors.GrayText;
        }

        private void ClearReadOnlyStyle(ColumnDefinition acolumndef)
        {
        }
        /// <summary>
        /// Keeps one filter text box per filterable grid column on top of the header cells, makes
        /// room for them by growing the header height when visible, places them on each header
        /// paint, and raises FilterEnforced with the column and text when a box is validated or
        /// Enter is pressed.
        /// </summary>
        public class GridFilter
        {
            public delegate void FilterHandler(DataGridViewColumn column, string filterExpression);
            public event FilterHandler FilterEnforced;

            /// <summary>
            /// Boxes in column order, one per column that is not a checkbox or image column; each
            /// box's TextBox.Tag holds its column and the column's Tag holds the box, and Filters,
            /// Validate, CellPainting and the host's scroll handler rely on this two-way link.
            /// </summary>
            private List<FilterControl> m_filterControls = new List<FilterControl>();
            private bool m_visible;
            private DataGridView m_dataGridView;
            /// <summary>
            /// Header alignment saved when the filter is shown and restored when it is hidden.
            /// </summary>
            private DataGridViewContentAlignment m_alignment = DataGridViewContentAlignment.MiddleCenter;
            private EventHandler<SyntaxGuidanceMenuEventArgs> m_syntaxGuidanceMenuRequestHandler;
            private bool m_showSyntaxGuidanceMenu = true;

            /// <summary>
            /// Hooks the grid's CellPainting for the lifetime of this filter; box positions are
            /// only updated from there.
            /// </summary>
            public GridFilter(DataGridView dataGridView)
            {
                if (m_dataGridView != null)
                {
                    m_dataGridView.CellPainting -= CellPainting;
                }
                m_dataGridView = dataGridView;
                m_dataGridView.CellPainting += CellPainting;
            }

            /// <summary>
            /// Adds the filters to the existing grid columns. If the dataGridView columns have changed
            /// call this method again. Call this after the data grid view columns are finalized.
            /// </summary>
            public void AttachFilters()
            {
                // first cleanup the filters in the controls (can be refreshed)
                foreach (FilterControl control in m_filterControls)
                {
                    // Old boxes are unhooked and disposed first, so repeated calls leave neither
                    // stale boxes nor duplicate handlers.
                    control.TextBox.Validated -= GridFilter_Validated;
                    control.TextBox.KeyUp -= textBox_KeyUp;
                    control.TextBox.KeyDown -= textBox_KeyDown;
                    control.Dispose();
                }
                m_filterControls.Clear();
                foreach (DataGridViewColumn col in m_dataGridView.Columns)
                {
                    // Checkbox and image columns get no box, so they never appear in Filters or
                    // FilterEnforced.
                    if (col is DataGridViewCheckBoxColumn ||
                        col is DataGridViewImageColumn)
                        continue;

                    var filterControl = new FilterControl();
                    filterControl.ShowSyntaxGuidanceMenu = ShowSyntaxGuidanceMenu;
                    if(m_syntaxGuidanceMenuRequestHandler != null)
                        filterControl.SyntaxGuidanceMenuRequested += m_syntaxGuidanceMenuRequestHandler;
                    filterControl.TextBox.Name = col.Name;
                    filterControl.TextBox.Validated += GridFilter_Validated;
                    filterControl.TextBox.KeyDown += textBox_KeyDown;
                    filterControl.TextBox.KeyUp += textBox_KeyUp;
                    filterControl.TextBox.Tag = col;
                    filterControl.Visible = false;
                    // Boxes are added to the grid's parent, not the grid, so the grid must already
                    // have a parent; they stay hidden until CellPainting places them, and any
                    // earlier column Tag is overwritten.
                    m_dataGridView.Parent.Controls.Add(filterControl);
                    m_filterControls.Add(filterControl);
                    col.Tag = filterControl;
                }
            }

            /// <summary>
            /// Remove "beep" when using Enter to filter
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            void textBox_KeyDown(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Enter)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                }
            }

            /// <summary>
            /// Enter validates the box at once instead of waiting for focus to leave it.
            /// </summary>
            void textBox_KeyUp(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Enter)
                {
                    Validate(sender as TextBox);
                }
            }
            /// <summary>
            /// Gets or sets the current set of filters in effect
            /// Usage:
            ///   tec.Filters = new TableEditorFilterContextCollection() ... does nothing
            ///   tec.Filters = null ... clears all filters
            ///   var filters = tec.Filters ... gets current filter context
            /// </summary>
            public TableEditorFilterContextCollection Filters
            {
                get
                {
                    // Every box gives one entry keyed by column name, including boxes with empty
                    // text.
                    var filterContext = new TableEditorFilterContextCollection();
                    foreach (FilterControl filterControl in m_filterControls)
                    {
                        var column = filterControl.TextBox.Tag as DataGridViewColumn;
                        filterContext.Add(column.Name, new TableEditorFilterContext(filterControl.TextBox.Text));
                    }
                    return filterContext;
                }
                set
                {
                    if (value == null)
                    {
                        foreach (FilterControl filterControl in m_filterControls)
                        {
                            filterControl.TextBox.Text = string.Empty;
                        }
                    }
                    else
                    {
                        // Only columns present in the collection are written, so other boxes keep
                        // their text; a value that is not a string leaves its box empty, and no
                        // assignment here raises FilterEnforced.
                        foreach (FilterControl filterControl in m_filterControls)
                        {
                            var column = filterControl.TextBox.Tag as DataGridViewColumn;
                            if (value.ContainsKey(column.Name))
                            {
                                filterControl.TextBox.Text = value[column.Name].Value as string;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// The setting is pushed to every existing box, and AttachFilters reads it for new
            /// ones.
            /// </summary>
            public bool ShowSyntaxGuidanceMenu
            {
                get { return m_showSyntaxGuidanceMenu; }
                set 
                    { 
                        m_showSyntaxGuidanceMenu = value; 
                        foreach(FilterControl control in m_filterControls)
                            control.ShowSyntaxGuidanceMenu = ShowSyntaxGuidanceMenu;
                    }
            }
            /// <summary>
            /// The old handler is removed from every existing box before the new one is added, so
            /// no box ends up with both.
            /// </summary>
            public EventHandler<SyntaxGuidanceMenuEventArgs> SyntaxGuidanceMenuRequestHandler
            {
                get { return m_syntaxGuidanceMenuRequestHandler; }
                set
                {
                    if( m_syntaxGuidanceMenuRequestHandler != null )
                        foreach(FilterControl control in m_filterControls)
                            control.SyntaxGuidanceMenuRequested -= m_syntaxGuidanceMenuRequestHandler;
                    m_syntaxGuidanceMenuRequestHandler = value;
                    if(m_syntaxGuidanceMenuRequestHandler != null)
                        foreach(FilterControl control in m_filterControls)
                            control.SyntaxGuidanceMenuRequested += m_syntaxGuidanceMenuRequestHandler;
                }
            }
            private void GridFilter_Validated(object sender, EventArgs e)
            {
                Validate(sender as TextBox);
            }

            /// <summary>
            /// Nothing is raised while the filter is hidden or nobody subscribes, so text committed
            /// in hidden boxes never reaches the model.
            /// </summary>
            private void Validate(TextBox textBox)
            {
                if (!m_visible || FilterEnforced == null)
                {
                    return;
                }
                FilterEnforced(textBox.Tag as DataGridViewColumn, textBox.Text);

            }

            /// <summary>
            /// Setting the same value again returns early, so the header height is never grown or
            /// shrunk twice; for example, a 23-pixel header with 20-pixel boxes becomes 43 when
            /// shown and 23 again when hidden.
            /// </summary>
            public bool Visible
            {
                get { return m_visible; }
                set
                {
                    if (value == m_visible) return;
                    m_visible = value;
                    if (value)
                    {
                        m_alignment = m_dataGridView.ColumnHeadersDefaultCellStyle.Alignment;
                        // Header text moves to the top left so the caption sits above the box, and
                        // user resizing is disabled while the extra height is in place.
                        m_dataGridView.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
                        m_dataGridView.ColumnHeadersHeight += GetFilterControlHeight();
                        m_dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
                    }
                    else
                    {
                        m_dataGridView.ColumnHeadersDefaultCellStyle.Alignment = m_alignment;
                        m_dataGridView.ColumnHeadersHeight -= GetFilterControlHeight();
                        foreach (FilterControl filterControl in m_filterControls)
                        {
                            filterControl.Visible = false;
                        }
                        m_dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
                    }
                }
            }

            /// <summary>
            /// With no boxes yet, a new FilterControl is created only to read its default height;
            /// otherwise the first box's height stands for all of them.
            /// </summary>
            private int GetFilterControlHeight()
            {
                if (m_filterControls.Count == 0)
                {
                    var control = new FilterControl();
                    return control.Height;
                }
                else
                {
                    return m_filterControls[0].Height;
                }
            }

            /// <summary>
            /// Runs for every header cell paint: when the filter is visible and the column has a
            /// box, the box is placed across the column's visible width at the bottom of the header
            /// cell, and columns 45 pixels wide or less, or with undisplayed headers, hide it; the
            /// normal header painting still goes on.
            /// </summary>
            void CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
            {
                // indicate the filter condition
                if (e.ColumnIndex >= 0 && e.RowIndex == -1)
                {
                    if (!m_visible) return;
                    var view = sender as DataGridView;
                    var column = view.Columns[e.ColumnIndex];
                    var filterControl = column.Tag as FilterControl;
                    if (filterControl != null)
                    {
                        if (column.HeaderCell.Displayed)
                        {
                            Rectangle displayRect = view.GetColumnDisplayRectangle(e.ColumnIndex, true);
                            int xOffset = displayRect.Width;
                            if(displayRect.Width > 45)
                            {

                                // A column shown at Left 120 and Width 80 with a header bottom of
                                // 43 and a 20-pixel box gets bounds (120, 22, 79, 20).
                                filterControl.Bounds = new Rectangle(
                                    displayRect.Left,
                                    e.CellBounds.Bottom - filterControl.Height - 1,
                                    xOffset - 1,
                                    filterControl.Height);
                                filterControl.Visible = true;
                                filterControl.BringToFront();
                                return;
                            }
                        }
                        filterControl.Visible = false;
                    }
                }
            }
        }
    }
}
