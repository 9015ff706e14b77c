// Stands in for the grid, editor, element, data-descriptor and localization types of Telerik UI for WinForms
// (not served by NuGet) that the DesignSync controls (006) call: a plain data grid that binds a list, reads cell
// values through property paths, filters, sorts, builds a self-referencing hierarchy and draws its rows as text.
// The element tree, themes and animations of the real product are not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.Data;
using Telerik.WinControls.Enumerations;

namespace Telerik.WinControls
{
    public enum ElementVisibility { Visible, Hidden, Collapsed }
    public enum GradientStyles { Solid, Linear, Radial, Glass, OfficeGlass, Gel, Vista }
    public enum BorderBoxStyle { SingleBorder, FourBorders, OuterInnerBorders }

    /// <summary>A visual element: the properties that callers set, kept as values.</summary>
    public partial class RadElement
    {
        public string Text { get; set; }
        public string ToolTipText { get; set; }
        public Padding Margin { get; set; }
        public Padding Padding { get; set; }
        public ContentAlignment Alignment { get; set; }
        public ContentAlignment TextAlignment { get; set; }
        public string AccessibleName { get; set; }
        public string AccessibleDescription { get; set; }
        public Orientation TextOrientation { get; set; }
        public bool FlipText { get; set; }
        public float AngleTransform { get; set; }
        public ElementVisibility Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }
        public Font Font { get; set; }
        public bool DrawFill { get; set; }
        public bool DrawBorder { get; set; }
        public GradientStyles GradientStyle { get; set; }
        public BorderBoxStyle BorderBoxStyle { get; set; }
        public Size MinSize { get; set; }
        public SizeF DesiredSize { get; set; }
        public Image Image { get; set; }
        public object Tag { get; set; }
        public bool IsMouseOver { get; set; }
        public void Arrange(RectangleF finalRect) { DesiredSize = finalRect.Size; }
        public Rectangle ControlBounds { get; set; }
        /// <summary>Puts the element's property named by the RadProperty back to its default.</summary>
        public void ResetValue(RadProperty property, ValueResetFlags flags)
        {
            System.Reflection.PropertyInfo p = GetType().GetProperty(property.Name);
            if (p != null && p.CanWrite) p.SetValue(this, p.PropertyType.IsValueType ? Activator.CreateInstance(p.PropertyType) : null, null);
        }
        protected virtual void CreateChildElements() { }
        protected virtual SizeF ArrangeOverride(SizeF finalSize) { return finalSize; }
        protected RectangleF GetClientRectangle(SizeF finalSize) { return new RectangleF(PointF.Empty, finalSize); }
    }

    public enum ValueResetFlags { None = 0, Local = 1 }

    /// <summary>Names a property of an element, for ResetValue.</summary>
    public class RadProperty
    {
        public RadProperty(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public static class VisualElement
    {
        public static readonly RadProperty ForeColorProperty = new RadProperty("ForeColor"), BackColorProperty = new RadProperty("BackColor"), FontProperty = new RadProperty("Font");
    }
}

namespace Telerik.WinControls.Enumerations
{
    public enum ToggleState { Off, On, Indeterminate }
}

namespace Telerik.WinControls.Localization
{
    /// <summary>Holds the provider that every control asks for its texts.</summary>
    public abstract class LocalizationProvider<T> where T : LocalizationProvider<T>
    {
        public static T CurrentProvider { get; set; }
        public abstract string GetLocalizedString(string id);
    }
}

namespace Telerik.WinControls.Data
{
    public enum FilterOperator { None, IsLike, IsNotLike, IsLessThan, IsLessThanOrEqualTo, IsEqualTo, IsNotEqualTo, IsGreaterThanOrEqualTo, IsGreaterThan, StartsWith, EndsWith, Contains, NotContains, IsNull, IsNotNull, IsContainedIn, IsNotContainedIn }
    public enum FilterLogicalOperator { And, Or }
    public enum NotifyCollectionChangedAction { Add, Remove, Replace, Move, Reset, ItemChanged, ItemChanging, Batch }

    /// <summary>Keeps rows whose property value meets the operator.</summary>
    public class FilterDescriptor
    {
        public FilterDescriptor() { }
        public FilterDescriptor(string propertyName, FilterOperator filterOperator, object value) { PropertyName = propertyName; Operator = filterOperator; Value = value; }
        public string PropertyName { get; set; }
        public FilterOperator Operator { get; set; }
        public object Value { get; set; }
        public bool IsFilterEditor { get; set; }

        /// <summary>True when the value meets this descriptor.</summary>
        public virtual bool Matches(Func<string, object> valueOf)
        {
            object v = valueOf(PropertyName);
            string s = Convert.ToString(v), f = Convert.ToString(Value);
            switch (Operator)
            {
                case FilterOperator.IsEqualTo: return Equals(v, Value) || s == f;
                case FilterOperator.IsNotEqualTo: return !(Equals(v, Value) || s == f);
                case FilterOperator.Contains: return s.IndexOf(f, StringComparison.OrdinalIgnoreCase) >= 0;
                case FilterOperator.NotContains: return s.IndexOf(f, StringComparison.OrdinalIgnoreCase) < 0;
                case FilterOperator.StartsWith: return s.StartsWith(f, StringComparison.OrdinalIgnoreCase);
                case FilterOperator.EndsWith: return s.EndsWith(f, StringComparison.OrdinalIgnoreCase);
                case FilterOperator.IsNull: return v == null;
                case FilterOperator.IsNotNull: return v != null;
                case FilterOperator.IsContainedIn: return (Value as IEnumerable)?.Cast<object>().Any(x => Equals(x, v) || Convert.ToString(x) == s) ?? false;
                case FilterOperator.IsNotContainedIn: return !((Value as IEnumerable)?.Cast<object>().Any(x => Equals(x, v) || Convert.ToString(x) == s) ?? false);
                default: return true;
            }
        }
    }

    public class CompositeFilterDescriptor : FilterDescriptor
    {
        public FilterDescriptorCollection FilterDescriptors { get; } = new FilterDescriptorCollection();
        public FilterLogicalOperator LogicalOperator { get; set; }
        public bool NotOperator { get; set; }
        public override bool Matches(Func<string, object> valueOf)
        {
            bool r = LogicalOperator == FilterLogicalOperator.And ? FilterDescriptors.All(d => d.Matches(valueOf)) : FilterDescriptors.Any(d => d.Matches(valueOf));
            return NotOperator ? !r : r;
        }
    }

    public class FilterDescriptorCollection : ObservableCollection<FilterDescriptor>
    {
        public void AddRange(IEnumerable<FilterDescriptor> items) { foreach (FilterDescriptor d in items.ToList()) Add(d); }
        public void Remove(string propertyName) { foreach (FilterDescriptor d in this.Where(x => x.PropertyName == propertyName).ToList()) Remove(d); }
        public bool Contains(string propertyName) { return this.Any(x => x.PropertyName == propertyName); }
    }

    public class SortDescriptor
    {
        public SortDescriptor() { }
        public SortDescriptor(string propertyName, ListSortDirection direction) { PropertyName = propertyName; Direction = direction; }
        public string PropertyName { get; set; }
        public ListSortDirection Direction { get; set; }
    }

    public class SortDescriptorCollection : ObservableCollection<SortDescriptor>
    {
        public void Add(string propertyName, ListSortDirection direction) { Add(new SortDescriptor(propertyName, direction)); }
        public bool Contains(string propertyName) { return this.Any(x => x.PropertyName == propertyName); }
    }

    public class GroupDescriptor
    {
        public GroupDescriptor() { }
        public GroupDescriptor(string propertyName) { GroupNames.Add(new SortDescriptor(propertyName, ListSortDirection.Ascending)); }
        public SortDescriptorCollection GroupNames { get; } = new SortDescriptorCollection();
    }

    public class GroupDescriptorCollection : ObservableCollection<GroupDescriptor>
    {
        public bool Contains(string propertyName) { return this.Any(g => g.GroupNames.Contains(propertyName)); }
        public void Remove(string propertyName) { foreach (GroupDescriptor g in this.Where(x => x.GroupNames.Contains(propertyName)).ToList()) Remove(g); }
    }

    public class NotifyCollectionChangedEventArgs : EventArgs
    {
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, IList newItems = null, IList oldItems = null) { Action = action; NewItems = newItems; OldItems = oldItems; }
        public NotifyCollectionChangedAction Action { get; private set; }
        public IList NewItems { get; private set; }
        public IList OldItems { get; private set; }
        public int NewStartingIndex { get; set; }
        public int OldStartingIndex { get; set; }
        public string PropertyName { get; set; }
    }

    public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);

    public class NotifyCollectionChangingEventArgs : CancelEventArgs
    {
        public NotifyCollectionChangingEventArgs(NotifyCollectionChangedAction action) { Action = action; }
        public NotifyCollectionChangedAction Action { get; private set; }
        public IList NewItems { get; set; }
    }
}

namespace Telerik.WinControls.UI.Localization
{
    /// <summary>Names of the grid's localizable texts.</summary>
    public static partial class RadGridStringId
    {
        public const string AddNewRowString = "AddNewRowString", BestFitMenuItem = "BestFitMenuItem", ClearSortingMenuItem = "ClearSortingMenuItem",
            ClearValueMenuItem = "ClearValueMenuItem", ColumnChooserFormCaption = "ColumnChooserFormCaption", ColumnChooserFormMessage = "ColumnChooserFormMessage",
            ColumnChooserMenuItem = "ColumnChooserMenuItem", CompositeFilterFormErrorCaption = "CompositeFilterFormErrorCaption",
            CompositeFilterFormInvalidFilter = "CompositeFilterFormInvalidFilter", ConditionalFormattingMenuItem = "ConditionalFormattingMenuItem",
            CopyMenuItem = "CopyMenuItem", CustomFilterDialogBtnCancel = "CustomFilterDialogBtnCancel", CustomFilterDialogBtnOk = "CustomFilterDialogBtnOk",
            CustomFilterDialogCaption = "CustomFilterDialogCaption", CustomFilterDialogCheckBoxNot = "CustomFilterDialogCheckBoxNot",
            CustomFilterDialogFalse = "CustomFilterDialogFalse", CustomFilterDialogLabel = "CustomFilterDialogLabel", CustomFilterDialogRbAnd = "CustomFilterDialogRbAnd",
            CustomFilterDialogRbOr = "CustomFilterDialogRbOr", CustomFilterDialogTrue = "CustomFilterDialogTrue", CustomFilterMenuItem = "CustomFilterMenuItem",
            CutMenuItem = "CutMenuItem", DeleteRowMenuItem = "DeleteRowMenuItem", EditMenuItem = "EditMenuItem", FilterCompositeNotOperator = "FilterCompositeNotOperator",
            FilterFunctionContains = "FilterFunctionContains", FilterFunctionDoesNotContain = "FilterFunctionDoesNotContain", FilterFunctionDuringLast = "FilterFunctionDuringLast", FilterFunctionDuringLast7days = "FilterFunctionDuringLast7days",
            FilterFunctionEndsWith = "FilterFunctionEndsWith", FilterFunctionEqualTo = "FilterFunctionEqualTo", FilterFunctionGreaterThan = "FilterFunctionGreaterThan",
            FilterFunctionGreaterThanOrEqualTo = "FilterFunctionGreaterThanOrEqualTo", FilterFunctionIsEmpty = "FilterFunctionIsEmpty", FilterFunctionIsNull = "FilterFunctionIsNull",
            FilterFunctionLessThan = "FilterFunctionLessThan", FilterFunctionLessThanOrEqualTo = "FilterFunctionLessThanOrEqualTo", FilterFunctionNoFilter = "FilterFunctionNoFilter",
            FilterFunctionNotBetween = "FilterFunctionNotBetween", FilterFunctionNotEqualTo = "FilterFunctionNotEqualTo", FilterFunctionNotIsEmpty = "FilterFunctionNotIsEmpty",
            FilterFunctionNotIsNull = "FilterFunctionNotIsNull", FilterFunctionStartsWith = "FilterFunctionStartsWith", FilterFunctionToday = "FilterFunctionToday",
            FilterFunctionYesterday = "FilterFunctionYesterday", FilterFunctionsBetween = "FilterFunctionsBetween", FilterFunctionsCustom = "FilterFunctionsCustom",
            FilterLogicalOperatorAnd = "FilterLogicalOperatorAnd", FilterLogicalOperatorOr = "FilterLogicalOperatorOr", FilterMenuAvailableFilters = "FilterMenuAvailableFilters",
            FilterMenuButtonCancel = "FilterMenuButtonCancel", FilterMenuButtonOK = "FilterMenuButtonOK", FilterMenuClearFilters = "FilterMenuClearFilters",
            FilterMenuSearchBoxText = "FilterMenuSearchBoxText", FilterMenuSelectionAll = "FilterMenuSelectionAll", FilterMenuSelectionAllSearched = "FilterMenuSelectionAllSearched",
            FilterMenuSelectionNotNull = "FilterMenuSelectionNotNull", FilterMenuSelectionNull = "FilterMenuSelectionNull", FilterOperatorBetween = "FilterOperatorBetween",
            FilterOperatorContains = "FilterOperatorContains", FilterOperatorCustom = "FilterOperatorCustom", FilterOperatorDoesNotContain = "FilterOperatorDoesNotContain",
            FilterOperatorEndsWith = "FilterOperatorEndsWith", FilterOperatorEqualTo = "FilterOperatorEqualTo", FilterOperatorGreaterThan = "FilterOperatorGreaterThan",
            FilterOperatorGreaterThanOrEqualTo = "FilterOperatorGreaterThanOrEqualTo", FilterOperatorIsContainedIn = "FilterOperatorIsContainedIn",
            FilterOperatorIsEmpty = "FilterOperatorIsEmpty", FilterOperatorIsLike = "FilterOperatorIsLike", FilterOperatorIsNull = "FilterOperatorIsNull",
            FilterOperatorLessThan = "FilterOperatorLessThan", FilterOperatorLessThanOrEqualTo = "FilterOperatorLessThanOrEqualTo", FilterOperatorNoFilter = "FilterOperatorNoFilter",
            FilterOperatorNotBetween = "FilterOperatorNotBetween", FilterOperatorNotEqualTo = "FilterOperatorNotEqualTo", FilterOperatorNotIsContainedIn = "FilterOperatorNotIsContainedIn",
            FilterOperatorNotIsEmpty = "FilterOperatorNotIsEmpty", FilterOperatorNotIsLike = "FilterOperatorNotIsLike", FilterOperatorNotIsNull = "FilterOperatorNotIsNull",
            FilterOperatorStartsWith = "FilterOperatorStartsWith", GroupByThisColumnMenuItem = "GroupByThisColumnMenuItem", GroupingPanelDefaultMessage = "GroupingPanelDefaultMessage",
            GroupingPanelHeader = "GroupingPanelHeader", HideGroupMenuItem = "HideGroupMenuItem", HideMenuItem = "HideMenuItem", NoDataText = "NoDataText",
            PagingPanelOfPagesLabel = "PagingPanelOfPagesLabel", PagingPanelPagesLabel = "PagingPanelPagesLabel", PasteMenuItem = "PasteMenuItem", PinMenuItem = "PinMenuItem",
            SearchRowMatchCase = "SearchRowMatchCase", SearchRowResultsOfLabel = "SearchRowResultsOfLabel", SortAscendingMenuItem = "SortAscendingMenuItem",
            SortDescendingMenuItem = "SortDescendingMenuItem", UngroupThisColumn = "UngroupThisColumn";
    }

    /// <summary>The grid's texts; a derived provider overrides the ones it translates.</summary>
    public class RadGridLocalizationProvider : Telerik.WinControls.Localization.LocalizationProvider<RadGridLocalizationProvider>
    {
        public override string GetLocalizedString(string id) { return id; }
    }
}

namespace Telerik.WinControls.UI
{
    public enum GridViewAutoSizeColumnsMode { None, Fill }

    public static class LightVisualElement
    {
        public static readonly RadProperty DrawFillProperty = new RadProperty("DrawFill"), DrawBorderProperty = new RadProperty("DrawBorder"),
            GradientStyleProperty = new RadProperty("GradientStyle"), BorderColorProperty = new RadProperty("BorderColor"),
            BorderBoxStyleProperty = new RadProperty("BorderBoxStyle"), BorderGradientStyleProperty = new RadProperty("BorderGradientStyle"),
            DrawTextProperty = new RadProperty("DrawText");
    }

    /// <summary>Walks the rows of a template in display order.</summary>
    public class GridViewRowInfoEnumerator : IEnumerator<GridViewRowInfo>
    {
        private readonly GridViewTemplate m_template;
        private List<GridViewRowInfo> m_rows;
        private int m_index = -1;
        public GridViewRowInfoEnumerator(GridViewTemplate template) { m_template = template; }
        public GridViewRowInfo Current { get { return m_rows[m_index]; } }
        object IEnumerator.Current { get { return Current; } }
        public bool MoveNext()
        {
            if (m_rows == null) { m_rows = new List<GridViewRowInfo>(); Walk(m_template.ChildRows); }
            return ++m_index < m_rows.Count;
        }
        private void Walk(IEnumerable<GridViewRowInfo> rows) { foreach (GridViewRowInfo r in rows) { m_rows.Add(r); Walk(r.ChildRows); } }
        public void Reset() { m_index = -1; m_rows = null; }
        public void Dispose() { }
    }
    public enum RadSortOrder { None, Ascending, Descending }

    /// <summary>A column: its name, the property path it reads from the bound item, and how it shows.</summary>
    public partial class GridViewColumn
    {
        public GridViewColumn() { }
        public GridViewColumn(string name) : this(name, name) { }
        public GridViewColumn(string name, string fieldName) { Name = name; FieldName = fieldName; HeaderText = name; }
        public string Name { get; set; }
        public string FieldName { get; set; }
        public string HeaderText { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool ReadOnly { get; set; }
        public int Width { get; set; } = 100;
        public int MinWidth { get; set; }
        public int MaxWidth { get; set; }
        public float FillWeight { get; set; } = 1;
        public bool AllowFiltering { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
        public bool AllowResize { get; set; } = true;
        public bool AllowReorder { get; set; } = true;
        public bool AllowHide { get; set; } = true;
        public bool EnableExpressionEditor { get; set; }
        public bool WrapText { get; set; }
        public bool IsPinned { get; set; }
        public ContentAlignment TextAlignment { get; set; }
        public RadSortOrder SortOrder { get; set; }
        public object Tag { get; set; }
        public Type DataType { get; set; }
        public string FormatString { get; set; }
        public GridViewTemplate OwnerTemplate { get; internal set; }
        public int Index { get { return OwnerTemplate == null ? -1 : OwnerTemplate.Columns.IndexOf(this as GridViewDataColumn); } }
        public FilterDescriptor FilterDescriptor
        {
            get { return OwnerTemplate?.FilterDescriptors.FirstOrDefault(d => d.PropertyName == Name); }
            set
            {
                if (OwnerTemplate == null) return;
                OwnerTemplate.FilterDescriptors.Remove(Name);
                if (value != null) { value.PropertyName = Name; OwnerTemplate.FilterDescriptors.Add(value); }
            }
        }
        public void BestFit() { }
    }

    public partial class GridViewDataColumn : GridViewColumn
    {
        public object NullValue { get; set; }
        /// <summary>Sorts the grid by this column alone (or adds it to the sort when multiSort).</summary>
        public void Sort(RadSortOrder order, bool multiSort)
        {
            if (OwnerTemplate == null) return;
            if (!multiSort) OwnerTemplate.SortDescriptors.Clear();
            SortOrder = order;
            if (order != RadSortOrder.None) OwnerTemplate.SortDescriptors.Add(new SortDescriptor(Name, order == RadSortOrder.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending));
        }
        public GridViewDataColumn() { }
        public GridViewDataColumn(string name) : base(name) { }
        public GridViewDataColumn(string name, string fieldName) : base(name, fieldName) { }
    }

    public partial class GridViewTextBoxColumn : GridViewDataColumn
    {
        public GridViewTextBoxColumn() { }
        public GridViewTextBoxColumn(string name) : base(name) { }
        public GridViewTextBoxColumn(string name, string fieldName) : base(name, fieldName) { }
        public int MaxLength { get; set; }
    }

    public partial class GridViewDecimalColumn : GridViewDataColumn
    {
        public GridViewDecimalColumn() { }
        public GridViewDecimalColumn(string name) : base(name) { }
        public GridViewDecimalColumn(string name, string fieldName) : base(name, fieldName) { }
        public int DecimalPlaces { get; set; }
    }

    public partial class GridViewImageColumn : GridViewDataColumn
    {
        public GridViewImageColumn() { }
        public GridViewImageColumn(string name) : base(name) { }
        public GridViewImageColumn(string name, string fieldName) : base(name, fieldName) { }
        public ImageLayout ImageLayout { get; set; }
    }

    public partial class GridViewCheckBoxColumn : GridViewDataColumn
    {
        public GridViewCheckBoxColumn() { }
        public GridViewCheckBoxColumn(string name) : base(name) { }
        public GridViewCheckBoxColumn(string name, string fieldName) : base(name, fieldName) { }
        public bool EnableHeaderCheckBox { get; set; }
        public EditMode EditMode { get; set; }
        public bool ThreeState { get; set; }
        public bool ShouldCheckDataRows { get; set; }
        public ContentAlignment HeaderTextAlignment { get; set; }
    }

    public partial class GridViewComboBoxColumn : GridViewDataColumn
    {
        public GridViewComboBoxColumn() { }
        public GridViewComboBoxColumn(string name) : base(name) { }
        public GridViewComboBoxColumn(string name, string fieldName) : base(name, fieldName) { }
        public object DataSource { get; set; }
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
        public ComboBoxStyle DropDownStyle { get; set; }
    }

    public class GridViewColumnCollection : Collection<GridViewDataColumn>
    {
        private readonly GridViewTemplate m_owner;
        public GridViewColumnCollection(GridViewTemplate owner) { m_owner = owner; }
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public GridViewDataColumn this[string name] { get { return this.FirstOrDefault(c => c.Name == name); } }
        public bool Contains(string name) { return this[name] != null; }
        public int IndexOf(string name) { GridViewDataColumn c = this[name]; return c == null ? -1 : IndexOf(c); }
        public void Remove(string name) { GridViewDataColumn c = this[name]; if (c != null) Remove(c); }
        public void AddRange(params GridViewDataColumn[] columns) { foreach (GridViewDataColumn c in columns) Add(c); }
        public void Move(int oldIndex, int newIndex)
        {
            GridViewDataColumn c = this[oldIndex];
            base.RemoveItem(oldIndex);
            base.InsertItem(Math.Max(0, Math.Min(newIndex, Count)), c);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, new[] { c }));
        }
        protected override void InsertItem(int index, GridViewDataColumn item)
        {
            item.OwnerTemplate = m_owner;
            base.InsertItem(index, item);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new[] { item }));
        }
        protected override void RemoveItem(int index)
        {
            GridViewDataColumn c = this[index];
            base.RemoveItem(index);
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, null, new[] { c }));
        }
        protected override void ClearItems()
        {
            base.ClearItems();
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }

    public class GridViewCellStyle
    {
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public bool CustomizeFill { get; set; }
        public bool DrawFill { get; set; }
        public GradientStyles GradientStyle { get; set; }
    }

    /// <summary>One cell of a row: reads and writes the bound item's property at the column's path.</summary>
    public class GridViewCellInfo
    {
        internal GridViewCellInfo(GridViewRowInfo row, GridViewColumn column) { RowInfo = row; ColumnInfo = column; }
        public GridViewRowInfo RowInfo { get; private set; }
        public GridViewColumn ColumnInfo { get; private set; }
        public bool ReadOnly { get; set; }
        public object Tag { get; set; }
        public GridViewCellStyle Style { get { return RowInfo.CellStyle(ColumnInfo.Name); } }
        public object Value
        {
            get { return RowInfo.GetValue(ColumnInfo); }
            set { RowInfo.SetValue(ColumnInfo, value); }
        }
    }

    public class GridViewCellInfoCollection : IEnumerable<GridViewCellInfo>
    {
        private readonly GridViewRowInfo m_row;
        internal GridViewCellInfoCollection(GridViewRowInfo row) { m_row = row; }
        private IList<GridViewDataColumn> Columns { get { return m_row.ViewTemplate.Columns; } }
        public int Count { get { return Columns.Count; } }
        public GridViewCellInfo this[int index] { get { return new GridViewCellInfo(m_row, Columns[index]); } }
        public GridViewCellInfo this[string name]
        {
            get { GridViewDataColumn c = Columns.FirstOrDefault(x => x.Name == name); return c == null ? null : new GridViewCellInfo(m_row, c); }
        }
        public IEnumerator<GridViewCellInfo> GetEnumerator() { return Columns.Select(c => new GridViewCellInfo(m_row, c)).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A row of the grid: a bound item, or values of its own when the grid is unbound.</summary>
    public partial class GridViewRowInfo
    {
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();
        private readonly Dictionary<string, GridViewCellStyle> m_styles = new Dictionary<string, GridViewCellStyle>();
        public GridViewRowInfo(GridViewTemplate template) { ViewTemplate = template; }
        public GridViewTemplate ViewTemplate { get; private set; }
        public object DataBoundItem { get; internal set; }
        public GridViewRowInfo Parent { get; internal set; }
        public bool IsExpanded { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool IsSelected { get; set; }
        public bool IsCurrent { get { return ViewTemplate.Owner != null && ViewTemplate.Owner.CurrentRow == this; } set { if (value && ViewTemplate.Owner != null) ViewTemplate.Owner.CurrentRow = this; } }
        public object Tag { get; set; }
        public int Height { get; set; } = 20;
        public int Index { get { return ViewTemplate.Rows.IndexOf(this as GridViewDataRowInfo); } }
        public GridViewCellInfoCollection Cells { get { return new GridViewCellInfoCollection(this); } }
        public GridViewCellStyle DefaultCellStyle { get; } = new GridViewCellStyle();
        public virtual GridViewChildRowCollection ChildRows { get { return ViewTemplate.ChildRowsOf(this); } }
        public bool HasChildRows() { return ChildRows.Count > 0; }
        public void InvalidateRow() { ViewTemplate.Owner?.Invalidate(); }
        public void EnsureVisible() { }
        internal GridViewCellStyle CellStyle(string column)
        {
            GridViewCellStyle s;
            if (!m_styles.TryGetValue(column, out s)) m_styles[column] = s = new GridViewCellStyle();
            return s;
        }
        internal object GetValue(GridViewColumn column)
        {
            if (DataBoundItem == null || string.IsNullOrEmpty(column.FieldName))
            {
                object v;
                return m_values.TryGetValue(column.Name, out v) ? v : null;
            }
            object o = DataBoundItem;
            foreach (string part in column.FieldName.Split('.'))
            {
                if (o == null) return null;
                PropertyDescriptor p = TypeDescriptor.GetProperties(o)[part];
                if (p == null) { object v; return m_values.TryGetValue(column.Name, out v) ? v : null; }
                o = p.GetValue(o);
            }
            return o;
        }
        internal void SetValue(GridViewColumn column, object value)
        {
            object target = DataBoundItem;
            PropertyDescriptor p = null;
            if (target != null && !string.IsNullOrEmpty(column.FieldName))
            {
                string[] parts = column.FieldName.Split('.');
                for (int i = 0; i < parts.Length && target != null; i++)
                {
                    p = TypeDescriptor.GetProperties(target)[parts[i]];
                    if (p == null || i == parts.Length - 1) break;
                    target = p.GetValue(target);
                }
            }
            if (p != null && target != null && !p.IsReadOnly)
            {
                if (value is ToggleState) value = (ToggleState)value == ToggleState.On;
                if (value != null && !p.PropertyType.IsInstanceOfType(value))
                    value = p.PropertyType.IsEnum ? Enum.Parse(p.PropertyType, value.ToString()) : Convert.ChangeType(value, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType);
                p.SetValue(target, value);
            }
            else
                m_values[column.Name] = value;
            ViewTemplate.Owner?.OnCellValueChanged(this, column);
        }
    }

    public partial class GridViewDataRowInfo : GridViewRowInfo
    {
        public GridViewDataRowInfo(GridViewTemplate template) : base(template) { }
        public bool AllowGridCellEdit { get; set; } = true;
    }

    public partial class GridViewGroupRowInfo : GridViewRowInfo
    {
        private readonly GridViewChildRowCollection m_children = new GridViewChildRowCollection();
        public GridViewGroupRowInfo(GridViewTemplate template) : base(template) { }
        public override GridViewChildRowCollection ChildRows { get { return m_children; } }
        public string HeaderText { get; set; }
    }

    public partial class GridViewSearchRowInfo : GridViewRowInfo
    {
        public GridViewSearchRowInfo(GridViewTemplate template) : base(template) { }
        public string SearchCriteria { get; private set; } = "";
        public bool CaseSensitive { get; set; }
        public bool HighlightResults { get; set; } = true;
        /// <summary>Remembers the text searched for; rows are not hidden by it.</summary>
        public void Search(string criteria) { SearchCriteria = criteria ?? ""; ViewTemplate.Owner?.Invalidate(); }
    }

    public class GridViewChildRowCollection : Collection<GridViewRowInfo>
    {
        public GridViewChildRowCollection() { }
        public GridViewChildRowCollection(IList<GridViewRowInfo> rows) : base(rows) { }
    }

    public class GridViewRowCollection : Collection<GridViewDataRowInfo>
    {
        private readonly GridViewTemplate m_owner;
        public GridViewRowCollection(GridViewTemplate owner) { m_owner = owner; }
        public new void Add(GridViewDataRowInfo row) { base.Add(row); }
        /// <summary>Adds an unbound row holding the given values in column order.</summary>
        public GridViewDataRowInfo Add(params object[] values)
        {
            GridViewDataRowInfo row = new GridViewDataRowInfo(m_owner);
            base.Add(row);
            for (int i = 0; i < values.Length && i < m_owner.Columns.Count; i++)
                row.Cells[i].Value = values[i];
            return row;
        }
        public GridViewDataRowInfo AddNew() { return Add(); }
        public void BeginUpdate() { }
        public void EndUpdate() { m_owner.Owner?.Invalidate(); }
    }

    public class GridViewRelation
    {
        public GridViewRelation(GridViewTemplate parent) { ParentTemplate = parent; }
        public GridViewTemplate ParentTemplate { get; set; }
        public GridViewTemplate ChildTemplate { get; set; }
        public string RelationName { get; set; }
        public IList<string> ParentColumnNames { get; } = new List<string>();
        public IList<string> ChildColumnNames { get; } = new List<string>();
    }

    public class GridViewRelationCollection : Collection<GridViewRelation>
    {
        /// <summary>Makes rows the children of the row whose child-column value equals their parent-column value.</summary>
        public GridViewRelation AddSelfReference(GridViewTemplate template, string childColumnName, string parentColumnName)
        {
            GridViewRelation r = new GridViewRelation(template) { ChildTemplate = template };
            r.ChildColumnNames.Add(childColumnName);
            r.ParentColumnNames.Add(parentColumnName);
            template.SelfReference = r;
            Add(r);
            return r;
        }
        protected override void ClearItems() { foreach (GridViewRelation r in this) r.ParentTemplate.SelfReference = null; base.ClearItems(); }
    }

    /// <summary>The rows and columns of one grid level, with its filters, sorting and grouping.</summary>
    public partial class GridViewTemplate : ISupportInitialize
    {
        private object m_dataSource;
        public void BeginInit() { }
        public void EndInit() { }
        public GridViewTemplate()
        {
            Columns = new GridViewColumnCollection(this);
            Rows = new GridViewRowCollection(this);
            FilterDescriptors.CollectionChanged += (s, e) => Refresh();
            SortDescriptors.CollectionChanged += (s, e) => Refresh();
        }
        public RadGridView Owner { get; internal set; }
        public GridViewColumnCollection Columns { get; private set; }
        public GridViewRowCollection Rows { get; private set; }
        public IList<GridViewTemplate> Templates { get; } = new List<GridViewTemplate>();
        public FilterDescriptorCollection FilterDescriptors { get; } = new FilterDescriptorCollection();
        public SortDescriptorCollection SortDescriptors { get; } = new SortDescriptorCollection();
        public GroupDescriptorCollection GroupDescriptors { get; } = new GroupDescriptorCollection();
        public GridViewAutoSizeColumnsMode AutoSizeColumnsMode { get; set; }
        public bool ShowHeaderCellButtons { get; set; }
        public bool ShowFilteringRow { get; set; }
        public bool ShowRowHeaderColumn { get; set; }
        public bool EnableFiltering { get; set; }
        public bool EnableSorting { get; set; } = true;
        public bool EnableGrouping { get; set; }
        public bool AllowAddNewRow { get; set; }
        public bool AllowDeleteRow { get; set; }
        public bool AllowColumnReorder { get; set; }
        public bool AutoGenerateColumns { get; set; }
        public bool ReadOnly { get; set; }
        public bool AutoExpandGroups { get; set; }
        public bool ShowGroupedColumns { get; set; }
        public bool ShowTotals { get; set; }
        internal GridViewRelation SelfReference { get; set; }
        public object HierarchyDataProvider { get; set; }

        /// <summary>Binds an IList (or list source): one row per item; a list that raises ListChanged rebinds.</summary>
        public object DataSource
        {
            get { return m_dataSource; }
            set
            {
                IBindingList old = m_dataSource as IBindingList;
                if (old != null) old.ListChanged -= OnListChanged;
                m_dataSource = value;
                IBindingList bl = value as IBindingList;
                if (bl != null) bl.ListChanged += OnListChanged;
                Rebind();
            }
        }
        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType != ListChangedType.ItemChanged) Rebind(); else Owner?.Invalidate();
        }
        private void Rebind()
        {
            Rows.Clear();
            IList list = m_dataSource as IList ?? (m_dataSource as IListSource)?.GetList();
            if (list != null)
                foreach (object item in list)
                    Rows.Add(new GridViewDataRowInfo(this) { DataBoundItem = item });
            Refresh();
        }

        private bool PassesFilter(GridViewRowInfo row)
        {
            if (!EnableFiltering && (Owner == null || !Owner.EnableFiltering)) return true;
            return FilterDescriptors.All(d => d.Matches(name =>
            {
                GridViewDataColumn c = Columns[name];
                return c == null ? null : row.GetValue(c);
            }));
        }

        private IEnumerable<GridViewRowInfo> Sorted(IEnumerable<GridViewRowInfo> rows)
        {
            foreach (SortDescriptor s in SortDescriptors.Reverse())
            {
                GridViewDataColumn c = Columns[s.PropertyName];
                if (c == null) continue;
                Func<GridViewRowInfo, string> key = r => Convert.ToString(r.GetValue(c));
                rows = s.Direction == ListSortDirection.Ascending ? rows.OrderBy(key, StringComparer.CurrentCulture) : rows.OrderByDescending(key, StringComparer.CurrentCulture);
            }
            return rows;
        }

        private bool IsChildOf(GridViewRowInfo row, GridViewRowInfo parent)
        {
            GridViewDataColumn childCol = Columns[SelfReference.ChildColumnNames[0]], parentCol = Columns[SelfReference.ParentColumnNames[0]];
            object pv = row.GetValue(parentCol);
            if (parent == null)
                return pv == null || !Rows.Any(r => r != row && Equals(Convert.ToString(r.GetValue(childCol)), Convert.ToString(pv)));
            return pv != null && Equals(Convert.ToString(parent.GetValue(childCol)), Convert.ToString(pv));
        }

        /// <summary>The rows shown under the parent (null: top level) that pass the filters, in sort order.</summary>
        internal GridViewChildRowCollection ChildRowsOf(GridViewRowInfo parent)
        {
            IEnumerable<GridViewRowInfo> rows = Rows.Cast<GridViewRowInfo>();
            if (SelfReference != null && Columns[SelfReference.ChildColumnNames[0]] != null && Columns[SelfReference.ParentColumnNames[0]] != null)
                rows = rows.Where(r => IsChildOf(r, parent));
            else if (parent != null)
                return new GridViewChildRowCollection();
            List<GridViewRowInfo> list = Sorted(rows.Where(PassesFilter)).ToList();
            foreach (GridViewRowInfo r in list) r.Parent = parent;
            return new GridViewChildRowCollection(list);
        }

        public GridViewChildRowCollection ChildRows { get { return ChildRowsOf(null); } }
        public void Refresh() { Owner?.Invalidate(); }
        public void BeginUpdate() { }
        public void EndUpdate() { Refresh(); }
        public void ExpandAll() { foreach (GridViewRowInfo r in Rows) r.IsExpanded = true; }
        public void CollapseAll() { foreach (GridViewRowInfo r in Rows) r.IsExpanded = false; }
    }

    public partial class MasterGridViewTemplate : GridViewTemplate { }

    public class GridViewInfo
    {
        internal GridViewInfo(GridViewTemplate t) { TableSearchRow = new GridViewSearchRowInfo(t); }
        public GridViewSearchRowInfo TableSearchRow { get; private set; }
    }

    public enum EditMode { OnValueChange, OnEditorClick }
    public enum ValueUpdateReason { Editor, Programmatically }

    public partial class RadItem : RadElement
    {
        public event EventHandler Click;
        public void PerformClick() { Click?.Invoke(this, EventArgs.Empty); }
    }

    public partial class RadMenuItem : RadItem
    {
        public RadMenuItem() { }
        public RadMenuItem(string text) { Text = text; }
        public IList<RadItem> Items { get; } = new List<RadItem>();
    }

    public partial class RadDropDownMenu
    {
        public IList<RadItem> Items { get; } = new List<RadItem>();
        public RadElement PopupElement { get; } = new RadElement();
    }

    public partial class RadCheckBoxElement : RadItem
    {
        public ToggleState ToggleState { get; set; }
        public bool ReadOnly { get; set; }
        public bool IsChecked { get { return ToggleState == ToggleState.On; } set { ToggleState = value ? ToggleState.On : ToggleState.Off; } }
    }

    public partial class RadListDataItem
    {
        public RadListDataItem() { }
        public RadListDataItem(string text, object value) { Text = text; Value = value; }
        public string Text { get; set; }
        public object Value { get; set; }
        public object DataBoundItem { get; set; }
        public bool Enabled { get; set; } = true;
    }

    /// <summary>Base of cell editors: holds the edited value and the element it shows.</summary>
    public abstract partial class BaseInputEditor
    {
        private RadElement m_element;
        public RadElement EditorElement { get { return m_element ?? (m_element = CreateEditorElement()); } }
        public RadElement OwnerElement { get; set; }
        public virtual object Value { get; set; }
        public bool IsModified { get; set; }
        public event EventHandler ValueChanged;
        protected void OnValueChanged() { ValueChanged?.Invoke(this, EventArgs.Empty); }
        protected virtual RadElement CreateEditorElement() { return new RadElement(); }
        public virtual void BeginEdit() { }
        public virtual bool EndEdit() { return true; }
        public virtual bool Validate() { return true; }
        public virtual void Initialize(object owner, object value) { OwnerElement = owner as RadElement; Value = value; }
    }

    public abstract partial class BaseGridEditor : BaseInputEditor { }
    public partial class RadCheckBoxEditor : BaseGridEditor { }
    public partial class RadTextBoxEditor : BaseGridEditor { }

    public partial class RadDropDownListEditorElement : RadElement
    {
        public Predicate<RadListDataItem> Filter { get; set; }
        public object SelectedValue { get; set; }
        public object DataSource { get; set; }
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
        public IList<RadListDataItem> Items { get; } = new List<RadListDataItem>();
    }

    public partial class RadDropDownListEditor : BaseGridEditor
    {
        protected override RadElement CreateEditorElement() { return new RadDropDownListEditorElement(); }
    }

    public partial class RadDropDownButtonElement : RadItem
    {
        public RadDropDownMenu DropDownMenu { get; } = new RadDropDownMenu();
    }

    public partial class RadDropDownButton : Control
    {
        public RadDropDownButtonElement DropDownButtonElement { get; } = new RadDropDownButtonElement();
        public event EventHandler DropDownOpened;
        public event EventHandler DropDownClosed;
    }

    public partial class RadHostItem : RadItem
    {
        public RadHostItem(Control c) { HostedControl = c; }
        public Control HostedControl { get; private set; }
    }

    /// <summary>A painted cell: its row, column and value.</summary>
    public partial class GridCellElement : RadElement
    {
        public GridCellElement(GridViewColumn column, GridRowElement row) { ColumnInfo = column; RowElement = row; }
        public GridViewColumn ColumnInfo { get; private set; }
        public GridRowElement RowElement { get; private set; }
        public GridViewRowInfo RowInfo { get { return RowElement?.Data; } }
        public GradientStyles BorderGradientStyle { get; set; }
        public virtual object Value
        {
            get { return RowInfo == null || ColumnInfo == null ? null : RowInfo.GetValue(ColumnInfo); }
            set { if (RowInfo != null && ColumnInfo != null) RowInfo.SetValue(ColumnInfo, value); }
        }
        public BaseInputEditor Editor { get; set; }
        public virtual void Initialize(GridViewColumn column, GridRowElement row) { ColumnInfo = column; RowElement = row; }
    }

    public partial class GridDataCellElement : GridCellElement
    {
        public GridDataCellElement(GridViewColumn column, GridRowElement row) : base(column, row) { }
    }

    public partial class GridCheckBoxCellElement : GridDataCellElement
    {
        public GridCheckBoxCellElement(GridViewColumn column, GridRowElement row) : base(column, row) { }
    }

    public partial class GridHeaderCellElement : GridCellElement
    {
        public GridHeaderCellElement(GridViewColumn column, GridRowElement row) : base(column, row) { }
    }

    public partial class GridCheckBoxHeaderCellElement : GridHeaderCellElement
    {
        public GridCheckBoxHeaderCellElement(GridViewColumn column, GridRowElement row) : base(column, row) { Initialize(column, row); CreateChildElements(); }
        public RadCheckBoxElement CheckBox { get; private set; }
        protected override void CreateChildElements() { CheckBox = new RadCheckBoxElement(); }
        protected virtual bool SetCheckBoxState() { return true; }
    }

    public partial class GridRowElement : RadElement
    {
        public GridRowElement(GridViewRowInfo data) { Data = data; }
        public GridViewRowInfo Data { get; private set; }
        public GridViewRowInfo RowInfo { get { return Data; } }
        public bool IsSelected { get { return Data != null && Data.IsSelected; } }
        public bool IsCurrent { get { return Data != null && Data.IsCurrent; } }
    }

    public partial class GridTableElement : RadElement
    {
        private readonly RadGridView m_grid;
        internal GridTableElement(RadGridView grid) { m_grid = grid; }
        public bool ShowSelfReferenceLines { get; set; }
        public int TreeLevelIndent { get; set; }
        public int RowHeight { get; set; } = 20;
        public IList<GridRowElement> VisualRows { get { return m_grid.VisibleRows().Select(r => new GridRowElement(r)).ToList(); } }
        public void BeginUpdate() { }
        public void EndUpdate() { m_grid.Invalidate(); }
        public void EndUpdate(bool performUpdate) { m_grid.Invalidate(); }
        public void Update(object updateAction) { m_grid.Invalidate(); }
    }

    public class GridViewCellEventArgs : EventArgs
    {
        public GridViewCellEventArgs(GridViewRowInfo row, GridViewColumn column, BaseInputEditor editor) { Row = row; Column = column; ActiveEditor = editor; }
        public GridViewRowInfo Row { get; private set; }
        public GridViewColumn Column { get; private set; }
        public BaseInputEditor ActiveEditor { get; private set; }
        public int RowIndex { get { return Row == null ? -1 : Row.Index; } }
        public int ColumnIndex { get { return Column == null ? -1 : Column.Index; } }
        public object Value { get { return Row == null || Column == null ? null : Row.GetValue(Column); } }
    }
    public delegate void GridViewCellEventHandler(object sender, GridViewCellEventArgs e);

    public class GridViewCellCancelEventArgs : CancelEventArgs
    {
        public GridViewCellCancelEventArgs(GridViewRowInfo row, GridViewColumn column, BaseInputEditor editor) { Row = row; Column = column; ActiveEditor = editor; }
        public GridViewRowInfo Row { get; private set; }
        public GridViewColumn Column { get; private set; }
        public BaseInputEditor ActiveEditor { get; private set; }
        public int ColumnIndex { get { return Column == null ? -1 : Column.Index; } }
    }
    public delegate void GridViewCellCancelEventHandler(object sender, GridViewCellCancelEventArgs e);

    public class CellValidatingEventArgs : GridViewCellCancelEventArgs
    {
        public CellValidatingEventArgs(GridViewRowInfo row, GridViewColumn column, object value, object oldValue, BaseInputEditor editor) : base(row, column, editor) { Value = value; OldValue = oldValue; }
        public object Value { get; set; }
        public object OldValue { get; private set; }
    }
    public delegate void CellValidatingEventHandler(object sender, CellValidatingEventArgs e);

    public class CellFormattingEventArgs : EventArgs
    {
        public CellFormattingEventArgs(GridCellElement cell) { CellElement = cell; }
        public GridCellElement CellElement { get; private set; }
        public GridViewColumn Column { get { return CellElement.ColumnInfo; } }
        public GridViewRowInfo Row { get { return CellElement.RowInfo; } }
    }
    public delegate void CellFormattingEventHandler(object sender, CellFormattingEventArgs e);

    public class RowFormattingEventArgs : EventArgs
    {
        public RowFormattingEventArgs(GridRowElement row) { RowElement = row; }
        public GridRowElement RowElement { get; private set; }
    }
    public delegate void RowFormattingEventHandler(object sender, RowFormattingEventArgs e);

    public class GridViewCreateCellEventArgs : EventArgs
    {
        public GridViewCreateCellEventArgs(GridRowElement row, GridViewColumn column, Type cellType) { Row = row; Column = column; CellType = cellType; }
        public GridRowElement Row { get; private set; }
        public GridViewColumn Column { get; private set; }
        public Type CellType { get; set; }
        public GridCellElement CellElement { get; set; }
    }
    public delegate void GridViewCreateCellEventHandler(object sender, GridViewCreateCellEventArgs e);

    public class CurrentCellChangedEventArgs : EventArgs
    {
        public CurrentCellChangedEventArgs(GridDataCellElement cell) { CurrentCell = cell; }
        public GridDataCellElement CurrentCell { get; private set; }
    }
    public delegate void CurrentCellChangedEventHandler(object sender, CurrentCellChangedEventArgs e);

    public class GridViewCollectionChangedEventArgs : EventArgs
    {
        public GridViewCollectionChangedEventArgs(GridViewTemplate template, NotifyCollectionChangedAction action) { GridViewTemplate = template; Action = action; }
        public GridViewTemplate GridViewTemplate { get; private set; }
        public NotifyCollectionChangedAction Action { get; private set; }
        public IList NewItems { get; set; }
        public IList OldItems { get; set; }
        public string PropertyName { get; set; }
    }
    public delegate void GridViewCollectionChangedEventHandler(object sender, GridViewCollectionChangedEventArgs e);

    public class GridViewCollectionChangingEventArgs : CancelEventArgs
    {
        public GridViewCollectionChangingEventArgs(GridViewTemplate template, NotifyCollectionChangedAction action) { GridViewTemplate = template; Action = action; }
        public GridViewTemplate GridViewTemplate { get; private set; }
        public NotifyCollectionChangedAction Action { get; private set; }
        public IList NewItems { get; set; }
        public IList OldItems { get; set; }
    }
    public delegate void GridViewCollectionChangingEventHandler(object sender, GridViewCollectionChangingEventArgs e);

    public class ContextMenuOpeningEventArgs : CancelEventArgs
    {
        public ContextMenuOpeningEventArgs(RadElement provider, RadDropDownMenu menu) { ContextMenuProvider = provider; ContextMenu = menu; }
        public RadElement ContextMenuProvider { get; private set; }
        public RadDropDownMenu ContextMenu { get; set; }
    }
    public delegate void ContextMenuOpeningEventHandler(object sender, ContextMenuOpeningEventArgs e);

    public class EditorRequiredEventArgs : EventArgs
    {
        public Type EditorType { get; set; }
        public BaseInputEditor Editor { get; set; }
    }
    public delegate void EditorRequiredEventHandler(object sender, EditorRequiredEventArgs e);

    public class DataGroup : IEnumerable<GridViewRowInfo>
    {
        public List<GridViewRowInfo> Rows { get; } = new List<GridViewRowInfo>();
        public IEnumerator<GridViewRowInfo> GetEnumerator() { return Rows.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        public string Header { get; set; }
        public bool IsExpanded { get; set; }
        public void Expand(bool expandChildren) { IsExpanded = true; }
        public int ItemCount { get; set; }
    }

    public class GroupSummaryEvaluationEventArgs : EventArgs
    {
        public GroupSummaryEvaluationEventArgs(DataGroup group, object value) { Group = group; Value = value; }
        public DataGroup Group { get; private set; }
        public object Value { get; set; }
        public string FormatString { get; set; }
    }
    public delegate void GroupSummaryEvaluateEventHandler(object sender, GroupSummaryEvaluationEventArgs e);

    public class GroupExpandedEventArgs : EventArgs
    {
        public GroupExpandedEventArgs(DataGroup group) { DataGroup = group; }
        public DataGroup DataGroup { get; private set; }
    }
    public delegate void GroupExpandedEventHandler(object sender, GroupExpandedEventArgs e);

    /// <summary>The grid control: binds rows through its master template and draws the visible ones as text.</summary>
    public partial class RadGridView : Control, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        private GridViewRowInfo m_currentRow;
        private GridViewColumn m_currentColumn;
        public RadGridView()
        {
            MasterTemplate = new MasterGridViewTemplate { Owner = this };
            TableElement = new GridTableElement(this);
            MasterView = new GridViewInfo(MasterTemplate);
            DoubleBuffered = true;
            BackColor = SystemColors.Window;
        }
        public MasterGridViewTemplate MasterTemplate { get; private set; }
        public GridTableElement TableElement { get; private set; }
        public GridViewInfo MasterView { get; private set; }
        public RadElement RootElement { get; } = new RadElement();
        public GridViewRelationCollection Relations { get; } = new GridViewRelationCollection();
        public GridViewColumnCollection Columns { get { return MasterTemplate.Columns; } }
        public GridViewRowCollection Rows { get { return MasterTemplate.Rows; } }
        public GridViewChildRowCollection ChildRows { get { return MasterTemplate.ChildRows; } }
        public FilterDescriptorCollection FilterDescriptors { get { return MasterTemplate.FilterDescriptors; } }
        public SortDescriptorCollection SortDescriptors { get { return MasterTemplate.SortDescriptors; } }
        public GroupDescriptorCollection GroupDescriptors { get { return MasterTemplate.GroupDescriptors; } }
        public object DataSource { get { return MasterTemplate.DataSource; } set { MasterTemplate.DataSource = value; if (m_currentRow != null && !Rows.Contains(m_currentRow)) CurrentRow = null; } }
        public BaseInputEditor ActiveEditor { get; set; }
        public bool EnableFiltering { get { return MasterTemplate.EnableFiltering; } set { MasterTemplate.EnableFiltering = value; Invalidate(); } }
        public bool EnableSorting { get { return MasterTemplate.EnableSorting; } set { MasterTemplate.EnableSorting = value; } }
        public bool EnableGrouping { get { return MasterTemplate.EnableGrouping; } set { MasterTemplate.EnableGrouping = value; } }
        public bool AllowColumnReorder { get { return MasterTemplate.AllowColumnReorder; } set { MasterTemplate.AllowColumnReorder = value; } }
        public bool AllowAddNewRow { get { return MasterTemplate.AllowAddNewRow; } set { MasterTemplate.AllowAddNewRow = value; } }
        public bool AllowDeleteRow { get { return MasterTemplate.AllowDeleteRow; } set { MasterTemplate.AllowDeleteRow = value; } }
        public bool ReadOnly { get { return MasterTemplate.ReadOnly; } set { MasterTemplate.ReadOnly = value; } }
        public bool ShowRowHeaderColumn { get { return MasterTemplate.ShowRowHeaderColumn; } set { MasterTemplate.ShowRowHeaderColumn = value; } }
        public bool ShowGroupedColumns { get { return MasterTemplate.ShowGroupedColumns; } set { MasterTemplate.ShowGroupedColumns = value; } }
        public bool AutoGenerateColumns { get { return MasterTemplate.AutoGenerateColumns; } set { MasterTemplate.AutoGenerateColumns = value; } }
        public bool AllowSearchRow { get; set; }
        public bool ShowGroupPanel { get; set; }
        public bool AllowColumnChooser { get; set; }
        public bool AllowEditRow { get; set; } = true;
        public bool MultiSelect { get; set; }
        public bool EnableHotTracking { get; set; }
        public bool ShowNoDataText { get; set; }
        public string ThemeName { get; set; }
        public bool IsInEditMode { get { return ActiveEditor != null; } }

        public event CellFormattingEventHandler CellFormatting, ViewCellFormatting;
        public event RowFormattingEventHandler RowFormatting;
        public event GridViewCreateCellEventHandler CreateCell;
        public event CurrentCellChangedEventHandler CurrentCellChanged;
        public event CurrentRowChangedEventHandler CurrentRowChanged;
        public event GridViewCollectionChangedEventHandler SortChanged, FilterChanged, GroupByChanged;
        public event GridViewCollectionChangingEventHandler SortChanging, FilterChanging, GroupByChanging;
        public event ColumnWidthChangedEventHandler ColumnWidthChanged;
        public event ContextMenuOpeningEventHandler ContextMenuOpening;
        public event GridViewCellCancelEventHandler CellBeginEdit;
        public event GridViewCellEventHandler CellValueChanged, CellEditorInitialized, CellEndEdit, CellClick, CellDoubleClick;
        public event CellValidatingEventHandler CellValidating;
        public event EventHandler ValueChanged, SelectionChanged;
        public event GroupSummaryEvaluateEventHandler GroupSummaryEvaluate;
        /// <summary>The groups of rows; rows are not grouped by this stand-in, so there are none.</summary>
        public IList<DataGroup> Groups { get; } = new List<DataGroup>();
        public event GroupExpandedEventHandler GroupExpanded;
        public event EditorRequiredEventHandler EditorRequired;

        public GridViewRowInfo CurrentRow
        {
            get { return m_currentRow; }
            set
            {
                if (m_currentRow == value) return;
                GridViewRowInfo old = m_currentRow;
                foreach (GridViewRowInfo r in Rows) r.IsSelected = false;
                m_currentRow = value;
                if (value != null) value.IsSelected = true;
                CurrentRowChanged?.Invoke(this, new CurrentRowChangedEventArgs(old, value));
                CurrentCellChanged?.Invoke(this, new CurrentCellChangedEventArgs(CurrentCell));
                SelectionChanged?.Invoke(this, EventArgs.Empty);
                Invalidate();
            }
        }
        public GridViewColumn CurrentColumn { get { return m_currentColumn ?? Columns.FirstOrDefault(c => c.IsVisible); } set { m_currentColumn = value; } }
        public GridDataCellElement CurrentCell { get { return m_currentRow == null || CurrentColumn == null ? null : new GridDataCellElement(CurrentColumn, new GridRowElement(m_currentRow)); } }
        public IList<GridViewRowInfo> SelectedRows { get { return Rows.Where(r => r.IsSelected).Cast<GridViewRowInfo>().ToList(); } }
        public void ClearSelection() { foreach (GridViewRowInfo r in Rows) r.IsSelected = false; Invalidate(); }
        public void BeginEdit() { }
        public bool EndEdit() { ActiveEditor = null; return true; }
        public bool CancelEdit() { ActiveEditor = null; return true; }
        public void BeginUpdate() { }
        public void EndUpdate() { Invalidate(); }
        public void BestFitColumns() { }

        /// <summary>Raised by a cell whose value was set: the grid's CellValueChanged and ValueChanged.</summary>
        internal void OnCellValueChanged(GridViewRowInfo row, GridViewColumn column)
        {
            CellValueChanged?.Invoke(this, new GridViewCellEventArgs(row, column, ActiveEditor));
            ValueChanged?.Invoke(this, EventArgs.Empty);
            Invalidate();
        }

        /// <summary>Rows in display order: each shown row followed by its children while it is expanded.</summary>
        internal List<GridViewRowInfo> VisibleRows()
        {
            List<GridViewRowInfo> list = new List<GridViewRowInfo>();
            Action<IEnumerable<GridViewRowInfo>> walk = null;
            walk = rows =>
            {
                foreach (GridViewRowInfo r in rows)
                {
                    if (!r.IsVisible) continue;
                    list.Add(r);
                    if (r.IsExpanded || MasterTemplate.SelfReference == null) { GridViewChildRowCollection c = r.ChildRows; if (c.Count > 0) walk(c); }
                }
            };
            walk(ChildRows);
            return list;
        }

        private int Depth(GridViewRowInfo r) { int d = 0; for (GridViewRowInfo p = r.Parent; p != null; p = p.Parent) d++; return d; }
        private List<GridViewDataColumn> ShownColumns() { return Columns.Where(c => c.IsVisible).ToList(); }
        private int[] ColumnWidths(List<GridViewDataColumn> cols)
        {
            if (MasterTemplate.AutoSizeColumnsMode != GridViewAutoSizeColumnsMode.Fill || cols.Count == 0) return cols.Select(c => c.Width).ToArray();
            float total = cols.Sum(c => (float)Math.Max(1, c.Width));
            return cols.Select(c => (int)(ClientSize.Width * Math.Max(1, c.Width) / total)).ToArray();
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            Graphics g = pe.Graphics;
            List<GridViewDataColumn> cols = ShownColumns();
            int[] widths = ColumnWidths(cols);
            int h = TableElement.RowHeight, y = 0;
            using (Font bold = new Font(Font, FontStyle.Bold))
            {
                int x = 0;
                g.FillRectangle(SystemBrushes.Control, 0, 0, ClientSize.Width, h);
                for (int i = 0; i < cols.Count; i++) { TextRenderer.DrawText(g, cols[i].HeaderText, bold, new Rectangle(x + 2, 0, widths[i] - 4, h), ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis); g.DrawLine(SystemPens.ControlDark, x + widths[i] - 1, 0, x + widths[i] - 1, h); x += widths[i]; }
                y += h;
            }
            foreach (GridViewRowInfo row in VisibleRows())
            {
                GridRowElement rowElement = new GridRowElement(row) { ForeColor = ForeColor, BackColor = row.IsSelected ? SystemColors.Highlight : BackColor, Font = Font };
                RowFormatting?.Invoke(this, new RowFormattingEventArgs(rowElement));
                using (SolidBrush back = new SolidBrush(rowElement.BackColor)) g.FillRectangle(back, 0, y, ClientSize.Width, h);
                int x = 0;
                for (int i = 0; i < cols.Count; i++)
                {
                    GridDataCellElement cell = new GridDataCellElement(cols[i], rowElement) { ForeColor = rowElement.ForeColor, Font = rowElement.Font ?? Font };
                    object v = cell.Value;
                    cell.Text = v is bool ? ((bool)v ? "[x]" : "[ ]") : v is ToggleState ? ((ToggleState)v == ToggleState.On ? "[x]" : "[ ]") : Convert.ToString(v);
                    CellFormatting?.Invoke(this, new CellFormattingEventArgs(cell));
                    ViewCellFormatting?.Invoke(this, new CellFormattingEventArgs(cell));
                    int indent = i == 0 && MasterTemplate.SelfReference != null ? 12 * Depth(row) : 0;
                    TextRenderer.DrawText(g, cell.Text, cell.Font ?? Font, new Rectangle(x + 2 + indent, y, widths[i] - 4 - indent, h), cell.ForeColor.IsEmpty ? ForeColor : cell.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                    x += widths[i];
                }
                g.DrawLine(SystemPens.ControlLight, 0, y + h - 1, ClientSize.Width, y + h - 1);
                y += h;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            int index = e.Y / TableElement.RowHeight - 1;
            List<GridViewRowInfo> rows = VisibleRows();
            if (index < 0 || index >= rows.Count) return;
            List<GridViewDataColumn> cols = ShownColumns();
            int[] widths = ColumnWidths(cols);
            int x = 0;
            for (int i = 0; i < cols.Count; i++) { if (e.X < x + widths[i]) { m_currentColumn = cols[i]; break; } x += widths[i]; }
            CurrentRow = rows[index];
            CellClick?.Invoke(this, new GridViewCellEventArgs(rows[index], CurrentColumn, null));
        }
    }

    public class CurrentRowChangedEventArgs : EventArgs
    {
        public CurrentRowChangedEventArgs(GridViewRowInfo oldRow, GridViewRowInfo currentRow) { OldRow = oldRow; CurrentRow = currentRow; }
        public GridViewRowInfo OldRow { get; private set; }
        public GridViewRowInfo CurrentRow { get; private set; }
    }
    public delegate void CurrentRowChangedEventHandler(object sender, CurrentRowChangedEventArgs e);
}
