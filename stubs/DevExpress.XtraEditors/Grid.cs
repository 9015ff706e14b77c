// Stands in for DevExpress.XtraGrid of DevExpress WinForms (not served by NuGet): a grid control showing its data
// source through a framework DataGridView, with a grid view holding the columns, options and row selection.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : Control, ISupportInitialize
    {
        private object _dataSource;
        private BaseView _mainView;
        internal readonly DataGridView Table = new DataGridView();

        public GridControl()
        {
            Table.Dock = DockStyle.Fill;
            Table.AutoGenerateColumns = false;
            Table.AllowUserToAddRows = false;
            Table.AllowUserToDeleteRows = false;
            Table.RowHeadersWidth = 24;
            Table.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            Table.BackgroundColor = SystemColors.Window;
            Controls.Add(Table);
            Size = new Size(400, 200);
        }

        public BaseView MainView
        {
            get { return _mainView; }
            set { _mainView = value; if (value != null) value.GridControl = this; }
        }

        public List<BaseView> ViewCollection { get; } = new List<BaseView>();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();

        public object DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; Bind(); }
        }

        public override void Refresh() { Bind(); base.Refresh(); }

        /// <summary>Shows the data source with the main view's columns (all fields when it has none).</summary>
        internal void Bind()
        {
            GridView view = _mainView as GridView;
            Table.DataSource = null;
            Table.Columns.Clear();
            if (view == null || _dataSource == null) return;
            if (view.Columns.Count == 0)
            {
                // Only a DataTable or a DataView yields automatic columns here, whereas DevExpress
                // also builds columns from the fields of other list data sources.
                DataTable table = _dataSource as DataTable ?? (_dataSource as DataView)?.Table;
                if (table != null)
                    foreach (DataColumn dc in table.Columns) view.Columns.AddVisible(dc.ColumnName, dc.Caption);
            }
            List<GridColumn> columns = new List<GridColumn>();
            foreach (GridColumn column in view.Columns) if (column.Visible) columns.Add(column);
            columns.Sort((a, b) => a.VisibleIndex.CompareTo(b.VisibleIndex));
            foreach (GridColumn column in columns)
            {
                DataGridViewTextBoxColumn dgvColumn = new DataGridViewTextBoxColumn
                {
                    DataPropertyName = column.FieldName,
                    Name = column.FieldName,
                    HeaderText = view.OptionsView.AllowHtmlDrawHeaders ? PlainText(column.Caption) : column.Caption,
                    SortMode = DataGridViewColumnSortMode.Automatic,
                    ReadOnly = !view.OptionsBehavior.Editable,
                };
                if (column.Width > 0) dgvColumn.Width = column.Width;
                Table.Columns.Add(dgvColumn);
            }
            bool wrap = view.Appearance.HeaderPanel.TextOptions.WordWrap == WordWrap.Wrap;
            Table.ColumnHeadersDefaultCellStyle.WrapMode = wrap ? DataGridViewTriState.True : DataGridViewTriState.False;
            int lines = 1;
            foreach (DataGridViewColumn c in Table.Columns) lines = Math.Max(lines, c.HeaderText.Split('\n').Length);
            Table.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            Table.ColumnHeadersHeight = lines * (Font.Height + 2) + 6;
            Table.AutoSizeColumnsMode = view.OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            Table.ReadOnly = !view.OptionsBehavior.Editable;
            Table.MultiSelect = view.OptionsSelection.MultiSelect;
            Table.DataSource = _dataSource;
            Table.ClearSelection();
        }

        /// <summary>The caption text of an HTML caption: line breaks kept, tags dropped.</summary>
        private static string PlainText(string html)
        {
            if (string.IsNullOrEmpty(html)) return html;
            // HTML captions lose their formatting here because every tag is dropped and only the
            // line breaks survive, whereas DevExpress draws the formatting that the tags describe.
            return Regex.Replace(Regex.Replace(html, "<br\\s*/?>", "\n", RegexOptions.IgnoreCase), "<[^>]*>", "").Trim();
        }

        /// <summary>
        /// Both do nothing in this stub, whereas DevExpress holds back layout and data updates
        /// between BeginInit and EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class BaseView : Component, ISupportInitialize
    {
        private GridControl _gridControl;
        public string Name { get; set; }

        public GridControl GridControl
        {
            get { return _gridControl; }
            set { if (_gridControl == value) return; _gridControl = value; if (value != null) OnAttached(value); }
        }

        public object DataSource { get { return _gridControl == null ? null : _gridControl.DataSource; } }

        protected virtual void OnAttached(GridControl grid) { }
        /// <summary>
        /// These do nothing in this stub, whereas DevExpress views defer updates until EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value) { RowHandle = rowHandle; Column = column; Value = value; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object Value { get; }
    }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridViewAppearances
    {
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject Row { get; } = new AppearanceObject();
    }

    public class GridOptionsBehavior { public bool Editable { get; set; } = true; }
    public class GridOptionsSelection { public bool MultiSelect { get; set; } public bool EnableAppearanceFocusedCell { get; set; } = true; }
    public class GridOptionsView { public bool ColumnAutoWidth { get; set; } = true; public bool AllowHtmlDrawHeaders { get; set; } }

    /// <summary>A table view of the grid's data source: row handles are the shown row positions.</summary>
    public class GridView : BaseView
    {
        public event DevExpress.Data.SelectionChangedEventHandler SelectionChanged;
        public event CellValueChangedEventHandler CellValueChanged;

        public GridColumnCollection Columns { get; } = new GridColumnCollection();
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();

        private DataGridView Table { get { return GridControl == null ? null : GridControl.Table; } }

        protected override void OnAttached(GridControl grid)
        {
            grid.Table.SelectionChanged += (s, e) => SelectionChanged?.Invoke(this, new DevExpress.Data.SelectionChangedEventArgs());
            grid.Table.CellValueChanged += (s, e) =>
            {
                if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
                GridColumn column = Columns[grid.Table.Columns[e.ColumnIndex].DataPropertyName];
                CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(e.RowIndex, column, grid.Table.Rows[e.RowIndex].Cells[e.ColumnIndex].Value));
            };
        }

        public int RowCount { get { return Table == null ? 0 : Table.Rows.Count; } }

        /// <summary>Handles of the selected rows, in row order.</summary>
        public int[] GetSelectedRows()
        {
            List<int> rows = new List<int>();
            if (Table != null)
                foreach (DataGridViewRow row in Table.SelectedRows) rows.Add(row.Index);
            rows.Sort();
            return rows.ToArray();
        }

        public DataRow GetDataRow(int rowHandle)
        {
            if (Table == null || rowHandle < 0 || rowHandle >= Table.Rows.Count) return null;
            DataRowView view = Table.Rows[rowHandle].DataBoundItem as DataRowView;
            return view == null ? null : view.Row;
        }

        public void DeleteRow(int rowHandle)
        {
            DataRow row = GetDataRow(rowHandle);
            if (row != null) row.Delete();
        }

    }

    public class GridColumnCollection : System.Collections.ObjectModel.Collection<GridColumn>
    {
        public GridColumn this[string fieldName]
        {
            get { foreach (GridColumn c in this) if (c.FieldName == fieldName) return c; return null; }
        }

        /// <summary>Adds a hidden column bound to the field.</summary>
        public GridColumn AddField(string fieldName)
        {
            GridColumn column = new GridColumn { FieldName = fieldName, Caption = fieldName };
            Add(column);
            return column;
        }

        public GridColumn AddVisible(string fieldName, string caption)
        {
            GridColumn column = AddField(fieldName);
            column.Caption = caption;
            column.Visible = true;
            column.VisibleIndex = Count - 1;
            return column;
        }

    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn : Component
    {
        private bool _visible;
        private int _visibleIndex = -1;

        public string Name { get; set; }
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public int Width { get; set; }
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();

        /// <summary>A column is shown when visible; setting VisibleIndex to 0 or more shows it.</summary>
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; if (value && _visibleIndex < 0) _visibleIndex = int.MaxValue; if (!value) _visibleIndex = -1; }
        }

        public int VisibleIndex
        {
            get { return _visibleIndex; }
            set { _visibleIndex = value; _visible = value >= 0; }
        }
    }
}

namespace DevExpress.Data
{
    /// <summary>
    /// These args carry no data in this stub, whereas DevExpress's selection change args report the
    /// change action and the row it concerns.
    /// </summary>
    public class SelectionChangedEventArgs : EventArgs { }
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}
