// The Telerik WPF members the project chooser (100) calls: bound grid columns raised through AutoGeneratingColumn,
// the grid's own selection and sorting events, its filter descriptors (Telerik.Windows.Data: descriptors that build
// LINQ expressions, applied to the grid's items view as its filter), and the automation mode switch.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Data;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls
{
    public class SelectionChangeEventArgs : EventArgs
    {
        public SelectionChangeEventArgs(IList<object> removedItems, IList<object> addedItems)
        {
            RemovedItems = removedItems;
            AddedItems = addedItems;
        }

        public IList<object> AddedItems { get; }
        public IList<object> RemovedItems { get; }
    }

    public partial class RadGridView
    {
        private ObservableCollection<IFilterDescriptor> m_filterDescriptors;

        public event EventHandler<GridViewAutoGeneratingColumnEventArgs> AutoGeneratingColumn;

        /// <summary>Raised when a column's sorting is asked for (the stand-in draws no column headers to click).</summary>
        public event EventHandler<GridViewSortingEventArgs> Sorting;

        public new event EventHandler<SelectionChangeEventArgs> SelectionChanged;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            SelectionChanged?.Invoke(this, new SelectionChangeEventArgs(e.RemovedItems.Cast<object>().ToList(), e.AddedItems.Cast<object>().ToList()));
        }

        private void AddGeneratedColumn(PropertyInfo property, object header)
        {
            var column = new GridViewDataColumn { UniqueName = property.Name, Header = header, DataMemberBinding = new Binding(property.Name), DataType = property.PropertyType };
            var e = new GridViewAutoGeneratingColumnEventArgs(new ItemPropertyInfo(property.Name, property.PropertyType, null), column);
            AutoGeneratingColumn?.Invoke(this, e);
            if (!e.Cancel && e.Column != null)
                Columns.Add(e.Column);
        }

        /// <summary>The filters of the grid's rows: a row is shown when every descriptor lets it through.</summary>
        public ObservableCollection<IFilterDescriptor> FilterDescriptors
        {
            get
            {
                if (null == m_filterDescriptors)
                {
                    m_filterDescriptors = new ObservableCollection<IFilterDescriptor>();
                    m_filterDescriptors.CollectionChanged += (s, e) =>
                    {
                        foreach (IFilterDescriptor d in e.NewItems ?? new IFilterDescriptor[0])
                            d.PropertyChanged += (o, a) => ApplyFilter();
                        ApplyFilter();
                    };
                }
                return m_filterDescriptors;
            }
        }

        private void ApplyFilter()
        {
            ICollectionView view = CollectionViewSource.GetDefaultView(ItemsSource ?? Items);
            Type itemType = ItemsSource?.GetType().GetInterfaces().Concat(new[] { ItemsSource.GetType() })
                .Where(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                .Select(t => t.GetGenericArguments()[0]).FirstOrDefault();
            if (view == null || itemType == null)
                return;
            ParameterExpression item = Expression.Parameter(itemType, "item");
            Expression all = m_filterDescriptors.Select(d => d.CreateFilterExpression(item)).Aggregate((Expression)Expression.Constant(true), Expression.AndAlso);
            Delegate predicate = Expression.Lambda(all, item).Compile();
            view.Filter = o => (bool)predicate.DynamicInvoke(o);
        }
    }
}

namespace Telerik.Windows.Controls
{
    public partial class GridViewColumn
    {
        public GridViewLength Width { get; set; }
        public bool IsReadOnly { get; set; }
    }

    public class GridViewBoundColumnBase : GridViewColumn
    {
        // Held as an object, so a column loads where WPF's assemblies don't (Mono) and the chooser's search runs there.
        private object m_dataMemberBinding;

        public Binding DataMemberBinding { get => (Binding)m_dataMemberBinding; set => m_dataMemberBinding = value; }
        public Type DataType { get; set; }
    }

    public class GridViewDataColumn : GridViewBoundColumnBase { }

    public class GridViewCheckBoxColumn : GridViewBoundColumnBase
    {
        public bool AutoSelectOnEdit { get; set; }
        public GridViewEditTriggers EditTriggers { get; set; }
    }

    public enum GridViewEditTriggers { Default, CellClick, CurrentCellClick, F2, TextInput, None }

    public enum GridViewLengthUnitType { Auto, Pixel, SizeToCells, SizeToHeader, Star }

    public struct GridViewLength
    {
        public GridViewLength(double value, GridViewLengthUnitType unitType)
        {
            Value = value;
            UnitType = unitType;
        }

        public double Value { get; }
        public GridViewLengthUnitType UnitType { get; }
    }

    public class GridViewAutoGeneratingColumnEventArgs : EventArgs
    {
        public GridViewAutoGeneratingColumnEventArgs(ItemPropertyInfo itemPropertyInfo, GridViewColumn column)
        {
            ItemPropertyInfo = itemPropertyInfo;
            Column = column;
        }

        public ItemPropertyInfo ItemPropertyInfo { get; }
        public GridViewColumn Column { get; set; }
        public bool Cancel { get; set; }
    }

}

namespace Telerik.Windows.Controls.GridView
{
    public enum SortingState { None, Ascending, Descending }

    public class GridViewSortingEventArgs : EventArgs
    {
        public GridViewColumn Column { get; set; }
        public SortingState OldSortingState { get; set; }
        public SortingState NewSortingState { get; set; }
        public bool Cancel { get; set; }
    }
}

namespace Telerik.Windows.Data
{
    public interface IFilterDescriptor : INotifyPropertyChanged
    {
        Expression CreateFilterExpression(Expression instance);
    }

    public enum FilterCompositionLogicalOperator { And, Or }

    public enum FilterOperator { IsEqualTo, IsNotEqualTo, Contains }

    public abstract class FilterDescriptorBase : IFilterDescriptor
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        public Expression CreateFilterExpression(Expression instance) => CreateFilterExpression((ParameterExpression)instance);

        protected virtual Expression CreateFilterExpression(ParameterExpression parameterExpression) => Expression.Constant(true);
    }

    public abstract class OperatorValueFilterDescriptorBase : FilterDescriptorBase
    {
        /// <summary>The value of a descriptor that filters nothing: a composite leaves it out.</summary>
        public static readonly object UnsetValue = new object();

        private object m_value = UnsetValue;

        public FilterOperator Operator { get; set; }

        public object Value
        {
            get => m_value;
            set { m_value = value; OnPropertyChanged(nameof(Value)); }
        }

        public bool IsActive => UnsetValue != m_value;
    }

    /// <summary>A member compared with the value: equal, not equal, or (as text, ignoring case) containing it.</summary>
    public class FilterDescriptor : OperatorValueFilterDescriptorBase
    {
        public FilterDescriptor(string member, FilterOperator filterOperator, object filterValue)
        {
            Member = member;
            Operator = filterOperator;
            Value = filterValue;
        }

        public string Member { get; set; }
        public Type MemberType { get; set; }

        protected override Expression CreateFilterExpression(ParameterExpression parameterExpression)
        {
            if (!IsActive)
                return Expression.Constant(true);
            Expression member = Expression.Convert(Expression.PropertyOrField(parameterExpression, Member), typeof(object));
            Func<object, bool> test;
            if (FilterOperator.Contains == Operator)
            {
                string text = Convert.ToString(Value) ?? string.Empty;
                test = v => null != v && 0 <= Convert.ToString(v).IndexOf(text, StringComparison.OrdinalIgnoreCase);
            }
            else
            {
                object value = Value;
                test = FilterOperator.IsEqualTo == Operator ? (Func<object, bool>)(v => Equals(v, value)) : v => !Equals(v, value);
            }
            return Expression.Invoke(Expression.Constant(test), member);
        }
    }

    /// <summary>Its active descriptors joined by And or Or; with none active it lets everything through.</summary>
    public class CompositeFilterDescriptor : FilterDescriptorBase
    {
        public FilterCompositionLogicalOperator LogicalOperator { get; set; }

        public Collection<IFilterDescriptor> FilterDescriptors { get; } = new Collection<IFilterDescriptor>();

        protected override Expression CreateFilterExpression(ParameterExpression parameterExpression)
        {
            Expression[] parts = FilterDescriptors.Where(d => !(d is OperatorValueFilterDescriptorBase o) || o.IsActive).Select(d => d.CreateFilterExpression(parameterExpression)).ToArray();
            if (0 == parts.Length)
                return Expression.Constant(true);
            return parts.Aggregate(FilterCompositionLogicalOperator.Or == LogicalOperator ? (Func<Expression, Expression, Expression>)Expression.OrElse : Expression.AndAlso);
        }
    }
}

namespace Telerik.Windows.Automation.Peers
{
    public enum AutomationMode { Disabled, Basic, Advanced, FastProviders }

    public static class AutomationManager
    {
        public static AutomationMode AutomationMode { get; set; } = AutomationMode.Advanced;
    }
}
