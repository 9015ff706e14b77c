using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.Advisor.UI.Controls;
using Bentley.Connect.Advisor.UI.Helpers;
using Bentley.Connect.Advisor.UI.Model;
using Bentley.Connect.Advisor.UI.Properties;
using Bentley.Connect.Client.API.V1;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;

namespace Bentley.Connect.Advisor.UI
{
    /// <summary>
    /// Interaction logic for RssReader.xaml
    /// </summary>
    public partial class RssReader : UserControl
    {
        private ScriptingHelper m_scriptingHelper = new ScriptingHelper();

        // b#339215, allow retrying a number of times because there's no FeedReader instance immediately after log file is deleted
        private readonly int DELAY_TIME = 3000;
        // _Region_Constants Region
        public event UpdateSessionData updateSessionData;
        public static event StatusbarText setStatusBartext;
        private const int FEATURE_DISABLE_NAVIGATION_SOUNDS = 21;
        private const int SET_FEATURE_ON_PROCESS = 0x00000002;

        /// <summary>
        /// The HRESULT comes back as a plain int rather than as an exception, so a failure here
        /// passes silently.
        /// </summary>
        [DllImport(@"urlmon.dll", CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.Error)]

        static extern int CoInternetSetFeatureEnabled(
        int FeatureEntry,
        [MarshalAs(UnmanagedType.U4)] int dwFlags,
        bool fEnable);

        /// <summary>
        /// Gets the selected Feature displayed
        /// </summary>
        public string GetSelectedFeature
        {
            get
            {
                string selectedFeature = string.Empty;
                // Requires a selected TabItem. Tabs other than LearnPersonal and General yield an
                // empty string, which is not a key in FeedReaderInstances.
                string selectedTab = (ConnectAdvisorTabControl.SelectedItem as TabItem).Name;
                if (selectedTab.Equals(Bentley.Connect.Advisor.UI.Properties.Constants.LearnPersonal))
                {
                    // Smart Center
                    if (LearnPersonalFeaturesComboBox.SelectedItem != null)
                    {
                        // The item's Tag holds the feature key used to index FeedReaderInstances.
                        selectedFeature = (LearnPersonalFeaturesComboBox.SelectedItem as ComboBoxItem).Tag.ToString();
                    }
                    else
                    {
                        selectedFeature = Bentley.Connect.Advisor.UI.Properties.Resources.Feature_OngoingTraining;
                    }
                }
                else if (selectedTab.Equals(Bentley.Connect.Advisor.UI.Properties.Constants.General))
                {
                    // General
                    if (comboBox_Features.SelectedItem != null)
                    {
                        selectedFeature = (comboBox_Features.SelectedItem as ComboBoxItem).Tag.ToString();
                    }
                    // b#341154, in case the feed reader hasn't been instantiated return a default value
                    else
                    {
                        selectedFeature = Bentley.Connect.Advisor.UI.Properties.Resources.Feature_Recent;
                    }
                }
                return selectedFeature;
            }
        }

        private List<CommonItem> GetCurrentLanguageFilterItems
        {
            get
            {
                List<CommonItem> items = new List<CommonItem>();
                // Union drops duplicates, so an item tagged with several selected languages
                // appears once. For example, selected languages holding {a, b} and {b, c} give {a,
                // b, c}. No selection gives an empty list.
                foreach (var li in comboBox_FilterByLanguage.ActualItems.Where(item => item.IsSelected))
                {
                    // Selected tags with no items for this feature are skipped. The indexer throws
                    // if the selected feature has no reader yet.
                    if (FeedReaderInstances[GetSelectedFeature].LanguageCommonItems.ContainsKey(li.Tag))
                        items = items.Union(FeedReaderInstances[GetSelectedFeature].LanguageCommonItems[li.Tag]).ToList();
                }
                return items;
            }
        }

        private List<CommonItem> GetCurrentRegionFilterItems
        {
            get
            {
                List<CommonItem> items = new List<CommonItem>();
                foreach (var li in comboBox_FilterByRegion.ActualItems.Where(item => item.IsSelected))
                {
                    // Same merge as the language filter, applied to the selected regions.
                    if (FeedReaderInstances[GetSelectedFeature].RegionCommonItems.ContainsKey(li.Tag))
                        items = items.Union(FeedReaderInstances[GetSelectedFeature].RegionCommonItems[li.Tag]).ToList();
                }
                return items;
            }
        }

        private List<CommonItem> GetCurrentCategoryFilterItems
        {
            get
            {
                List<CommonItem> items = new List<CommonItem>();
                foreach (var li in comboBox_FilterByCategory.ActualItems.Where(item => item.IsSelected))
                {
                    // Same merge as the language filter, applied to the selected categories.
                    if (FeedReaderInstances[GetSelectedFeature].CategoryCommonItems.ContainsKey(li.Tag))
                        items = items.Union(FeedReaderInstances[GetSelectedFeature].CategoryCommonItems[li.Tag]).ToList();
                }
                return items;
            }
        }

        bool m_isOnline = true;

        bool m_isSearchCompleted = true;

        // _Region Object Getter and Setter
        /// <summary>
        /// Gets or sets the feed reader, this is called the FeedReader is dependent on the Feature
        /// Value is being managed in the RssReader (Parent class)
        /// </summary>
        public RssFeedReader FeedReader { get; set; }

        /// <summary>
        /// Gets or sets the webbrowser, this is called the WebBrowser Control is being used in HtmlChmView where content is being displayed
        /// Value is being managed in the RssReader (Parent class)
        /// </summary>
        public WebBrowserCustom webbrowser { get; set; }
        // _End_Region

        // _Region UI Controls
        #region Code behind UI
        SessionDataController.SessionDataCombine sdcobj = new SessionDataController.SessionDataCombine( );
        SessionDataController.SessionData sdobj = new SessionDataController.SessionData( );
        public string UseUserSaved;
        public string timeElapsed;
        public string savedUploadJson;
        string m_previousSelectedFeature = string.Empty;
        string m_previousLearnPersonalSelectedFeature = string.Empty;
        /// <summary>
        /// Initalizes the feature specific feedreader instances
        /// </summary>
        public Dictionary<string,RssFeedReader> FeedReaderInstances = new Dictionary<string,RssFeedReader>( );

        /// <summary>
        /// Constructor
        /// </summary>
        public RssReader()
        {
            // Turns off the navigation click sound for every browser control in the process, not
            // just this panel's. It runs before InitializeComponent so the setting is already
            // active when the XAML browser controls are created. The returned HRESULT is ignored.
            CoInternetSetFeatureEnabled(FEATURE_DISABLE_NAVIGATION_SOUNDS, SET_FEATURE_ON_PROCESS, true);
            InitializeComponent();
            RSSFeedSettings.CheckCacheAge();
        }

        /// <summary> To get user information
        /// </summary>
        public static string getUserInfo()
        {
            return ConnectAPI.DoWithApi(connectApi =>
            {
                var userInformation = connectApi.GetUserInformation();
                return userInformation.UserFullName;
            });
        }
        
        /// <summary>
        /// Initialize the RssReader control
        /// </summary>
        public void Initialize(string search = null, string guids = null)
        {
            try
            {
                button_Refresh.IsEnabled = false;
                // Subscribing before checking the flag ensures a cache built in between is not
                // missed. If both paths run, CreateFeedReaderInstances reuses existing readers.
                UserBasedSuggestion.PersonalLearnCacheCreated += UserBasedSuggestion_PersonalLearnCacheCreated;
                if (UserBasedSuggestion.IsCCDependentCacheCreated)
                {
                    CreateFeedReaderInstances();
                }

                // Every call to Initialize adds another handler here and on the cache event, so
                // this is meant to run once per control.
                updateSessionData += new UpdateSessionData(RssReader_updateSessionData);
                // Provides this HTML the standard behavior and pdf export available in the WebBrowser control, while also enabling script interaction.
                webBrowser_Content.ObjectForScripting = m_scriptingHelper;
                LearnPersonalWebBrowserContent.ObjectForScripting = m_scriptingHelper;

                // Initialize the member that controls whether the search is executed or put in pending
                m_GlobalSearchLaunchedEvent = new ManualResetEvent(false);

                // Initialize the member that controls whether the Refresh is executed or put in pending
                m_RefreshLaunchedEvent = new ManualResetEvent(false);
                // Both events start unsignaled and are set immediately, so the first search and
                // refresh proceed without waiting.
                m_GlobalSearchLaunchedEvent.Set();
                m_RefreshLaunchedEvent.Set();
                sdcobj = SessionDataController.FetchSettings();
                UseUserSaved = SmartAdvisorInformation.UseUserSaved;
                // The saved tab is used directly as the tab index.
                ConnectAdvisorTabControl.SelectedIndex = (int)sdcobj.SelectedTab;
                // If no session entry matches, Find returns null. The next line then throws, and
                // the catch below ends the rest of initialization.
                sdobj = sdcobj.SessionDataList.Find(x => x.ShowSmartTab && (int)x.TabName == ConnectAdvisorTabControl.SelectedIndex);
                m_sortByType = sdobj.Sort;
                CheckTPFeatures();
                // Matching is case-insensitive. An empty saved value means nothing is expanded. An
                // unknown name throws and lands in the catch below.
                SmartAdvisorInformation.ExpandContentType_Recent = string.IsNullOrEmpty(sdcobj.ExpandContentType_Recent) ? null
                                 : (ContentType?)Enum.Parse(typeof(ContentType), sdcobj.ExpandContentType_Recent, true);
                SmartAdvisorInformation.ExpandContentType_Search = string.IsNullOrEmpty(sdcobj.ExpandContentType_Search) ? null
                                 : (ContentType?)Enum.Parse(typeof(ContentType), sdcobj.ExpandContentType_Search, true);
                SmartAdvisorInformation.ExpandContentType_Favorite = string.IsNullOrEmpty(sdcobj.ExpandContentType_Favorite) ? null
                                 : (ContentType?)Enum.Parse(typeof(ContentType), sdcobj.ExpandContentType_Favorite, true);

                RssFeedTool.Initialize();
                m_isOnline = Utilities.IsNetworkAvailable(false);
                // The handlers are attached after the initial availability check, so later changes
                // update m_isOnline from this baseline.
                NetworkChange.NetworkAddressChanged += new NetworkAddressChangedEventHandler(NetworkChange_NetworkAddressChanged);
                NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(NetworkChange_NetworkAvailabilityChanged);

                InitializeBackgroundWorker();
                m_backgroundWorker.RunWorkerAsync(false);

                // Auto Refresh
                AutoRefreshMgr.Initialize();

                if(string.IsNullOrEmpty(search) && string.IsNullOrEmpty(guids) && sdobj.SmartTab != Bentley.Connect.Advisor.UI.Properties.Resources.Feature_SearchResults)
                {
                // If its default, navigate to no result info (only to start indexing). This will happen only for the first time.
                if (m_isOnline)
                {
                    if (Application.Current != null)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            webBrowser_Content.NavigateToString(Bentley.Connect.Advisor.UI.Properties.Resources.NoResultInfo);
                        });
                    }
                }
                else if (Application.Current != null)
                    {
                        Application.Current.Dispatcher.Invoke(
                                    new Action(() =>
                                    {
                                        webBrowser_Content.NavigateToString(Bentley.Connect.Advisor.UI.Properties.Resources.NoResultInfo);
                                        setStatusBartext(Bentley.Connect.Advisor.UI.Properties.Resources.Internet_Not_Available);
                                    }
                                    ));
                    }

                }
                else if (!String.IsNullOrEmpty(search))
                {
                    ProcessGlobalSearch(search, true, true, true);
                }

                else if (!String.IsNullOrEmpty(guids))
                {
                    DisplayLiveRecommendations(guids, null);
                }
                // Last loaded state
                if (!String.IsNullOrEmpty(sdcobj.searchstr) || sdobj.SmartTab == Bentley.Connect.Advisor.UI.Properties.Resources.Feature_SearchResults)
                {
                    ProcessGlobalSearch(sdcobj.searchstr, (sdobj.SmartTab == Bentley.Connect.Advisor.UI.Properties.Resources.Feature_SearchResults), true, true);
                }
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("rssReader Initialize", ex);
            }
        }

        private void UserBasedSuggestion_PersonalLearnCacheCreated(object sender, EventArgs e)
        {
            CreateFeedReaderInstances();
        }

        private void CheckTPFeatures()
        {
            try
            {
                // Disabled by default. It is enabled only when an entry matches the current
                // product.
                ContextualAdvisor.IsEnabled = false;
                if (!string.IsNullOrEmpty(SmartAdvisorInformation.ShowTPFeatures))
                {
                    // The setting is a comma-separated list of "key_productId" entries. For
                    // example, an entry of EnableContextual and "1234" joined by '_' enables the
                    // advisor only when ProductId is 1234. Entries without exactly one '_' are
                    // ignored.
                    var tpsplit = SmartAdvisorInformation.ShowTPFeatures.Split(',');
                    foreach (string feature in tpsplit)
                    {
                        var t = feature.Split('_');
                        if (t != null && t.Count() == 2 && t[0].Trim().Equals(Constants.EnableContextual))
                        {
                            if (t[1].Trim().Equals(SmartAdvisorInformation.ProductId.ToString()))
                            {
                                ContextualAdvisor.IsEnabled = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any parse failure leaves the contextual advisor disabled rather than partly
                // configured.
                ContextualAdvisor.IsEnabled = false;
            }
        }

        /// <summary>
        /// New Update Logic for A#274928:Add features to the list.
        /// Log file is the sole source of truth now for all featurenames/commonitemlists/filter items/regionalgrouped/categorygrouped/languagegrouped commonitems
        /// It is also the source of truth for the feature order in the combobox
        /// </summary>
        private void CreateFeedReaderInstances()
        {
            try
            {
                Dictionary<string, List<CommonItem>> featureAndItems = UserBasedSuggestion.CcDependentCache;
                // Readers already present are reloaded in place. Readers for features missing from
                // the cache are kept.
                foreach (var feat in featureAndItems.Keys)
                {
                    if (!FeedReaderInstances.ContainsKey(feat))
                    {
                        FeedReaderInstances.Add(feat, new RssFeedReader());
                    }
                    // The reader's own grouping collections are passed in, and the filter getters
                    // later read from those same collections.
                    FeedReaderInstances[feat].LoadCommonUrlDirectly(featureAndItems[feat], FeedReaderInstances[feat].RegionCommonItems, FeedReaderInstances[feat].CategoryCommonItems,
                        FeedReaderInstances[feat].LanguageCommonItems, FeedReaderInstances[feat].ItemsCategory, FeedReaderInstances[feat].CommonItemList);
                }

                // Update the UI with the latest available items
                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        var selectedTab = (ConnectAdvisorTabControl.SelectedItem as TabItem).Name;
                        OngoingTraining.IsEnabled = true;
                        Suggestions.IsEnabled = true;
                        // Refresh is re-enabled only on the General tab.
                        if (selectedTab.Equals(Bentley.Connect.Advisor.UI.Properties.Constants.General))
                        {
                            button_Refresh.IsEnabled = true;
                        }
                        var sess = sdcobj.SessionDataList.Find(x => x.ShowSmartTab && (int)x.TabName == ConnectAdvisorTabControl.SelectedIndex);
                        string selectedFeature = sess == null ? null : sess.SmartTab;
                        // A saved feature absent from the current cache leaves the UI as it was.
                        if (selectedFeature != null && FeedReaderInstances.ContainsKey(selectedFeature))
                        {
                            UpdateCurrentUI(FeedReaderInstances[selectedFeature], selectedFeature);//877424: check if the feature exist on the existing CDC cache or not, common ppm file contain all the features from ini/td/others, current existing CC based on the current user scetion
                        }
                    }
                          ));
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Unable to CreateFeedReaderInstances", ex);
            }
        }

        /// <summary>
        /// handle the update session data event from firsttime usage
        /// </summary>
        void RssReader_updateSessionData(List<ContentType> contentList)
        {
            try
            {
                // Content types are merged into the Favorite session entry without duplicates. If
                // that entry is missing, the null dereference is logged below.
                var currentSessionData = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(Bentley.Connect.Advisor.UI.Properties.Resources.Feature_Favorite));
                foreach (ContentType con in contentList)
                {
                    if (!currentSessionData.ContentList.Contains(con))
                        currentSessionData.ContentList.Add(con);
                }

            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("Event rssreader update session data", ex);
            }
        }

        /// <summary>
        /// Initialize the RssReader with given data.
        /// </summary>
        private void InitializeBackgroundWorker()
        {
            m_backgroundWorker = new BackgroundWorker();
            m_backgroundWorker.WorkerReportsProgress = true;
            m_backgroundWorker.WorkerSupportsCancellation = true;
            m_backgroundWorker.DoWork += new DoWorkEventHandler(BackgroundWorker_DoWork);
        }

        #endregion

        //RSS Reader General Variables
        private volatile bool m_endAllThreads;
        private volatile bool m_endUpdateThread;
        private BackgroundWorker m_backgroundWorker;
        private RssReader.SortType m_sortByType;
        private bool isSearchEnterPresssed;
        bool m_enableFavorite;

        /// <summary>
        /// Initialize the member that controls whether search is executed or put in pending
        /// </summary>
        private ManualResetEvent m_GlobalSearchLaunchedEvent;
        private ManualResetEvent m_RefreshLaunchedEvent;
    }
}
