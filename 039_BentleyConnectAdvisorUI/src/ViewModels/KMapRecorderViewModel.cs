/*
 * Backs a WPF screen that lists knowledge map items for a chosen product in two grids, a
 * production grid and a QA grid, each filtered by generation and release label. Choosing a product
 * writes its id and name into Globals.CASessionInformation and starts caching on a worker task.
 * When the cache raises its completion event, both grids are cleared and refilled from the cache
 * lists on the UI dispatcher. ProdItems and QAitems keep the unfiltered snapshots, and ApplyFilter
 * rebuilds both grids from them whenever a filter selection changes. Deleting an item sends a copy
 * flagged as deleted to KMapRecorderDataManager and then starts caching again through
 * RefreshLists.
 */
using Bentley.Collaboration.UI.Common;
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Business.DataManagers;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.KnowledgeMap;
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.Advisor.UI.Cache;
using Bentley.Connect.Advisor.UI.EventArguments;
using Bentley.Connect.Advisor.UI.Helpers;
using Bentley.Connect.Advisor.UI.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace Bentley.Connect.Advisor.UI.ViewModels
{
    public class KMapRecorderViewModel : ViewModelBase
    {
        /// <summary>
        /// Rows of the production grid, filtered from ProdItems; ApplyFilter and GetKnowledgeMaps
        /// refill this collection in place rather than replacing it.
        /// </summary>
        private AsyncObservableCollection<KnowledgeMapItem> m_gridItems =
            new AsyncObservableCollection<KnowledgeMapItem>();

        /// <summary>
        /// Rows of the QA grid, filtered from QAitems; items with IsDeleted set to true are never
        /// added here.
        /// </summary>
        private AsyncObservableCollection<KnowledgeMapItem> m_QaGridItems =
            new AsyncObservableCollection<KnowledgeMapItem>();

        private List<string> m_Generations = new List<string>();
        /// <summary>
        /// Unfiltered snapshots of the cache lists. Filters always run against these, so widening a
        /// filter back to "All" brings back rows that a narrower filter had hidden.
        /// </summary>
        private List<KnowledgeMapItem> ProdItems = new List<KnowledgeMapItem>();
        private List<KnowledgeMapItem> QAitems = new List<KnowledgeMapItem>();
        private List<Product> m_products;
        private Product m_selectedProduct;
        private UserAccess m_Access;
        private string m_selectedGeneration;
        private ICommand m_closeCommand;
        private List<string> m_releaseLabels = new List<string>();
        private string m_selectedReleaseLabels;
        /// <summary>
        /// Backs IsEditEnabled, which the Access setter drives.
        /// </summary>
        public bool m_IsEditEnabled;
        /// <summary>
        /// Visible only until a product is chosen; the SelectedProduct setter collapses it.
        /// </summary>
        private Visibility m_DisplayLabelAtStart;
        private Visibility m_ProdDisplayLabelAndButton;
        /// <summary>
        /// SelectedVisibility is shown while a product's cache is loading, and
        /// SelectedVisibilityForKMap replaces it once StartCaching returns.
        /// </summary>
        private Visibility m_SelectedVisibilityForKMap;
        private Visibility m_SelectedVisibility;

        public List<string> Generations
        {
            get { return m_Generations; }
            set
            {
                // The session copy is written before the equality check, so assigning the same
                // list still updates Globals but raises no change notification.
                Globals.CASessionInformation.Generations = value;
                if (value == m_Generations)
                    return;
                m_Generations = value;
                RaisePropertyChanged("Generations");
            }
        }

        public UserAccess Access
        {
            get { return m_Access; }
            set
            {
                // Only a changed value updates IsEditEnabled: Write gives true, and any other
                // access gives false.
                if (value == m_Access)
                    return;
                m_Access = value;
                if (value == UserAccess.Write)
                {
                    IsEditEnabled = true;
                }
                else
                {
                    IsEditEnabled = false;
                }
            }
        }

        public bool IsEditEnabled
        {
            get { return m_IsEditEnabled; }
            set
            {
                // Raises a change notification on every set, even when the value is unchanged.
                m_IsEditEnabled = value;
                RaisePropertyChanged("IsEditEnabled");
            }
        }
        public AsyncObservableCollection<KnowledgeMapItem> GridItems
        {
            get
            {
                // If null is assigned through the setter, the next read creates a new empty
                // collection without notifying bindings, so callers can Clear and Add without
                // checking for null.
                if (m_gridItems == null)
                {
                    m_gridItems = new AsyncObservableCollection<KnowledgeMapItem>();
                }
                return m_gridItems;
            }
            set
            {
                if (value == m_gridItems)
                    return;
                m_gridItems = value;
                RaisePropertyChanged("GridItems");
            }
        }
        public string SelectedGeneration
        {
            get
            {
                return m_selectedGeneration;
            }
            set
            {
                // The session generation is written even when the value is unchanged. ApplyFilter
                // runs before the notification, so the grids are already rebuilt when bindings
                // read the new selection.
                Globals.CASessionInformation.Generation = value;
                if (value == m_selectedGeneration)
                    return;
                m_selectedGeneration = value;
                ApplyFilter();
                RaisePropertyChanged("SelectedGeneration");
            }
        }
        public List<string> ReleaseLabels
        {
            get
            {
                if (m_releaseLabels == null)
                {
                    m_releaseLabels = new List<string>();
                }
                return m_releaseLabels;
            }
            set
            {
                if (value == m_releaseLabels)
                    return;
                m_releaseLabels = value;
                RaisePropertyChanged("ReleaseLabels");
            }
        }
        public string SelectedReleaseLabels
        {
            get
            {
                return m_selectedReleaseLabels;
            }
            set
            {
                if (value == m_selectedReleaseLabels)
                    return;
                m_selectedReleaseLabels = value;
                // Changing the release label re-filters both grids from the stored snapshots and
                // does not fetch new data.
                ApplyFilter();
                RaisePropertyChanged("SelectedReleaseLabels");
            }
        }
        public AsyncObservableCollection<KnowledgeMapItem> QAGridItems
        {
            get
            {
                if (m_QaGridItems == null)
                {
                    m_QaGridItems = new AsyncObservableCollection<KnowledgeMapItem>();
                }
                return m_QaGridItems;
            }
            set
            {
                if (value == m_QaGridItems)
                    return;
                m_QaGridItems = value;
                RaisePropertyChanged("QAGridItems");
            }
        }
        public List<Product> Products
        {
            get
            {
                if (m_products == null)
                {
                    m_products = new List<Product>();
                }
                return m_products;
            }
            set
            {
                if (value == m_products)
                    return;
                m_products = value;
                RaisePropertyChanged("Products");
            }
        }
        public Product SelectedProduct
        {
            get
            {
                // Returns a placeholder instead of null, so RefreshLists can read ProductID before
                // any product has been chosen.
                if (m_selectedProduct == null)
                {
                    m_selectedProduct = new Product();
                }
                return m_selectedProduct;
            }
            set
            {
                // The loading state is set on the caller's thread. The field, the session values
                // and the caching run are set later on a worker task, so the getter can still
                // return the previous product just after assignment.
                SelectedVisibility = Visibility.Visible;
                SelectedVisibilityForKMap = Visibility.Collapsed;
                Task.Run(() =>
               {
                   m_selectedProduct = value;
                   Globals.CASessionInformation.ProductId = m_selectedProduct.ProductID;
                   Globals.CASessionInformation.ProductName = m_selectedProduct.ProductName;
                   RaisePropertyChanged("SelectedProduct");
                   // Caching starts after the session product fields are written. The grids are
                   // refilled by the KMapRecorderCacheCompleted handler, not here.
                   StartupKMapRecorderCaching.StartCaching();
                   // Runs after StartCaching returns: the start label is replaced by the product
                   // label and button, and the loading indicator by the map view.
                   DisplayLabelAtStart = Visibility.Collapsed;
                   ProdDisplayLabelAndButton = Visibility.Visible;
                   SelectedVisibility = Visibility.Collapsed;
                   SelectedVisibilityForKMap = Visibility.Visible;
               });

            }
        }

        public Visibility DisplayLabelAtStart
        {
            get { return m_DisplayLabelAtStart; }
            set
            {
                m_DisplayLabelAtStart = value;
                RaisePropertyChanged("DisplayLabelAtStart");
            }
        }
        public Visibility ProdDisplayLabelAndButton
        {
            get { return m_ProdDisplayLabelAndButton; }
            set
            {
                m_ProdDisplayLabelAndButton = value;
                RaisePropertyChanged("ProdDisplayLabelAndButton");
            }
        }
        public Visibility SelectedVisibilityForKMap
        {
            get { return m_SelectedVisibilityForKMap; }
            set
            {
                m_SelectedVisibilityForKMap = value;
                RaisePropertyChanged("SelectedVisibilityForKMap");
            }
        }
        public Visibility SelectedVisibility
        {
            get { return m_SelectedVisibility; }
            set
            {
                m_SelectedVisibility = value;
                RaisePropertyChanged("SelectedVisibility");
            }
        }
        public KMapRecorderViewModel()
        {
            // Subscribes to cache completion before anything can start a caching run. Both option
            // lists put "All" first, and the filter methods treat "All" as no filter at all.
            CacheProviderKMapRecorder.KMapRecorderCacheCompleted += CacheProviderKMapRecorder_KMapRecorderCacheCompleted;
            Generations.Add("All");
            Generations.Add("V8i");
            Generations.Add("CONNECT Edition");
            ReleaseLabels.Add("All");
            ReleaseLabels.Add("Base Release");
            ReleaseLabels.Add("SELECT Series 1");
            ReleaseLabels.Add("SELECT Series 2");
            ReleaseLabels.Add("SELECT Series 3");
            ReleaseLabels.Add("SELECT Series 4");
            ReleaseLabels.Add("SELECT Series 5");
            ReleaseLabels.Add("SELECT Series 6");
            ReleaseLabels.Add("SELECT Series 7");
            ReleaseLabels.Add("SELECT Series 8");
            ReleaseLabels.Add("SELECT Series 9");
            ReleaseLabels.Add("Update 1");
            ReleaseLabels.Add("Update 2");
            ReleaseLabels.Add("Update 3");
            ReleaseLabels.Add("Update 4");
            ReleaseLabels.Add("Update 5");
            ReleaseLabels.Add("Update 6");
            ReleaseLabels.Add("Update 7");
            ReleaseLabels.Add("Update 8");
            ReleaseLabels.Add("Update 9");
            GetAllProducts();
            // Initial state: only the start label is visible until a product is chosen.
            DisplayLabelAtStart = Visibility.Visible;
            ProdDisplayLabelAndButton = Visibility.Collapsed;
            SelectedVisibility = Visibility.Collapsed;
            SelectedVisibilityForKMap = Visibility.Collapsed;
            TreeViewScriptingHelper.RefreshListsEvent += TreeViewScriptingHelper_RefreshListsEvent;
        }
        private void CacheProviderKMapRecorder_KMapRecorderCacheCompleted(object sender, EventArgs e)
        {
            try
            {
                // Two independent tasks clear and refill the grids. The clear runs on a worker
                // thread, while the refill is marshalled to the dispatcher. The catch below sees
                // only exceptions thrown while the tasks are being started, not exceptions thrown
                // inside them.
                Task.Run((() =>
                {
                    this.GridItems.Clear();
                    GetKnowledgeMaps();                  
                }));
                Task.Run((() =>
                {
                    this.QAGridItems.Clear();
                    GetQAKnowledgeMaps();                   
                }));
            }
            catch (Exception exp)
            {
                Logger.OperationError("Exception in RecommendationCache completed event", exp);
            }
        }
        private void TreeViewScriptingHelper_RefreshListsEvent(object sender, TreeViewEventArgs e)
        {
            // A refresh request from the tree view runs RefreshLists on a worker task, so the
            // raising thread does not wait for StartCaching.
            Task.Run(() =>
            {
                RefreshLists();
            });
        }
        public ICommand CloseCommand
        {
            get
            {
                if (m_closeCommand == null)
                {
                    // The command parameter must be the Window to close; the cast throws for any
                    // other object. The setter below ignores assignments.
                    m_closeCommand = new RelayCommand<object>(o => ((Window)o).Close());
                }
                return m_closeCommand;
            }
            set
            {
            }
        }
        //recorsive fun to generate proper output data for learning archieve
        private static List<KnowledgeMapChildJsonItem> GetChildList(List<KnowledgeMapItem> knowledgeMapList)
        {
            // Copies only CourseID and Title at each level and recurses into children; leaves keep
            // Children unset. Example: an item with children A and B, where B has one child C,
            // yields two entries, A with no Children and B whose Children holds C.
            var childlist = new List<KnowledgeMapChildJsonItem>();
            foreach (KnowledgeMapItem item in knowledgeMapList)
            {
                var kMapChildItem = new KnowledgeMapChildJsonItem();
                kMapChildItem.CourseID = item.CourseID;
                kMapChildItem.Title = item.Title;
                if (item.children.Count > 0)
                {
                    kMapChildItem.Children = GetChildList(item.children);
                }
                childlist.Add(kMapChildItem);
            }
            return childlist;
        }

        /// <summary>
        /// Delete Button Action
        /// Null the course id so that data gets deleted from learning archieve
        /// </summary>
        /// <param name="del_obj"></param>
        public void DeleteButton_Click(KnowledgeMapItem del_obj)
        {
            // The whole item is resent with IsDeleted true, an empty CourseID, an all-zero GUID as
            // UserId and its children rebuilt by GetChildList. It is serialized to a JSON string
            // before being passed to the data manager.
            var deleteKMapItem = new KnowledgeMapJsonItem
            {
                Id = del_obj.Id,
                Title = del_obj.Title,
                Description = del_obj.Description,
                ProductId = del_obj.ProductId,
                SequenceNo = del_obj.SequenceNo,
                ReleaseLabel = del_obj.ReleaseLabel,
                Level = del_obj.Level,
                Generation = del_obj.Generation,
                RelatedProducts = del_obj.RelatedProducts,
                Tags = del_obj.Tags,
                IsDeleted = true,
                CourseID = "",
                UserId = Guid.Empty.ToString(),
                Settingtype = "KnowledgeMapBentleyTemp",
                Children = GetChildList(del_obj.children)
            };
            JObject recordingJsonItem = JObject.FromObject(deleteKMapItem);
            var recordingItem = recordingJsonItem.ToString();
            KMapRecorderDataManager.UpdateDeleteStatusFromQA(recordingItem);
            // Restarts caching so that both grids reload. Nothing happens if no product has been
            // chosen yet.
            RefreshLists();
        }
        public void GetAllProducts()
        {
            Products = GetProductHelper.GetAllProducts();
        }
        public List<KnowledgeMapItem> FilterByReleseLabel(string Rel, List<KnowledgeMapItem> listToSort)
        {
            // Null, empty or "All" returns the same list instance, not a copy. Otherwise an item
            // matches when its label contains the text: filtering on "Update 1" keeps both "Update
            // 1" and "Update 10".
            if (string.IsNullOrEmpty(Rel) || Rel.Equals("All"))
            {
                return listToSort;
            }
            else
            {
                List<KnowledgeMapItem> filteredList = new List<KnowledgeMapItem>();
                foreach (var item in listToSort)
                {
                    if (!String.IsNullOrEmpty(item.ReleaseLabel) && item.ReleaseLabel.Contains(Rel))
                    {
                        filteredList.Add(item);
                    }
                }
                return filteredList;
            }
        }
        public List<KnowledgeMapItem> FilterByGeneration(string Gen, List<KnowledgeMapItem> listToSort)
        {
            // Unlike the release label filter, generation uses exact, case-sensitive equality, so
            // "V8i" does not match "v8i".
            if (string.IsNullOrEmpty(Gen) || Gen.Equals("All"))
            {
                return listToSort;
            }
            else
            {
                List<KnowledgeMapItem> filteredList = new List<KnowledgeMapItem>();
                foreach (var item in listToSort)
                {
                    if (!String.IsNullOrEmpty(item.Generation) && item.Generation.Equals(Gen))
                    {
                        filteredList.Add(item);
                    }
                }
                return filteredList;
            }
        }
        internal void ApplyFilter()
        {
            // Applies generation first and then release label to each snapshot. The QA grid also
            // drops items with IsDeleted set to true, matching GetQAKnowledgeMaps.
            var list = FilterByGeneration(SelectedGeneration, ProdItems);
            var FilteredListItems = FilterByReleseLabel(SelectedReleaseLabels, list);
            this.GridItems.Clear();
            foreach (var item in FilteredListItems)
            {
                this.GridItems.Add(item);
            }

            var Qalist = FilterByGeneration(SelectedGeneration, QAitems);
            var QaFilteredListItems = FilterByReleseLabel(SelectedReleaseLabels, Qalist);
            this.QAGridItems.Clear();
            foreach (var item in QaFilteredListItems)
            {
                if (item.IsDeleted != true)
                    this.QAGridItems.Add(item);

            }
        }
        public async void GetKnowledgeMaps()
        {
            try
            {
                await Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    // Runs on the UI thread. It replaces ProdItems with a new list taken from the
                    // cache and appends the filtered rows without clearing, relying on the
                    // completion handler to clear GridItems first.
                    ProdItems = CacheProviderKMapRecorder.CommonItemLists.Cast<KnowledgeMapItem>().ToList();
                    foreach (KnowledgeMapItem item in FilterByReleseLabel(SelectedReleaseLabels, FilterByGeneration(SelectedGeneration, ProdItems)))
                    {
                        this.GridItems.Add(item);
                    }
                }));
            }
            catch (Exception exp)
            {
                Logger.OperationError("GetKnowledgeMaps : ", exp);
            }

        }
        public async void GetQAKnowledgeMaps()
        {
            try
            {
                await Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    // Same as GetKnowledgeMaps but for the QA cache list, and items marked deleted
                    // are skipped even though QAitems still holds them.
                    QAitems = CacheProviderKMapRecorder.QACommonItemLists.Cast<KnowledgeMapItem>().ToList();
                    foreach (var item in FilterByReleseLabel(SelectedReleaseLabels, FilterByGeneration(SelectedGeneration, QAitems)))
                    {
                        if (item.IsDeleted != true)
                            this.QAGridItems.Add(item);
                    }
                }));
            }
            catch (Exception exp)
            {
                Logger.OperationError("GetQAKnowledgeMaps : ", exp);
            }

        }
        public void RefreshLists()
        {
            // Returns early while the placeholder product is in place, because there is no product
            // to cache for. Otherwise caching restarts and the grids refill when the completion
            // event fires.
            if (SelectedProduct.ProductID == 0)
            {
                return;
            }
            StartupKMapRecorderCaching.StartCaching();
            // Raises a change notification under the name "RefreshLists" for any listener bound to
            // that name.
            RaisePropertyChanged("RefreshLists");
        }
    }
}
