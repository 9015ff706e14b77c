// Written from its callers (the news reader and the advisor view): a filter list of check items, one per category,
// region, language or content type, with totals of the items in each.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using Bentley.Connect.Advisor.Entity;

namespace Bentley.Connect.Advisor.UI.Controls
{
    public class FilterControl : HeaderedItemsControl
    {
        public FilterControl()
        {
            ActualItems = new ObservableCollection<FilterItem>();
            ItemsSource = ActualItems;
        }

        /// <summary>The filter's kind, e.g. Constants.Filter_By_Content.</summary>
        public string Type { get; set; }

        public ObservableCollection<FilterItem> ActualItems { get; }

        public bool IsAllSelected => ActualItems.All(item => item.IsSelected);

        public bool IsNoneSelected => !ActualItems.Any(item => item.IsSelected);

        /// <summary>One item per key, with its item count; only the default keys are selected where they are given.</summary>
        public void Initialize(Dictionary<string, List<CommonItem>> commonItems, List<string> defaultSelected)
        {
            Initialize(commonItems.Select(pair => new FilterItem
            {
                Content = pair.Key,
                InternalContent = pair.Key,
                Tag = pair.Key,
                TotalCount = pair.Value.Count,
                CurrentCount = pair.Value.Count,
                IsSelected = defaultSelected == null || defaultSelected.Contains(pair.Key)
            }).ToList());
        }

        public void Initialize(List<FilterItem> filterItems)
        {
            ActualItems.Clear();
            foreach (FilterItem item in filterItems)
            {
                item.ComboBoxName = Name;
                ActualItems.Add(item);
            }
        }

        public void SelectAll()
        {
            foreach (FilterItem item in ActualItems)
                item.IsSelected = true;
        }

        /// <summary>Sets each item's current count from the items now shown under its key.</summary>
        public void UpdateCurrentTotals(Dictionary<string, List<CommonItem>> commonItems)
        {
            foreach (FilterItem item in ActualItems)
                item.CurrentCount = commonItems.TryGetValue(item.Tag, out List<CommonItem> items) ? items.Count : 0;
        }
    }
}
