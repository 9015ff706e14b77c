/*
 * Supplies a view with a list of content items for the current ContentType, loaded lazily on a
 * background task. Reading ContentList while it is empty starts LoadData, which under a lock marks
 * the view model as loading and runs GetContentAsync. That in turn calls InitList to fetch and
 * sort items through a content factory, reading from the cache or from PaaS depending on the
 * cached feed's age. It then publishes either the list or an error message. Commands reload the
 * list, report product selection, and open a clicked item through ScriptingHelper using the
 * feature name recorded by the last load.
 */
using Bentley.Connect.Advisor.UI.Common;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.UI.ConnectAdvisorReader;
using Bentley.Connect.Advisor.UI.Helpers;
using Bentley.Connect.Advisor.UI.Models;
using Bentley.Connect.Advisor.UI.Views;
using Bentley.Connect.Client.Framework;
using Common.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Bentley.Connect.Advisor.UI.ViewModels
{
    public class CA_ContentPresenterViewModel:ViewModelBase
    {
        private static readonly ILog s_logger = LogManager.GetLogger(typeof(CA_ContentPresenterViewModel));
        /// <summary>
        /// Current content type; changing it clears the list and drives which content factory,
        /// display member and error message apply.
        /// </summary>
        string _contentType;
        bool _isLoading;
        System.Windows.Visibility _contentVisibility;
        bool _hasError;
        List<CallingProductInformation> _productList = new List<CallingProductInformation>();
        CallingProductInformation _selectedProduct;
        string _displayMemberPath;
        /// <summary>
        /// Position in ProductList of the product marked Selected, set by the ProductList setter.
        /// </summary>
        int _selectedIndexPath;

        /// <summary>
        /// Used by OnTitleClicked to open videos and event links.
        /// </summary>
        public ScriptingHelper scriptingHelper = new ScriptingHelper();
        /// <summary>
        /// Feature name recorded by the last InitList and passed along when a SharePoint item is
        /// opened.
        /// </summary>
        string m_Feature = string.Empty;
        public static VideoWindow videoWindow = null;
        /// <summary>
        /// Replaced at the start of each GetContentAsync and completed inside InitList once
        /// ContentType is non-null; GetContentAsync awaits it before finishing.
        /// </summary>
        TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
        /// <summary>
        /// Makes LoadData's check-and-start step atomic, so two callers that both see an empty list
        /// cannot both start a fetch.
        /// </summary>
        private readonly object m_loadLock = new object();
        ObservableCollection<CommonItem> _contentList = new ObservableCollection<CommonItem>();
        private Entity.Enums.SortType m_sortByType = Entity.Enums.SortType.MostRecent;
        public string ContentType
        {
            get
            {
                return _contentType;
            }
            set
            {
                // Null and unchanged values are ignored, so setting the same type does not wipe
                // the list.
                if (value != null && value != _contentType)
                {
                    _contentType = value;
                    _contentList.Clear();
                    SetDisplayMemberPath(value);
                    // Raising ContentList makes the view read the getter again; since the list is
                    // now empty, that read starts a load for the new type.
                    RaisePropertyChanged("ContentList");
                }
            }
        }

        public ObservableCollection<CommonItem> ContentList
        {
            get
            {
                // Reading the getter has a side effect: an empty list with a known type and no
                // load in progress starts LoadData on the thread pool. The collection returned at
                // once is still the empty one.
                if (_contentList.Count == 0 && _contentType !=null && !_isLoading)
                {
                    Task t = Task.Run(() =>
                   {
                       LoadData();
                       return;
                   });
                }
                return _contentList;
            }
            set
            {
                if (value != null && value != _contentList)
                {
                    _contentList = value;
                    RaisePropertyChanged("ContentList");
                }
            }
        }


        public ICommand FetchContentCommand
        {
            get
            {
                // A new command object is built on every read of the property.
                return new RelayCommand<object>((obj) =>
                {
                    // Clears the list first so the reload happens even if items are shown; if a
                    // load is already running, the list is cleared but no new fetch starts.
                    LoadData(true);
                });
            }
        }


        public List<CallingProductInformation> ProductList
        {
            get
            {
                return _productList;
            }
            set
            {
                if (value != null)
                {
                    _productList = value;
                    if (value.Count > 0)
                    {
                        // Needs at least one product marked Selected; that product's Index is used
                        // as a position in the list. Example: with Index values 0, 1, 2 and the
                        // second one selected, SelectedIndexPath becomes 1 and _selectedProduct is
                        // _productList[1].
                        SelectedIndexPath = ProductList.Find(i => i.Selected).Index;
                        _selectedProduct = _productList[SelectedIndexPath];
                    }
                    else
                    {
                        // With no products there is no selection, and GetErrorMessageText reports
                        // that no product is installed.
                        _selectedProduct = null;
                    }
                    RaisePropertyChanged("ProductList");
                }
            }
        }

        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                if (_isLoading != value)
                {
                    _isLoading = value;
                    RaisePropertyChanged("IsLoading");
                }
            }
        }

        public System.Windows.Visibility ContentVisibility
        {
            get
            {
                return _contentVisibility;
            }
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
            get
            {
                return _hasError;
            }
            set
            {
                if (_hasError != value)
                {
                    _hasError = value;
                    RaisePropertyChanged("HasError");
                }
            }
        }



        /// <summary>
        /// Plain setter with no change notification; OnSelectedProductChanged writes the field
        /// directly.
        /// </summary>
        public CallingProductInformation SelectedProduct
        {
            get
            {
                return _selectedProduct;
            }
            set
            {
                _selectedProduct = value;
            }
        }

        public string DisplayMemberPath
        {
            get
            {
                return _displayMemberPath;
            }
            set
            {
                _displayMemberPath = value;
            }
        }

        public int SelectedIndexPath
        {
            get
            {
                return _selectedIndexPath;
            }
            set
            {
                _selectedIndexPath = value;
            }
        }
        
        private static UserInfo UserDetails { get; set; }
        string m_ErrorMessageText;
        public string ErrorMessageText
        {
            get
            {
                return m_ErrorMessageText;
            }
            set
            {
                // A null message is ignored, so the previous text stays.
                if (value != null)
                {
                    m_ErrorMessageText = value;
                    RaisePropertyChanged("ErrorMessageText");
                }
            }
        }

        private void SetDisplayMemberPath(string contentType)
        {
            // Ordinal, case-sensitive comparison: only exactly "Learning" shows BrandName; every
            // other type shows DisplayName.
            if (contentType.Equals("Learning"))
            {
                DisplayMemberPath = "BrandName";
            }
            else
            {
                DisplayMemberPath = "DisplayName";
            }
        }


        public CA_ContentPresenterViewModel()
        {
        }

        private void LoadData(bool isClearListRequired = false)
        {
            // Clearing happens outside the lock, before the emptiness check below, so the check
            // then sees an empty list.
            if (isClearListRequired)
            {
                s_logger.Info("apply button clicked");
                _contentList.Clear();
            }
            lock (m_loadLock)
            {
            // Same conditions as the ContentList getter, checked again under the lock; IsLoading
            // is set inside it, so a second caller that was waiting on the lock sees the load in
            // progress and returns.
            if (_contentList.Count == 0 && this.ContentType != null && !_isLoading)
            {
                s_logger.Info("LoadData called");
                IsLoading = true;
                ContentVisibility = System.Windows.Visibility.Collapsed;
                HasError = false;
                // Not awaited: LoadData returns at once, and the result reaches the view through
                // the property setters in GetContentAsync.
                Task task = Task.Run(async () =>
                {
                    await GetContentAsync();
                });
            }
            }
        }

        private async Task GetContentAsync()
        {
            this.tcs = new TaskCompletionSource<bool>();
            Task<bool> t = tcs.Task;
            // Snapshot of the type before fetching. If the type changes during the fetch, the
            // result is discarded and a new load starts. Example: "LiveWebinars" is captured, the
            // user switches to "AccountContent", the setter empties the list, and LoadData here
            // starts a fetch for the new type.
            string loadType = this.ContentType;
            ObservableCollection<CommonItem> ApiCommonItemList = InitList();
            if (loadType != this.ContentType)
            {
                // IsLoading must be cleared first, otherwise LoadData's check would see a load in
                // progress and do nothing.
                IsLoading = false;
                LoadData();
                await t;
                return;
            }
            // An empty result, including one left empty by an exception caught in InitList, is
            // shown as an error.
            if (ApiCommonItemList.Count > 0)
            {
                IsLoading = false;
                ContentVisibility = System.Windows.Visibility.Visible;
                HasError = false;
                // Replaces the collection instance and not its contents, so bindings receive the
                // sorted list through the property change.
                ContentList = ApiCommonItemList;
                Logger.Info("CommonItem count is " + ApiCommonItemList.Count);
            }
            else
            {
                IsLoading = false;
                ContentVisibility = System.Windows.Visibility.Collapsed;
                HasError = true;
                Logger.Info("CommonItem count is 0");
                ErrorMessageText = GetErrorMessageText();
            }
            await t;
        }

        private string GetErrorMessageText()
        {
            // The server error message is the default; the product check comes first and wins over
            // every content-type case.
            string errorMessageText = Connect.SmartAdvisor.UI.Properties.Resources.ErrorMessageServer;
            if (ProductList == null || ProductList.Count == 0)
            {
                errorMessageText = Connect.SmartAdvisor.UI.Properties.Resources.CC_NoBentleyProductInstalled;
                return errorMessageText;
            }
            if (ContentType.Equals("AccountContent"))
            {
                // For account content, an empty list is reported as "no content" only if the
                // SharePoint login succeeded, and otherwise as a login failure.
                errorMessageText = Entity.Globals.CASessionInformation.IsSharePointLoginSuccessful == true ?
                            Connect.SmartAdvisor.UI.Properties.Resources.CC_NoContentMessage : Connect.SmartAdvisor.UI.Properties.Resources.CC_SharePointLoginFailure;
            }
            else if (ContentType.Equals("OnDemandWebinars"))
            {
                errorMessageText = Connect.SmartAdvisor.UI.Properties.Resources.CC_NoContentMessage;
            }
            else if (ContentType.Equals("LiveWebinars"))
            {
                errorMessageText = Connect.SmartAdvisor.UI.Properties.Resources.CC_NoContentMessage;

            }
            return errorMessageText;
        }

        private ObservableCollection<CommonItem> InitList()
        {
            ObservableCollection<CommonItem> ApiCommonItemList = new ObservableCollection<CommonItem>();
            try
            {
                if (ContentType != null)
                {
                    // Completed before the fetch, so GetContentAsync's await on this task does not
                    // wait for the network call.
                    tcs.SetResult(true);
                    var ccContent = UI.Productivity.CC_ContentFactory.CreateCC_Content(ContentType);
                    // Stored for OnTitleClicked, which passes it when opening a SharePoint video.
                    m_Feature = ccContent.SetFeatureName(ContentType, SelectedProduct);
                    DataSource dataSource = this.GetDataSourceType(ccContent);
                    Logger.Info("Data will be fetched from " + dataSource);
                    var CommonItems = ccContent.GetContent(ContentType, SelectedProduct, dataSource);
                    ApiCommonItemList.Clear();
                    // Items are ordered by the sort type of the chosen content source.
                    ApiCommonItemList.AddRange(Bentley.Connect.Advisor.UI.Helpers.Sorting.Sort(ccContent.SortType, CommonItems));

                }
            }
            catch (Exception ex)
            {
                Logger.Error("error", ex);
            }
            return ApiCommonItemList;
        }

        private DataSource GetDataSourceType(Productivity.ICC_Content ccContent)
        {
            // Cache or PaaS is decided by the cache entry for this content's feature and its
            // org-configured refresh interval.
            bool isNeedRefresh = this.IsRefreshRequired(ccContent.CacheRefreshKey, ccContent.Feature);
            if (isNeedRefresh)
            {
                return DataSource.PaaS;
            }
            else
            {
                return DataSource.Cache;
            }
        }

        private bool IsRefreshRequired(string intervalKey, string feature)
        {
            // Uses the cache only when an entry for the feature exists and holds items; a missing
            // or empty entry forces a PaaS fetch.
            if (CAFeedReaderInstances.Instances.Count != 0 && CAFeedReaderInstances.Instances.ContainsKey(feature) && CAFeedReaderInstances.Instances[feature].CommonItemList.Count > 0)
            {
                int intervalDays;
                bool isValidData = int.TryParse(Entity.Globals.CASessionInformation.CA_OrgSettings[intervalKey].ToString(), out intervalDays);
                if (!isValidData)
                {
                    // A setting that does not parse as an integer falls back to one day.
                    intervalDays = 1;
                }
                // Example: cached at noon with an interval of 2 gives cached data until 48 hours
                // later, then PaaS.
                return DateTime.Now > CAFeedReaderInstances.Instances[feature].CachedOnDateTime.AddDays(intervalDays) ;
            }
            else
            {
                return true;
            }
           
        }



        /// <summary>
        /// Records a usage mark for the three known content types, then stores the selection
        /// without raising a change or reloading; FetchContentCommand performs the reload.
        /// </summary>
        private void OnSelectedProductChanged(CallingProductInformation selectedProduct)
        {
            if (this.ContentType.Equals("AccountContent"))
            {
                Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Account_ContentProductDropdown);
            }
            else if (this.ContentType.Equals("OnDemandWebinars"))
            {
                Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Ondemand_ProductDropdown);
            }
            else if (this.ContentType.Equals("LiveWebinars"))
            {
                Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_LiveWebinar_ProductDropdown);
            }
            Logger.Info("selectedProduct is " + JsonConvert.SerializeObject(selectedProduct));
            _selectedProduct = selectedProduct;
        }
        private void OnTitleClicked(CommonItem itemClicked)
        {
                try
                {

                    // Only SharePoint and event items are handled; any other item type is ignored.
                    if (itemClicked is SharepointItem)
                    {
                        Logger.Info("SharepointItem clicked ");
                        Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Account_ContentItemClicked);
                        SharepointItem videoItem = (SharepointItem)itemClicked;
                        this.scriptingHelper.GetVideo(videoItem.UniqueId, videoItem.Type.ToString(), videoItem.SubType.ToString(),m_Feature,"", videoItem.FileType);
                    }
                    else if (itemClicked is EventItem)
                    {
                        Logger.Info("EventItem clicked ");
                        EventItem eventItem = (EventItem)itemClicked;
                        if (eventItem.SubType == ContentSubType.LiveWebinar)
                        {
                            Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_LiveWebinar_ItemClicked);
                        }
                        else
                        if (eventItem.SubType == ContentSubType.OnDemand)
                        {
                            Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_OndemandWebinar_ItemClicked);
                        }
                        // Single quotes in the link are escaped with a backslash before it is
                        // passed on, e.g. O'Neil becomes O\'Neil.
                        this.scriptingHelper.OpenEventsUrl(eventItem.EventLink.Replace("'", @"\'"), "", eventItem.Type.ToString(),eventItem.SubType.ToString());
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("Error in Title Clicked", ex);
                }
        }

        #region Commands

        public ICommand OnTitleClickedCommand
        {
            get
            {
                // A new command object is built on every read, like the other commands here.
                return new RelayCommand<CommonItem>((CommonItem obj) =>
                {
                    this.OnTitleClicked(obj);
                });
            }
        }

        public ICommand SelectedProductChangedCommand
        {
            get
            {
                return new RelayCommand<CallingProductInformation>((CallingProductInformation sp) =>
                {
                    this.OnSelectedProductChanged(sp);
                });
            }
        }

        #endregion Commands
    }
}
