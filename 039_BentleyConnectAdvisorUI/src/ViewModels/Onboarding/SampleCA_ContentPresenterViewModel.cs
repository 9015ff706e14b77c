    /*
     * Supplies an onboarding panel with a fixed list of sample live-webinar events for one sample
     * product, and loads them the first time the view reads ContentList. Reading ContentList while
     * it is empty and no load is running calls LoadData. LoadData sets IsLoading, hides the
     * content and queues GetContentAsync on the thread pool. GetContentAsync builds and sorts the
     * items through InitList, then either publishes them as a new ContentList with the content
     * visible or sets HasError. Changing ContentType empties the list, picks the display member
     * path and raises a ContentList change, so the next read starts a fresh load.
     */
    using System;
    using System.Collections.Generic;
    using Bentley.Connect.Advisor.UI.Productivity;
    using Bentley.Connect.Advisor.UI.Helpers;
    using Bentley.Connect.Advisor.UI.Common;
    using Bentley.Connect.Advisor.Entity;
    using Bentley.Connect.Advisor.Entity.Enums;
    using Bentley.Connect.Advisor.Business.Common;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Runtime.CompilerServices;
    using Bentley.Connect.SmartAdvisor.UI.Properties;
    namespace Bentley.Connect.Advisor.UI.ViewModels.Onboarding
    {
        public class SampleCA_ContentPresenterViewModel : ViewModelBase
        {

            private string m_Feature = string.Empty;
            private SortType m_sortByType = SortType.SortByCustomExpr;
            private string _contentType;
            private bool _isLoading;
            private Visibility _contentVisibility;
            private bool _hasError;
            private object _selectedProduct;
            private ObservableCollection<CommonItem> _contentList = new ObservableCollection<CommonItem>();
            private ObservableCollection<object> _productList = new ObservableCollection<object>();
            /// <summary>
            /// Recreated by each GetContentAsync call; InitList completes it so that the final
            /// await in GetContentAsync returns.
            /// </summary>
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            private string _displayMemberPath = "displayname";

            public SampleCA_ContentPresenterViewModel()
            {
                // This is an anonymous object, so its values can be read by property name only,
                // for example by data binding or by reflection as in GetProperty.
                _productList.Add(new { ProductName = "Microstation", ProductId = "1000", ReleaseLabel = "Connect Edition", VersionId = "", Name = "Microstation" });

                // A non-null starting value, so the first read of ContentList triggers a load
                // without ContentType ever being set.
                _contentType = "LiveWebinars";
            }

            public string ContentType
            {
                get => _contentType;
                set
                {
                    // Null and unchanged values are ignored, so assigning the same content type
                    // again keeps the loaded items.
                    if (value != null && value != _contentType)
                    {
                        _contentType = value;
                        _contentList.Clear();
                        SetDisplayMemberPath(value);
                        // Raising ContentList after clearing makes the bound view read the getter
                        // again. The getter finds the list empty and starts a load for the new
                        // type.
                        RaisePropertyChanged("ContentList");
                    }
                }
            }

            public ObservableCollection<CommonItem> ContentList
            {
                get
                {
                    // The load runs only when the list is empty, a content type is set and no load
                    // is in progress, so repeated reads during a load queue no extra tasks. If a
                    // load ends with no items, the list stays empty and the next read tries again.
                    if (_contentList.Count == 0)
                        if (_contentType != null)
                            if (!_isLoading)
                            {
                                LoadData();
                            }

                    return _contentList;
                }
                set
                {
                    // A different non-null collection replaces the old one, and the view is
                    // notified so it rebinds to the new instance.
                    if (value != null && value != _contentList)
                    {
                        _contentList = value;
                        RaisePropertyChanged("ContentList");
                    }
                }
            }

            public ObservableCollection<object> ProductList
            {
                get => _productList;
                set
                {
                    if (value != null)
                    {
                        _productList = value;

                        // The selection follows the new list: its first entry, or null for an
                        // empty list. A null list is ignored, and the list and selection stay as
                        // they were.
                        if (value.Count > 0)
                        {
                            _selectedProduct = _productList[0];
                        }
                        else
                        {
                            _selectedProduct = null;
                        }
                    }
                }
            }

            public bool IsLoading
            {
                get => _isLoading;
                set
                {
                    if (_isLoading != value)
                    {
                        _isLoading = value;
                        RaisePropertyChanged("IsLoading");
                    }
                }
            }

            public Visibility ContentVisibility
            {
                get => _contentVisibility;
                set
                {
                    if (_contentVisibility != value)
                    {
                        _contentVisibility = value;
                        RaisePropertyChanged("ContentVisibility");
                    }
                }
            }

            public bool HasError
            {
                get => _hasError;
                set
                {
                    if (_hasError != value)
                    {
                        _hasError = value;
                        RaisePropertyChanged("HasError");
                    }
                }
            }

            public object SelectedProduct
            {
                get => _selectedProduct;
                set
                {
                    _selectedProduct = value;
                }
            }

            public string DisplayMemberPath
            {
                get => _displayMemberPath;
                set => _displayMemberPath = value;
            }

            /// <summary>
            /// Ordinal, case-sensitive match: only exactly "Learning" selects "brandname". Any
            /// other type, such as "LiveWebinars", uses "displayname".
            /// </summary>
            private void SetDisplayMemberPath(string contentType)
            {
                if (contentType.Equals("Learning"))
                {
                    DisplayMemberPath = "brandname";
                }
                else
                {
                    DisplayMemberPath = "displayname";
                }
            }

            private void LoadData(bool isClearListRequired = false)
            {
                // With isClearListRequired true, the current items are dropped first, so the
                // empty-list check below passes and the list reloads.
                if (isClearListRequired)
                {
                    _contentList.Clear();
                }

                if (_contentList.Count == 0)
                    if (ContentType != null)
                        if (!_isLoading)
                        {
                            // The flags are set before the task is queued, so ContentList reads
                            // made while the task runs see IsLoading and start no other load.
                            IsLoading = true;
                            ContentVisibility = Visibility.Collapsed;
                            HasError = false;

                            // The work runs on a thread pool thread; LoadData returns without
                            // waiting for it.
                            Task.Run(async() =>
                            {
                                await GetContentAsync();
                            }
                            );
                        }
            }
            
            private async Task GetContentAsync()
            {
                // A fresh source for each call, so a result set during an earlier load cannot
                // complete this call's await.
                tcs = new System.Threading.Tasks.TaskCompletionSource<bool>();
                var AdvisorContentDetailsTask = tcs.Task;

                ObservableCollection<CommonItem> newItems = InitList();

                // An empty result, from a null ContentType or an exception in InitList, is shown
                // as an error and the content stays collapsed.
                if (newItems.Count > 0)
                {
                    IsLoading = false;
                    ContentVisibility = Visibility.Visible;
                    HasError = false;
                    // Assigned after the flags and through the setter, so the view is told about
                    // the new collection.
                    ContentList = newItems;
                }
                else
                {
                    IsLoading = false;
                    ContentVisibility = Visibility.Collapsed;
                    HasError = true;
                }

                // Returns once InitList has set the result.
                await AdvisorContentDetailsTask;
            }

            /// <summary>
            /// Returns an empty collection rather than null when ContentType is null or when a step
            /// fails, so callers only check Count.
            /// </summary>
            private ObservableCollection<CommonItem> InitList()
            {
                ObservableCollection<CommonItem> obsList = new ObservableCollection<CommonItem>();
                try
                {
                    if (ContentType != null)
                    {
                        tcs.SetResult(true);

                        string ProductName = "Microstation";

                        m_Feature = ProductName + "_LiveWebinars";

                        List<CommonItem> commonItemList = new List<CommonItem>();

                        // Dates are offsets from the current time, so the sample events always lie
                        // ahead. For example, 1.5 days adds 36 hours and 2.7 days adds 64.8 hours.
                        EventItem d1 = CreateItem(Resources.Onboarding_Event_Title1, DateTime.Now.AddDays(1));
                        EventItem d2 = CreateItem(Resources.Onboarding_Event_Title2, DateTime.Now.AddDays(1.5));
                        EventItem d3 = CreateItem(Resources.Onboarding_Event_Title3, DateTime.Now.AddDays(2.7));
                        EventItem d4 = CreateItem(Resources.Onboarding_Event_Title4, DateTime.Now.AddDays(3));
                        EventItem d5 = CreateItem(Resources.Onboarding_Event_Title5, DateTime.Now.AddDays(4.2));
                        commonItemList.Add(d1);
                        commonItemList.Add(d2);
                        commonItemList.Add(d3);
                        commonItemList.Add(d4);
                        commonItemList.Add(d5);

                        obsList.Clear();
                        // Ordered by m_sortByType, which stays SortByCustomExpr because nothing in
                        // this class changes it.
                        obsList.AddRange(Advisor.UI.Helpers.Sorting.Sort(m_sortByType, commonItemList));
                    }
                }
                catch (Exception e)
                {
                    // The exception is logged and swallowed, and the list as built so far is
                    // returned.
                    Logger.Error("error", e);
                }

                return obsList;
            }

            /// <summary>
            /// Copies the title into both Title and RestrictedTitle, and sets only those two and
            /// Date.
            /// </summary>
            private EventItem CreateItem(string title, DateTime date)
            {
                EventItem items = new EventItem();

                items.Title = title;
                items.RestrictedTitle = title;
                items.Date = date;

                return items;
            }

            /// <summary>
            /// Reads a named property by reflection, which also works for anonymous objects such as
            /// the ProductList entry. A null object gives string.Empty.
            /// </summary>
            private string GetProperty(dynamic obj, string propertyName)
            {
                if (obj != null)

                    try
                    {
                        // For a missing property, GetProperty returns null and GetValue then
                        // throws. The catch turns that, and any other failure, into string.Empty.
                        // A null property value also comes back as an empty string from
                        // Convert.ToString.
                        return Convert.ToString(obj.GetType().GetProperty(propertyName).GetValue(obj, null));
                    }
                    catch (Exception)
                    {
                        return string.Empty;
                    }
                else
                    return string.Empty;
            }
        }
    }
