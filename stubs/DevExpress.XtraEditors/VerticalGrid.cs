// Stands in for DevExpress.XtraVerticalGrid of DevExpress WinForms (not served by NuGet): a property grid whose rows
// (categories and editor rows) are shown top to bottom, each editor row as its caption beside a live editor made from
// the row's repository item. Editing a value stores it in the row and raises CellValueChanged.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.XtraVerticalGrid.Rows;

namespace DevExpress.XtraVerticalGrid
{
    public enum LayoutViewStyle { BandsView, SingleRecordView, MultiRecordView }

    public class VGridControl : ScrollableControl, ISupportInitialize
    {
        /// <summary>
        /// Every row gets this fixed height and BaseRow.Height is ignored, unlike the real grid,
        /// which sizes rows by it.
        /// </summary>
        private const int RowHeight = 20;
        private BaseRow _focusedRow;
        private bool _dirty = true, _filling;
        private readonly Dictionary<BaseRow, Control[]> _shown = new Dictionary<BaseRow, Control[]>();

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event CellValueChangedEventHandler CellValueChanged;

        public VGridControl()
        {
            Rows = new VGridRows(this, null);
            AutoScroll = true;
            BackColor = SystemColors.Window;
        }

        public VGridRows Rows { get; }
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();
        /// <summary>
        /// LayoutStyle, RecordWidth and LookAndFeel are only stored. This stub always shows one
        /// record as a single column of rows, while the real grid changes its view by these
        /// settings.
        /// </summary>
        public LayoutViewStyle LayoutStyle { get; set; }
        public int RowHeaderWidth { get; set; } = 100;
        public int RecordWidth { get; set; } = 100;

        public BaseRow FocusedRow
        {
            get { return _focusedRow; }
            set
            {
                if (_focusedRow == value) return;
                BaseRow old = _focusedRow;
                _focusedRow = value;
                FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(value, old));
            }
        }

        /// <summary>The row, at any depth, whose FieldName is given.</summary>
        public BaseRow GetRowByFieldName(string fieldName) { return Rows.GetRowByFieldName(fieldName, true); }

        /// <summary>Stores the focused editor's value in its row.</summary>
        public void CloseEditor()
        {
            Control[] controls;
            if (_focusedRow != null && _shown.TryGetValue(_focusedRow, out controls) && controls[1] is BaseEdit)
                PostValue(_focusedRow, (BaseEdit)controls[1]);
        }

        public void UpdateFocusedRecord() { CloseEditor(); }

        /// <summary>The row controls are made again at the next layout, at once when the grid is shown.</summary>
        internal void RowsChanged() { _dirty = true; if (IsHandleCreated && Visible) PerformLayout(); }

        /// <summary>Shows a value set in code in the row's editor.</summary>
        internal void ValueChanged(BaseRow row)
        {
            Control[] controls;
            if (!_filling && _shown.TryGetValue(row, out controls) && controls[1] is BaseEdit)
            {
                _filling = true;
                try { ((BaseEdit)controls[1]).EditValue = row.Properties.Value; } finally { _filling = false; }
            }
        }

        private void PostValue(BaseRow row, BaseEdit editor)
        {
            if (_filling || Equals(row.Properties.Value, editor.EditValue)) return;
            _filling = true;
            try { row.Properties.Value = editor.EditValue; } finally { _filling = false; }
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(row, editor.EditValue));
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (_dirty) Fill();
            int y = AutoScrollPosition.Y, width = Math.Max(ClientSize.Width, RowHeaderWidth + 40);
            foreach (BaseRow row in VisibleRows(Rows, 0))
            {
                Control[] controls = _shown[row];
                int indent = 14 * row.Level;
                if (row is CategoryRow) controls[0].Bounds = new Rectangle(indent, y, width - indent, RowHeight);
                else
                {
                    controls[0].Bounds = new Rectangle(indent + 14, y, RowHeaderWidth - indent - 14, RowHeight);
                    controls[1].Bounds = new Rectangle(RowHeaderWidth, y, width - RowHeaderWidth, RowHeight);
                }
                y += RowHeight + 1;
            }
            AutoScrollMinSize = new Size(0, y - AutoScrollPosition.Y);
        }

        /// <summary>Makes the caption and editor controls of every visible row.</summary>
        private void Fill()
        {
            _dirty = false;
            SuspendLayout();
            Controls.Clear();
            foreach (Control[] old in _shown.Values) foreach (Control c in old) c.Dispose();
            _shown.Clear();
            foreach (BaseRow row in VisibleRows(Rows, 0))
            {
                BaseRow r = row;
                // Expansion is shown as a "- " or "+ " prefix on the category caption and is
                // toggled by clicking the caption, in place of the expand button the real grid
                // draws.
                Label caption = new Label { Text = (row is CategoryRow ? (row.Expanded ? "- " : "+ ") : "") + row.Properties.Caption, AutoEllipsis = true, TextAlign = ContentAlignment.MiddleLeft };
                row.Appearance.ApplyTo(caption);
                caption.Click += (s, e) => { FocusedRow = r; if (r is CategoryRow) r.Expanded = !r.Expanded; };
                Controls.Add(caption);
                if (row is CategoryRow)
                {
                    caption.BackColor = SystemColors.Control;
                    _shown[row] = new Control[] { caption };
                    continue;
                }
                RepositoryItem item = row.Properties.RowEdit ?? new RepositoryItemTextEdit();
                // Every editor row keeps its own live editor control, where the real grid paints
                // its cells and opens an editor only in the focused cell.
                BaseEdit editor = item.CreateEditor();
                editor.EditValue = row.Properties.Value;
                editor.Enabled = row.Enabled;
                if (row.Properties.ReadOnly) editor.Properties.ReadOnly = true;
                editor.Enter += (s, e) => FocusedRow = r;
                editor.EditValueChanged += (s, e) => PostValue(r, editor);
                Controls.Add(editor);
                _shown[row] = new Control[] { caption, editor };
            }
            ResumeLayout(false);
        }

        private static IEnumerable<BaseRow> VisibleRows(VGridRows rows, int level)
        {
            foreach (BaseRow row in rows)
            {
                if (!row.Visible) continue;
                row.Level = level;
                yield return row;
                if (row.Expanded)
                    foreach (BaseRow child in VisibleRows(row.ChildRows, level + 1)) yield return child;
            }
        }

        public void BeginInit() { }
        public void EndInit() { RowsChanged(); }
    }

    public class VGridRows : IEnumerable<BaseRow>
    {
        private readonly List<BaseRow> _rows = new List<BaseRow>();
        private readonly VGridControl _grid;
        private readonly BaseRow _owner;

        internal VGridRows(VGridControl grid, BaseRow owner) { _grid = grid; _owner = owner; }

        internal VGridControl Grid { get { return _owner != null ? _owner.Grid : _grid; } }
        public int Count { get { return _rows.Count; } }
        public BaseRow this[int index] { get { return _rows[index]; } }

        /// <summary>The row with the given name, at this level or below, or null.</summary>
        public BaseRow this[string name]
        {
            get
            {
                foreach (BaseRow row in _rows)
                {
                    BaseRow found = row.Name == name ? row : row.ChildRows[name];
                    if (found != null) return found;
                }
                return null;
            }
        }

        public int Add(BaseRow row) { row.Owner = this; _rows.Add(row); Changed(); return _rows.Count - 1; }
        public void Insert(BaseRow row, int index) { row.Owner = this; _rows.Insert(index, row); Changed(); }
        public void Remove(BaseRow row) { if (_rows.Remove(row)) Changed(); }
        public void Clear() { _rows.Clear(); Changed(); }
        public int IndexOf(BaseRow row) { return _rows.IndexOf(row); }

        public BaseRow GetRowByFieldName(string fieldName) { return GetRowByFieldName(fieldName, false); }

        public BaseRow GetRowByFieldName(string fieldName, bool recursive)
        {
            foreach (BaseRow row in _rows)
            {
                if (row.Properties.FieldName == fieldName) return row;
                if (recursive)
                {
                    BaseRow found = row.ChildRows.GetRowByFieldName(fieldName, true);
                    if (found != null) return found;
                }
            }
            return null;
        }

        internal void Changed() { Grid?.RowsChanged(); }

        public IEnumerator<BaseRow> GetEnumerator() { return _rows.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

namespace DevExpress.XtraVerticalGrid.Rows
{
    public class RowProperties
    {
        private object _value;
        private string _caption = "";
        internal BaseRow Row;

        public string Caption { get { return _caption; } set { _caption = value; Row?.Changed(); } }
        public string FieldName { get; set; }
        public RepositoryItem RowEdit { get; set; }
        public bool ReadOnly { get; set; }
        public object Value
        {
            get { return _value; }
            set { _value = value; Row?.Grid?.ValueChanged(Row); }
        }
    }

    public class BaseRow
    {
        private bool _visible = true, _expanded = true, _enabled = true;

        public BaseRow()
        {
            ChildRows = new VGridRows(null, this);
            Properties = new RowProperties { Row = this };
        }

        public string Name { get; set; }
        public object Tag { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public RowProperties Properties { get; }
        public VGridRows ChildRows { get; }
        internal VGridRows Owner;
        internal int Level;
        public bool Visible { get { return _visible; } set { _visible = value; Changed(); } }
        public bool Enabled { get { return _enabled; } set { _enabled = value; Changed(); } }
        public bool Expanded { get { return _expanded; } set { _expanded = value; Changed(); } }
        public int Height { get; set; }
        public virtual int RowPropertiesCount { get { return 1; } }
        public virtual RowProperties GetRowProperties(int index) { return Properties; }

        internal VGridControl Grid { get { return Owner == null ? null : Owner.Grid; } }
        internal void Changed() { Grid?.RowsChanged(); }
    }

    public class CategoryRow : BaseRow
    {
        public CategoryRow() { }
        public CategoryRow(string caption) { Properties.Caption = caption; }
    }

    public class EditorRow : BaseRow
    {
        public EditorRow() { }
        public EditorRow(string fieldName) { Properties.FieldName = fieldName; }
    }

    /// <summary>
    /// Shown as a single editor bound to Properties, since RowPropertiesCount stays 1; the real
    /// MultiEditorRow holds several cells side by side.
    /// </summary>
    public class MultiEditorRow : BaseRow { }
}

namespace DevExpress.XtraVerticalGrid.Events
{
    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(BaseRow row, BaseRow oldRow) { Row = row; OldRow = oldRow; }
        public BaseRow Row { get; }
        public BaseRow OldRow { get; }
    }
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(BaseRow row, object value) : this(row, 0, 0, value) { }
        public CellValueChangedEventArgs(BaseRow row, int recordIndex, int cellIndex, object value) { Row = row; RecordIndex = recordIndex; CellIndex = cellIndex; Value = value; }
        public BaseRow Row { get; }
        public object Value { get; }
        public int RecordIndex { get; }
        public int CellIndex { get; }
    }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
}
