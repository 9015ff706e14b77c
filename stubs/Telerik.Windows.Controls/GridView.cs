// Stand-in for the Telerik UI for WPF grid (Telerik.Windows.Controls.GridView): RadGridView with columns generated from
// the items' public properties (headers from their [Display] names), a sort list that sorts the items' view, selection,
// and the row-loaded event with its row types, on WPF's ListBox.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Telerik.Windows.Controls.GridView;

namespace Telerik.Windows.Controls
{
    public partial class RadGridView : ListBox
    {
        public ObservableCollection<GridViewColumn> Columns { get; } = new ObservableCollection<GridViewColumn>();

        public ObservableCollection<ColumnSortDescriptor> SortDescriptors { get; } = new ObservableCollection<ColumnSortDescriptor>();

        public bool AutoGenerateColumns { get; set; } = true;

        public event EventHandler<RowLoadedEventArgs> RowLoaded;

        public RadGridView()
        {
            SortDescriptors.CollectionChanged += (s, e) => ApplySort();
        }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            if (AutoGenerateColumns && newValue != null)
            {
                Type itemType = newValue.GetType().GetInterfaces().Concat(new[] { newValue.GetType() })
                    .Where(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(System.Collections.Generic.IEnumerable<>))
                    .Select(t => t.GetGenericArguments()[0]).FirstOrDefault();
                if (itemType != null && Columns.Count == 0)
                {
                    foreach (PropertyInfo p in itemType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                        .Where(p => p.GetCustomAttribute<DisplayAttribute>()?.GetAutoGenerateField() != false))
                        AddGeneratedColumn(p, p.GetCustomAttribute<DisplayAttribute>()?.GetName() ?? p.Name);
                }
            }
            ApplySort();
        }

        private void ApplySort()
        {
            ICollectionView view = CollectionViewSource.GetDefaultView(ItemsSource ?? Items);
            if (view == null)
                return;
            view.SortDescriptions.Clear();
            foreach (ColumnSortDescriptor d in SortDescriptors.Where(d => d.Column != null))
                view.SortDescriptions.Add(new SortDescription(d.Column.UniqueName, d.SortDirection));
        }

        protected override DependencyObject GetContainerForItemOverride() => new GridViewRow();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is GridViewRowItem;

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            var row = (GridViewRowItem)element;
            var cells = new StackPanel { Orientation = Orientation.Horizontal };
            foreach (GridViewColumn c in Columns)
            {
                var cell = new TextBlock { MinWidth = 60, Margin = new Thickness(2, 0, 8, 0) };
                cell.SetBinding(TextBlock.TextProperty, new Binding(c.UniqueName));
                cells.Children.Add(cell);
            }
            row.Content = cells;
            RowLoaded?.Invoke(this, new RowLoadedEventArgs(row, item));
        }
    }
}

namespace Telerik.Windows.Controls
{
    public partial class GridViewColumn
    {
        public string UniqueName { get; set; }
        public object Header { get; set; }
    }
}

namespace Telerik.Windows.Controls.GridView
{
    public class ColumnSortDescriptor
    {
        public GridViewColumn Column { get; set; }
        public ListSortDirection SortDirection { get; set; }
    }

    /// <summary>A row of the grid: data rows, the header row and the new-item row.</summary>
    public class GridViewRowItem : ListBoxItem { }

    public class GridViewRow : GridViewRowItem { }

    public class GridViewHeaderRow : GridViewRowItem { }

    public class GridViewNewRow : GridViewRowItem { }

    public class RowLoadedEventArgs : EventArgs
    {
        public RowLoadedEventArgs(GridViewRowItem row, object dataElement)
        {
            Row = row;
            DataElement = dataElement;
        }

        public GridViewRowItem Row { get; }
        public object DataElement { get; }
    }
}
