using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.UI.Properties;

namespace Bentley.Connect.Advisor.UI.Controls
{
    /// <summary>
    /// Interaction logic for ComboBoxSimple.xaml
    /// </summary>
    public partial class ComboBoxSimple : UserControl
    {
        /// <summary>
        /// Actual items of the combo box, observable collection.
        /// </summary>
        private ObservableCollection<FilterItem> actualItems = new ObservableCollection<FilterItem>();

        /// <summary>
        /// Gets or sets actual items of the combo box.
        /// </summary>
        public ObservableCollection<FilterItem> ActualItems
        {
            // The ListView binds to this collection by name, so it is only ever changed in place.
            // It is never replaced, and the view keeps tracking it.
            get { return actualItems; }
            private set { actualItems = value; }
        }

        /// <summary>
        /// Gets or sets header of the combo box.
        /// </summary>
        public string Header
        {
            get
            {
                return this.textBlock_Header.Text;
            }
            set
            {
                this.textBlock_Header.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether has separated or not.
        /// </summary>
        public bool HasSeparator
        {
            get
            {
                return this.separator.Visibility == Visibility.Visible;
            }

            set
            {
                this.separator.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show on initialize.
        /// </summary>
        public bool ShowOnInitialize
        {
            get { return m_showOnInitialize; }
            set { m_showOnInitialize = value; }
        }

        /// <summary>
        /// Gets a value indicating whether is all selected.
        /// </summary>
        public bool IsAllSelected
        {
            get
            {
                // An empty list counts as all selected, because no item is unselected.
                return !(from item in ActualItems where !item.IsSelected select item).Any();
            }
        }

        /// <summary>
        /// Gets a value indicating whether is none selected.
        /// </summary>
        public bool IsNoneSelected
        {
            get
            {
                // An empty list reports false here, so IsAllSelected and IsNoneSelected are never
                // both true for the same list.
                if (ActualItems == null || ActualItems.Count == 0)
                {
                    return false;
                }

                return !(from item in ActualItems where item.IsSelected select item).Any();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show on initialize.
        /// </summary>
        private bool m_showOnInitialize = true;

        /// <summary>
        /// Event handler for selection changed.
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxSimple" /> class.
        /// </summary>
        public ComboBoxSimple()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Update select all check box.
        /// </summary>
        public void UpdateSelectAllCheckBox()
        {
            // The box has three states: true when every item is selected, false when none is, and
            // null for a mix. All is tested first, so an empty list leaves the box checked.
            if (IsAllSelected)
            {
                this.checkBox_SelectAll.IsChecked = true;
                return;
            }
            else if (IsNoneSelected)
            {
                this.checkBox_SelectAll.IsChecked = false;
                return;
            }

            // A mixed selection sets null, which shows the box as indeterminate.
            this.checkBox_SelectAll.IsChecked = null;
        }

        /// <summary>
        /// Select all items.
        /// </summary>
        public void SelectAll()
        {
            // Setting IsSelected raises PropertyChanged, which refreshes the bound item
            // checkboxes. SelectionChanged is not raised here; only the click handlers raise it.
            foreach (var item in from item in ActualItems where !item.IsSelected select item)
            {
                item.IsSelected = true;
            }

            UpdateSelectAllCheckBox();
        }

        /// <summary>
        /// Unselect all items.
        /// </summary>
        public void UnSelectAll()
        {
            foreach (var item in from item in ActualItems where item.IsSelected select item)
            {
                item.IsSelected = false;
            }

            UpdateSelectAllCheckBox();
        }

        /// <summary>
        /// Initialize list.
        /// </summary>
        /// <param name="filterItems">list of filter items.</param>
        public void Initialize(List<FilterItem> filterItems)
        {
            try
            {
                // Cleared first so that a repeat call replaces the items instead of appending to
                // them, and an empty input leaves nothing behind.
                this.ActualItems.Clear();

                // The control is hidden only when ShowOnInitialize is on. When it is off,
                // visibility is left as the caller set it.
                if (m_showOnInitialize && (filterItems == null || filterItems.Count == 0))
                {
                    this.Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }

                foreach (FilterItem item in filterItems)
                {
                    // Items tagged NoTag or NoRegion go to the front. When several match, each is
                    // inserted at index 0, so the last one processed ends up first.
                    if (item.Tag.Equals(Properties.Resources.NoTag) || item.Tag.Equals(Properties.Resources.NoRegion))
                    {
                        this.ActualItems.Insert(0, item);
                    }
                    else
                    {
                        this.ActualItems.Add(item);
                    }
                }

                UpdateSelectAllCheckBox();

                if (m_showOnInitialize)
                {
                    this.Visibility = System.Windows.Visibility.Visible;
                }
            }
            catch (Exception e)
            {
                CALogger.Instance.Error("ComboBoxSimple Initialize", e);
            }
        }

        /// <summary>
        /// Initialize items with default selection.
        /// </summary>
        /// <param name="commonItems">Dictionary of items.</param>
        /// <param name="defaultSelection">Default select items.</param>
        public void Initialize(Dictionary<string, List<CommonItem>> commonItems, List<string> defaultSelection = null)
        {
            try
            {
                // Keys are sorted so the list order does not depend on dictionary order. List.Sort
                // on strings uses the current culture's comparison.
                List<string> keys = commonItems.Keys.ToList();
                keys.Sort();
                if (defaultSelection == null)
                {
                    // A null default selection selects every key. An empty list, by contrast,
                    // selects none.
                    defaultSelection = keys;
                }

                List<FilterItem> filterItems = new List<FilterItem>();
                foreach (string key in keys)
                {
                    // A selected key starts with CurrentCount equal to TotalCount, and an
                    // unselected one with zero. For example, a key with 5 items gives 5 and 5 when
                    // selected, and 0 and 5 otherwise.
                    bool isCurrentItemSelected = defaultSelection.Contains(key);

                    filterItems.Add(new FilterItem()
                    {
                        Tag = key,
                        IsSelected = isCurrentItemSelected,
                        Content = key,
                        TotalCount = commonItems[key].Count,
                        CurrentCount = isCurrentItemSelected ? commonItems[key].Count : 0,
                        ShowCounts = true
                    });
                }

                Initialize(filterItems);
            }
            catch (Exception e)
            {
                CALogger.Instance.Error("ComboBoxSimple Initialize", e);
            }
        }

        /// <summary>
        /// Update current totals for items.
        /// </summary>
        /// <param name="commonItems">List of common items.</param>
        public void UpdateCurrentTotals(Dictionary<string, List<CommonItem>> commonItems)
        {
            try
            {
                // A tag missing from commonItems gets a count of 0, so the item stays listed.
                // TotalCount is left unchanged.
                foreach (var item in this.ActualItems)
                {
                    int count = 0;
                    if (commonItems.ContainsKey(item.Tag))
                    {
                        count = commonItems[item.Tag].Count;
                    }

                    item.CurrentCount = count;
                }
            }
            catch (Exception e)
            {
                CALogger.Instance.Error("ComboBoxSimple UpdateCurrentTotals", e);
            }
        }

        /// <summary>
        /// Check box list view event click.
        /// </summary>
        /// <param name="sender">Sender check box.</param>
        /// <param name="e">Event handlers.</param>
        private void checkBox_listview_Click(object sender, RoutedEventArgs e)
        {
            FilterItem changedItem;
            try
            {
                // WPF toggles IsChecked before raising Click, and the TwoWay binding has already
                // pushed it into IsSelected. The select-all box therefore reflects the new state.
                this.UpdateSelectAllCheckBox();

                CheckBox changedCheckBox = (CheckBox)sender;
                // The item is matched by Content against the checkbox Tag, both bound to Content.
                // If two items share the same Content, the first one is taken.
                changedItem = this.ActualItems.Where(item => item.Content.Equals(changedCheckBox.Tag.ToString())).FirstOrDefault();
                changedItem.ComboBoxName = NameOfComboBox(this.Name);

                // Here the sender is the changed FilterItem, but in checkBox_SelectAll_Click it is
                // this control. Handlers must therefore accept both.
                if (this.SelectionChanged != null)
                {
                    //Invoke the SelectionChanged Event
                    this.SelectionChanged(changedItem, e);
                }
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("comboBoxSimple checkBox_listview_Click", ex);
            }
        }

        /// <summary>
        /// Return Name of ComboBoxs containing the string (ComboBoxListHeader,ComboBoxCategory....)
        /// </summary>
        /// <param name="ComboBoxName">ComboBox Name containing the string</param>
        /// <returns> returns exact name of ComboxBox </returns>
        private string NameOfComboBox(string ComboBoxName)
        {
            // Maps the control's x:Name to a feature label. Names are compared ignoring case, and
            // any other name gives "Filter".
            if (ComboBoxName.Equals("comboBox_FilterByRegion", StringComparison.CurrentCultureIgnoreCase))
            {
                return Constants.Filter_By_Region;
            }
            else if (ComboBoxName.Equals("comboBox_FilterByContent", StringComparison.CurrentCultureIgnoreCase))
            {
                return Constants.Filter_By_Content;
            }
            else if (ComboBoxName.Equals("comboBox_FilterByCategory", StringComparison.CurrentCultureIgnoreCase))
            {
                return Constants.Filter_By_Category;
            }
            else if (ComboBoxName.Equals("comboBox_FilterByLanguage", StringComparison.CurrentCultureIgnoreCase))
            {
                return Constants.Filter_By_Language;
            }
            return "Filter";
        }

        /// <summary>
        /// Check box list view event mouse right button down.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event handlers.</param>
        private void checkBox_listview_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the right-button press as handled stops it from reaching the checkbox and
            // the list item.
            e.Handled = true;
        }

        /// <summary>
        /// Check box select all click event.
        /// </summary>
        /// <param name="sender">Check box Select All.</param>
        /// <param name="e">Event handlers.</param>
        private void checkBox_SelectAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CheckBox currentCheckBox = (CheckBox)sender;
                string comboBoxName = NameOfComboBox(this.Name);
                // No separator is added. For an unmatched control name with content "All", the
                // result is "FilterAll".
                string FeatureName = comboBoxName + currentCheckBox.Content.ToString();
                // A user click on this two-state box leaves IsChecked true or false. Clicking from
                // the indeterminate state gives false, so that click unselects every item.
                Utilities.MarkFeature(FeatureName, currentCheckBox.IsChecked.Value.ToString(), FeatureTracking.FilterComboboxClicked);
                if (this.checkBox_SelectAll.IsChecked == true)
                {
                    this.SelectAll();
                }
                else if (this.checkBox_SelectAll.IsChecked == false)
                {
                    this.UnSelectAll();
                }

                if (this.SelectionChanged != null)
                {
                    //Invoke the SelectionChanged Event
                    this.SelectionChanged(this, e);
                }
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("comboBoxSimple checkBox_SelectAll_Click", ex);
            }
        }

        /// <summary>
        /// Event called when request for bring into view.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event handlers.</param>
        private void RequestBringIntoViewHandler(object sender, RoutedEventArgs e)
        {
            // disable scrolling checkboxes into view when they are selected and the list box is scrolled with the scroll bar
            e.Handled = true;
        }
    }
}
