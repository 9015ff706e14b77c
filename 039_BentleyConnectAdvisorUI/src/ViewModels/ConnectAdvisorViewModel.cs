/*
 * Holds the state behind the advisor window's tabs, filters, sort options and rendered pages,
 * built from saved session settings and cached feeds. The constructor first attaches handlers for
 * cache-completion and configuration events and builds feed readers for any caches already
 * present. It then restores saved settings and starts a background worker, auto refresh, a spinner
 * page for the current tab and, when given search text, a search. SetUserSettings must run before
 * the saved expand states are parsed, because it replaces the session object they are read from.
 * CreateFeedReaderInstances fills the shared reader table, then queues button and list updates on
 * the dispatcher.
 */
using Bentley.Connect.Advisor.UI.Common;
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.DataManagers;
using Bentley.Connect.Advisor.Business.Helpers;
using Bentley.Connect.Advisor.Business.Plugin;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.Entity.Session;
using Bentley.Connect.Advisor.UI.ConnectAdvisorReader;
using Bentley.Connect.Advisor.UI.EventArguments;
using Bentley.Connect.Advisor.UI.Helpers;
using Bentley.Connect.Advisor.UI.Models;
using Bentley.Connect.Advisor.UI.Spinner;
using Bentley.Connect.Advisor.UI.Views;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using UserInfo = Bentley.Connect.Client.Framework.UserInfo;
using MessageBox = System.Windows.MessageBox;
using Keyboard = System.Windows.Input.Keyboard;
using Application = System.Windows.Application;

namespace Bentley.Connect.Advisor.UI.ViewModels
{
    using System.Threading.Tasks;
    using System.Windows.Threading;


    public partial class ConnectAdvisorViewModel : ViewModelBase
    {
        /// <summary>
        /// Public flag with no reads or writes in this part of the class beyond its initial false.
        /// </summary>
        public bool IsEALoginCalled = false;

        #region Private variables
        /// <summary>
        /// One helper instance serves as the scripting object for the General, LearnPersonal and
        /// Favorites pages, so calls from all three pages reach the same object.
        /// </summary>
        private ScriptingHelper m_scriptingHelper = new ScriptingHelper();
        /// <summary>
        /// Sort order for the current tab, taken from that tab's saved session data in
        /// SetUserSettings.
        /// </summary>
        private Bentley.Connect.Advisor.Entity.Enums.SortType m_sortByType;
        private bool isEnabledContextualTPFeature;
        private readonly int DELAY_TIME = 3000;
        /// <summary>
        /// Starts as true and is overwritten by a network check the constructor runs on a separate
        /// task. Code that reads it soon after construction, such as ManageScrollBars, may still
        /// see this starting value.
        /// </summary>
        private bool m_isOnline = true;
        private bool m_isSearchCompleted = true;
        /// <summary>
        /// Marked volatile so that a stop request written on one thread is seen by worker loops
        /// reading it on another, without a lock.
        /// </summary>
        private volatile bool m_endAllThreads;
        private volatile bool m_endUpdateThread;
        private bool isSearchEnterPresssed = false;
        /// <summary>
        /// Created in InitializeBackgroundWorker and started at the end of the constructor with
        /// UseCurrentSettings set to false.
        /// </summary>
        private BackgroundWorker m_backgroundWorker;
        /// <summary>
        /// Both events are created unsignaled and then set straight away in the constructor, so any
        /// wait on them passes at once until something resets them.
        /// </summary>
        private ManualResetEvent m_GlobalSearchLaunchedEvent;
        private ManualResetEvent m_RefreshLaunchedEvent;
        /// <summary>
        /// Starts as an empty settings object and is replaced by SessionDataManager.FetchSettings
        /// in SetUserSettings. If that fetch throws, this empty object stays in place and the later
        /// expand-state parsing reads its values.
        /// </summary>
        private SessionDataCombine sdcobj = new SessionDataCombine();
        /// <summary>
        /// Session data of the smart tab whose TabName matches the selected index; SetUserSettings
        /// takes its Sort value.
        /// </summary>
        private SessionData sdobj = new SessionData();
        private KMapMainWindow dashboard;
        public string guids = string.Empty;
        public string UseUserSaved;
        public string timeElapsed;
        public string savedUploadJson;
        #endregion

        #region Properties
        /// <summary>
        /// Backing fields for the knowledge-map and learning-path buttons, their tooltips, the
        /// selected tab index and the open state of two popups.
        /// </summary>
        private Visibility m_IsVisibleKnowlegeMap;
        private int m_SelectedTabIndex;
        private string m_KnowledgeMapToolTip;
        private string m_LearningPathKMapToolTip;
        private bool m_IsEnabledKnowleadgeMapButton;
        private bool m_IsEnabledLearningPathKMapButton;
        private bool m_IsEnabledButtonLP_KnowledgeMap;
        private bool m_ButtonLP_KnowledgeMapIsOpen;
        private bool m_ButtonHelpAboutIsOpen;

        /// <summary>
        /// Starts disabled. CreateFeedReaderInstances turns it on only when the General or
        /// Favorites tab is selected and the required caches exist.
        /// </summary>
        private bool m_IsEnabledRefreshButton = false;
        /// <summary>
        /// Visibility of what's new button
        /// </summary>
        private Visibility m_IsVisibleWhatsNewButton;

        private bool m_IsEnabledFavoriteButton;

        private bool m_IsEnabledButtonSearch;

        /// <summary>
        /// Stays false unless the session reports relevance-manager rights at the end of the
        /// constructor.
        /// </summary>
        private bool m_IsEnabledButtonRelevanceManager = false;

        private bool _mIsEnabledButtonFilter = false;

        private bool _mIsEnabledContentType;

        private bool _mIsEnabledButtonSort = false;
        /// <summary>
        /// Is enabled for sreachtextbox
        /// </summary>
        private bool m_IsEnabledSearchTextBox;
        /// <summary>
        /// Content filters list
        /// </summary>
        private ObservableCollection<FilterItem> m_contentFilterItems;

        /// <summary>
        /// Status of None checkbox for content filters
        /// </summary>
        private bool m_contentFilterIsNoneSelected;

        /// <summary>
        /// Category filters list
        /// </summary>
        private ObservableCollection<FilterItem> m_categoryFilterItems;
        /// <summary>
        /// Second category list held beside the category filter items above.
        /// </summary>
        private ObservableCollection<FilterItem> m_categoryFilterItemsBind;

        /// <summary>
        /// Status of None checkbox for category filters
        /// </summary>
        private bool m_categoryFilterIsNoneSelected;

        /// <summary>
        /// Status of All checkbox for content filters
        /// </summary>
        private bool m_contentFilterIsAllSelected = true;

        /// <summary>
        /// Status of All checkbox for category filters
        /// </summary>
        private bool m_categoryFilterIsAllSelected = true;
        private string m_categoryFilterHeader;

        ///<summary>
        ///Brand filter items
        ///</summary>
        private ObservableCollection<FilterItem> m_brandFilterItems;

        /// <summary>
        /// Region filters list
        /// </summary>
        private ObservableCollection<FilterItem> m_regionFilterItems;

        /// <summary>
        /// Status of None checkbox for region filters
        /// </summary>
        private bool m_regionFilterIsNoneSelected;

        /// <summary>
        /// Status of All checkbox for region filters
        /// </summary>
        private bool m_regionFilterIsAllSelected = true;

        /// <summary>
        /// Status of None and All checkboxes for brand filters
        /// </summary>
        private bool m_brandFilterIsNoneSelected = true;
        private bool m_brandFilterIsAllSelected = true;

        /// <summary>
        /// Language filters list
        /// </summary>
        private ObservableCollection<FilterItem> m_languageFilterItems;

        /// <summary>
        /// Status of None checkbox for language filters
        /// </summary>
        private bool m_languageFilterIsNoneSelected;

        /// <summary>
        /// Status of All checkbox for language filters
        /// </summary>
        private bool m_languageFilterIsAllSelected = true;

        /// <summary>
        /// These visibility fields begin collapsed, so the language, region, brand and category
        /// filter sections are hidden until a setter shows them.
        /// </summary>
        private Visibility m_languageFilterVisibility = Visibility.Collapsed;

        private Visibility m_regionFilterVisibility = Visibility.Collapsed;

        private Visibility m_brandFilterVisibility = Visibility.Collapsed;
        
        private Visibility m_CategoryFilterVisibility = Visibility.Collapsed;

        /// <summary>
        /// course level fiter list
        /// </summary>
        private ObservableCollection<FilterItem> m_courseLevelFilterItems;

        /// <summary>
        /// Status of None checkbox for course level filter
        /// </summary>
        private bool m_courseLevelFilterIsNoneSelected = true;

        /// <summary>
        /// Status of All checkbox for course level filter
        /// </summary>
        private bool m_courseLevelFilterIsAllSelected = true;

        private Visibility m_courseLevelFilterVisibility = Visibility.Collapsed;

        private Visibility m_GeneralWebBrowserVisibility;

        /// <summary>
        /// Is sort combo box is open
        /// </summary>
        private bool m_sortIsOpen;

        /// <summary>
        /// Is content type combo box is open
        /// </summary>
        private bool m_contentTypeIsOpen;

        /// <summary>
        /// Is filter combo box is open
        /// </summary>
        private bool m_filterIsOpen;

        /// <summary>
        /// Current showing result count
        /// </summary>
        private int m_displayingCurrentCount;
        private string _searchingTextBlock;
        /// <summary>
        /// Total Results count
        /// </summary>
        private int m_displayingTotalCount;

        /// <summary>
        /// Each sort option has a visibility and an icon field. All six options begin collapsed.
        /// </summary>
        private Visibility m_sortByAuthorVisibility = Visibility.Collapsed;
        private Visibility m_sortByDateVisibility = Visibility.Collapsed;
        private Visibility m_sortByTitleVisibility = Visibility.Collapsed;
        private Visibility m_sortByRelevanceVisibility = Visibility.Collapsed;
        private Visibility m_sortBySortOrderVisibility = Visibility.Collapsed;
        private Visibility m_sortByCourseLevelVisibility = Visibility.Collapsed;
        private object m_sortByAuthorIcon;
        private object m_sortByDateIcon;
        private object m_sortByRelevanceIcon;
        private object m_sortByTitleIcon;
        private object m_sortBySortOrderIcon;
        private object m_sortByCourseLevelIcon;
        private Visibility m_ContextualVisibility = Visibility.Collapsed;

        /// <summary>
        /// Rendering HTML string
        /// </summary>
        private string m_generalTextToRender;
        /// <summary>
        /// HTML strings for the contextual, LearnPersonal and Favorites pages. ManageScrollBars
        /// sets one of them to a spinner document for the selected tab.
        /// </summary>
        private string m_contextualTextToRender;
        private string m_learnPersonalTextToRender;
        private string m_FavoritesTextToRender;

        /// <summary>
        /// Scripting Object
        /// </summary>
        private object m_scriptingObject;
        private object m_learnPersonalScriptingObject;
        private object m_FavoritesScriptingObject;

        /// <summary>
        /// The main visibility starts Hidden, which keeps layout space, while the text visibility
        /// starts Collapsed, which does not.
        /// </summary>
        private Visibility m_visibility = Visibility.Hidden;
        private Visibility text_visibility = Visibility.Collapsed;
        /// <summary>
        /// Spinner text
        /// </summary>
        private string m_spinnerText;

        /// <summary>
        /// Is general tab enabled
        /// </summary>
        private bool _mIsEnabledTabItem = false;

        /// <summary>
        /// Is contextual tab enable
        /// </summary>
        private bool _mIsEnabledContextualTabItem = false;


        private UserInfo UserDetails
        {
            get;
            set;
        }

        /// <summary>
        /// Carries a status-bar message string to any subscriber.
        /// </summary>
        public event EventHandler<string> StatusBarMessage;

        private Visibility m_showWhatsNewDot = Visibility.Collapsed;

        /// <summary>
        /// Searched items
        /// </summary>
        private ObservableCollection<Feature> m_generalFeatures;
        private ObservableCollection<Feature> m_LearnPersonalFeatures;

        private Feature m_learnPersonalSelectedFeature;
        private Feature m_generalSelectedFeature;
        private int updatedCount;
        private bool hasRelevance;

        /// <summary>
        /// List of auto complete items
        /// </summary>
        private ObservableCollection<string> m_autoCompleteList = new ObservableCollection<string>();


        /// <summary>
        /// Recommendation items grouped under string keys.
        /// </summary>
        Dictionary<string, List<CommonItem>> recommendationList = new Dictionary<string, List<CommonItem>>();
        private string unReadCount = string.Empty;
        private Visibility redDotEnable = Visibility.Collapsed;
        #endregion Private members

        private int threshold = 3;

        /// <summary>
        /// Win32 GetClassName: writes the class name of the window behind the handle into the
        /// buffer, up to the given count of characters.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "GetClassName", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern long GetClassName(IntPtr hwnd, StringBuilder lpClassName, long nMaxCount);

        #region Constructors

        /// <summary>
        /// Each step runs inside one try block. A failure at any point, for example a saved expand
        /// state that Enum.Parse cannot read, is logged and skips every later step, including
        /// starting the background worker and search.
        /// </summary>
        public ConnectAdvisorViewModel(string searchstr = null, string guidstr = null)
        {
            try
            {
                this.IsEnabledButtonLP_KnowledgeMap = true;
                // When the feature is on and its channel is shown, the tooltip tells the user the
                // map is still caching; otherwise it says the feature is not enabled. The next
                // line does the same for learning paths.
                this.KnowledgeMapToolTip = (CASessionInformation.IsEnabledKnowledgeMap && CASessionInformation.SessionComData.ShowKnowledgeMapsChannel) ? Resources.KnowledgeMapCachingTooltip : Resources.FeatureNotEnabled;
                this.LearningPathKMapToolTip = (CASessionInformation.IsEnabledLearningPaths && CASessionInformation.SessionComData.ShowLearningPathsChannel) ? Resources.LearningPathKMapCachingTooltip : Resources.FeatureNotEnabled;

                this.IsVisibleWhatsNewButton = CASessionInformation.IsWhatsNewEnabled ? Visibility.Visible : Visibility.Collapsed;
                this.ContextualVisibility = (CASessionInformation.IsEnabledContextual && CASessionInformation.SessionComData.ShowContextualChannel)? Visibility.Visible :  Visibility.Collapsed ;
                // The cache-completion handlers are attached before the IsCCDependent flags are
                // read below. A cache that finishes in between is then handled by the event, and
                // one that finished earlier is handled by the direct calls.
                UserBasedSuggestion.PersonalLearnCacheCreated += UserBasedSuggestion_PersonalLearnCacheCreated;
                UserBasedSuggestion.KnowledgeMapCacheCreated += UserBasedSuggestion_KnowledgeMapCacheCreated;
                UserBasedSuggestion.LearningPathKMapCacheCreated += UserBasedSuggestion_LearningPathKMapCacheCreated;
                CacheProviderSharePoint.SharePointCacheCompleted += SharePointCache_SharePointCacheComplete;
                CacheProviderYammer.YammerCacheCompleted += YammerCache_YammerCacheCompleted;
                CacheProviderRecommendation.RecommendationCacheCompleted += CacheProviderRecommendation_RecommendationCacheCompleted;
                PluginHostProviderCA.ApplyConfigurationCompleted += PluginHostProviderCA_ApplyConfigurationComplete;
                if (UserBasedSuggestion.IsCCDependentCacheCreated)
                {
                    CreateFeedReaderInstances();
                }
                if (CASessionInformation.IsEnabledKnowledgeMap && CASessionInformation.SessionComData.ShowKnowledgeMapsChannel && UserBasedSuggestion.IsCcDependentKnowlegeMapCacheCreated)
                {
                    CreatedKnowledgeMapFeedReaderInstance();
                }
                if (CASessionInformation.IsEnabledLearningPaths && CASessionInformation.SessionComData.ShowLearningPathsChannel && UserBasedSuggestion.IsCcDependentLearningPathKMapCacheCreated)
                {
                    CreatedLearningPathKMapFeedReaderInstance();

                }
                // Runs for both feature lists before SetUserSettings, so these checks use the
                // lists as they stand before any saved tab or sort is applied.
                CheckTpFeatures(GeneralFeatures);
                CheckTpFeatures(LearnPersonalFeatures);
                // Must come before the expand-state parsing below, because SetUserSettings
                // replaces sdcobj with the fetched settings that parsing reads.
                SetUserSettings();
                ScriptingObject = m_scriptingHelper;
                LearnPersonalScriptingObject = m_scriptingHelper;
                FavoritesScriptingObject = m_scriptingHelper;

                // Runs off the calling thread so a slow network check does not hold up
                // construction; the result lands in m_isOnline whenever the check ends.
                Task.Run(() =>
                {
                    m_isOnline = Bentley.Connect.Advisor.Business.Common.Utilities.IsNetworkAvailable(true);
                });
                SubscribeEvents();
                // Setting each event right after creating it leaves both signaled. A wait such as
                // WaitOne returns at once until the event is reset.
                m_GlobalSearchLaunchedEvent = new ManualResetEvent(false);
                m_RefreshLaunchedEvent = new ManualResetEvent(false);
                m_GlobalSearchLaunchedEvent.Set();
                m_RefreshLaunchedEvent.Set();
                 
                UseUserSaved = CASessionInformation.UseUserSaved;
                // Each saved value is parsed case-insensitively into a nullable enum; a null or
                // empty string gives null. For example, a saved ExpandContentType_Recent of
                // "video" would match a ContentType member named Video, if ContentType has one.
                CASessionInformation.ExpandContentType_Recent = !string.IsNullOrEmpty(sdcobj.ExpandContentType_Recent) ? (ContentType?)Enum.Parse(typeof(ContentType), sdcobj.ExpandContentType_Recent, true) : null;
                CASessionInformation.ExpandContentType_Search = !string.IsNullOrEmpty(sdcobj.ExpandContentType_Search) ? (ContentType?)Enum.Parse(typeof(ContentType), sdcobj.ExpandContentType_Search, true) : null;
                CASessionInformation.ExpandContentType_Favorite = !string.IsNullOrEmpty(sdcobj.ExpandContentType_Favorite) ? (ContentType?)Enum.Parse(typeof(ContentType), sdcobj.ExpandContentType_Favorite, true) : null;
                CASessionInformation.ExpandSubContentType_Favorite = !string.IsNullOrEmpty(sdcobj.ExpandSubContentType_Favorite) ? (ContentSubType?)Enum.Parse(typeof(ContentSubType), sdcobj.ExpandSubContentType_Favorite, true) : null;
                CASessionInformation.ExpandContentType_OngoingTraining= !string.IsNullOrEmpty(sdcobj.ExpandContentType_OngoingTraining) ? (ContentType?)Enum.Parse(typeof(ContentType), sdcobj.ExpandContentType_OngoingTraining, true) : null;
                // A non-null but empty string still sets SearchText and sdcobj.searchstr, but the
                // IsNullOrEmpty check further down keeps it from starting a search.
                if (searchstr != null)
                {
                    this.SearchText = searchstr;
                    sdcobj.searchstr = searchstr;
                }

                ConnectAdvisorReader.CAFeedTool.Initialize();

                InitializeBackgroundWorker();
                // The argument tells the worker not to use current settings on this first run.
                m_backgroundWorker.RunWorkerAsync(new DoWorkEventArguments { UseCurrentSettings = false });

                AutoRefreshManager.Initialize();
                // Called after the network check task is started, so m_isOnline may still be its
                // starting true here.
                ManageScrollBars();
                if (!string.IsNullOrEmpty(searchstr))
                {
                    // The three true flags are passed straight to ProcessGlobalSearch for a search
                    // text supplied to the constructor.
                    this.ProcessGlobalSearch(searchstr, true, true, true);
                }
                if (CASessionInformation.IsRelevanceManager)
                {
                    IsEnabledButtonRelevanceManager = true;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ConnectAdvisorViewModel Initialize", ex);
            }
        }
    
        #endregion

        #region Properties

        private System.Windows.Controls.TabItem m_selectedTabItem = new System.Windows.Controls.TabItem();
        private string m_searchText = string.Empty;
        private string selectedFeature = string.Empty;
        #endregion Properties

        #region Private methods

        /// <summary>
        /// Puts a spinner HTML document into the render string of the selected tab, chosen by
        /// matching the tab's Name against the General, LearnPersonal, Contextual and Favorites
        /// constants. Dispatcher.Invoke runs this synchronously on the UI thread. When offline, or
        /// when the name matches none of the four, nothing changes.
        /// </summary>
        private void ManageScrollBars()
        {
            if (m_isOnline)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {

                    #region General tab
                    if (m_selectedTabItem.Name.Equals(Constants.General))
                    {
                        GeneralTextToRender = GeneralTabSpinner.GetSpinnerDocument();
                        
                    }
                    #endregion

                    #region LearnPersonal tab
                    else if (m_selectedTabItem.Name.Equals(Constants.LearnPersonal))
                    {
                        LearnPersonalTextToRender = LearnPersonalTabSpinner.GetSpinnerDocument();
                    }
                    #endregion

                    #region ContextualTab
                    else if (m_selectedTabItem.Name.Equals(Constants.ContextualTab))
                    {
                        ContextualTextToRender = ContextualTabSpinner.GetSpinnerDocument();
                    }
                    else if (m_selectedTabItem.Name.Equals(Constants.FavoritesTab))
                    {
                        FavoritesTextToRender = FavoritesTabSpinner.GetSpinnerDocument();
                    }
                    #endregion
                }));
            }
        }


        #region Private methods
        /// <summary>
        /// All of these are static events or events on static members. Each call adds one more
        /// handler, and each handler keeps this view model reachable until it is removed.
        /// </summary>
        private void SubscribeEvents()
        {
            ScriptingHelper.EventDateChanged += new EventHandler<string>(ScriptingHelper_EventDateChanged);
            ScriptingHelper.FavoriteRemoved += new EventHandler<RemoveFavoriteEventArgs>(ScriptingHelper_FavoriteRemoved);

            ScriptingHelper.RecommendRemoved += new EventHandler<RemoveFavoriteEventArgs>(ScriptingHelper_RecommendRemoved);
            ScriptingHelper.RecommendUpdate += new EventHandler<RemoveFavoriteEventArgs>(ScriptingHelper_RecommendUpdate);
            ScriptingHelper.UpdateSharepointCourseStatus += new EventHandler<RemoveFavoriteEventArgs>(ScriptingHelper_UpdateSharepointCourseStatus);
            ScriptingHelper.DecrementOrDisableRedDotForRecommendation += new EventHandler<EventArgs>(ScriptingHelper_DecrementOrDisableRedDot);
            ScriptingHelper.FavoriteAdded += new EventHandler<AddFavoriteEventArgs>(ScriptingHelper_FavoriteAdded);

            AutoRefreshManager.AutoRefreshTimeElasped += new EventHandler(AutoRefresh_TimeElapsed);
            Business.ContextualAdvisor.ContextualRecommender.OnDisplayRecommendation += ContextualRecommender_OnDisplayRecommendation;
            // These fire on system network changes, from threads other than the UI thread.
            NetworkChange.NetworkAddressChanged += new NetworkAddressChangedEventHandler(NetworkChange_NetworkAddressChanged);
            NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(NetworkChange_NetworkAvailabilityChanged);
        }
        /// <summary>
        /// Sets the user settings.
        /// </summary>
        private void SetUserSettings()
        {
            try
            {
                // Filter starts disabled while sort and content type start enabled, whatever the
                // fetched settings say.
                this.IsEnabledButtonFilter = false;
                this.IsEnabledButtonSort = true;
               this.IsEnabledContentType = true;
                sdcobj = SessionDataManager.FetchSettings();
                CASessionInformation.ZoomLevel = sdcobj.Zoom_Level;
                // A saved LearnPersonal tab cannot be restored before its cache exists, so the
                // first tab is selected instead. Saved tabs outside both branches leave
                // SelectedTabIndex at its current value, 0 when nothing has set it yet.
                if (sdcobj.SelectedTab.ToString().Equals(TabName.LearnPersonal.ToString()) && !UserBasedSuggestion.IsCCDependentCacheCreated)
                {
                    SelectedTabIndex = 0;
                }
                // Only the four tabs, General to Contextual, are restored. Later names such as
                // GeneralTab or the default RECENT are no tab of the window and keep index 0.
                else if (sdcobj.SelectedTab <= TabName.Contextual)
                {
                    // Enum.Parse on the enum's own name just gives back that member, so this
                    // stores the saved tab's numeric value, for example a tab with value 2 gives
                    // index 2.
                    SelectedTabIndex = (int)Enum.Parse(typeof(TabName), sdcobj.SelectedTab.ToString());
                }
                System.Windows.Controls.TabItem t = new System.Windows.Controls.TabItem();
                // Goes the other way: the index as a numeric string, for example "2", parses to
                // the TabName member with that value, and the member's name becomes the tab's
                // Name. ManageScrollBars and CreateFeedReaderInstances compare that Name against
                // their tab constants.
                t.Name = ((TabName)Enum.Parse(typeof(TabName), m_SelectedTabIndex.ToString())).ToString();
                this.SelectedTabItem = t;
                // Find returns null when no smart tab matches the index. The Sort read on the next
                // line then throws, the catch logs it, and m_sortByType keeps its earlier value.
                this.sdobj = this.sdcobj.SessionDataList.Find(x => x.ShowSmartTab && (int)x.TabName == m_SelectedTabIndex);
                this.m_sortByType = this.sdobj.Sort;
            }
            catch (Exception ex)
            {
                Logger.Error("Failed in SetUserSettings", ex);
            }
        }
        /// <summary>
        /// Creates a new Feedreader instance
        /// </summary>
        private void CreateFeedReaderInstancesForRecommend()
        {
            try
            {
                // Handles only the favorites key: a reader is created the first time and then
                // reused, so repeated calls do not hit Add's duplicate-key exception. Without a
                // favorites entry in the cache nothing happens.
                if (UserBasedSuggestion.CcDependentCache.ContainsKey(Constants.Feature_Favorite))
                {
                    if (!CAFeedReaderInstances.Instances.ContainsKey(Constants.Feature_Favorite))
                    {
                        CAFeedReaderInstances.Instances.Add(Constants.Feature_Favorite, new CAFeedReader());
                    }
                    // The cached entry for the key is passed together with that same reader's own
                    // region, category, language, brand and course-level collections, its category
                    // items and its item list.
                    CAFeedReaderInstances.Instances[Constants.Feature_Favorite].LoadCommonUrlDirectly(UserBasedSuggestion.CcDependentCache[Constants.Feature_Favorite], CAFeedReaderInstances.Instances[Constants.Feature_Favorite].RegionCommonItems, CAFeedReaderInstances.Instances[Constants.Feature_Favorite].CategoryCommonItems, CAFeedReaderInstances.Instances[Constants.Feature_Favorite].LanguageCommonItems, CAFeedReaderInstances.Instances[Constants.Feature_Favorite].BrandCommonItems,CAFeedReaderInstances.Instances[Constants.Feature_Favorite].CourseLevelCommonItems, CAFeedReaderInstances.Instances[Constants.Feature_Favorite].ItemsCategory, CAFeedReaderInstances.Instances[Constants.Feature_Favorite].CommonItemList);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Failed in CreateFeedReaderInstancesForRecommend", ex);
            }
        }

        object dictionaryAddLockForBackgroundWorker = new object();

        /// <summary>
        /// Creates a new Feedreader instance
        /// </summary>
        private void CreateFeedReaderInstances()
        {
            try
            {
                // Held in a local, so every lookup in the loop reads one dictionary reference.
                var currentCache = UserBasedSuggestion.CcDependentCache;

                foreach (string featureName in currentCache.Keys)
                {
                    // Checking before adding lets this method run again, for example from a cache
                    // event after the constructor, without Add throwing for a key that already has
                    // a reader.
                    if (!CAFeedReaderInstances.Instances.ContainsKey(featureName))
                    {
                        CAFeedReaderInstances.Instances.Add(featureName, new CAFeedReader());
                    }
                    CAFeedReaderInstances.Instances[featureName].LoadCommonUrlDirectly(currentCache[featureName], CAFeedReaderInstances.Instances[featureName].RegionCommonItems, CAFeedReaderInstances.Instances[featureName].CategoryCommonItems, CAFeedReaderInstances.Instances[featureName].LanguageCommonItems, CAFeedReaderInstances.Instances[featureName].BrandCommonItems, CAFeedReaderInstances.Instances[featureName].CourseLevelCommonItems, CAFeedReaderInstances.Instances[featureName].ItemsCategory, CAFeedReaderInstances.Instances[featureName].CommonItemList);
                }

                // BeginInvoke queues this block to run later on the UI thread and returns at once.
                // An exception thrown inside it is raised on the dispatcher, not caught by the
                // catch below.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    


                    foreach (Feature feature in m_LearnPersonalFeatures)
                    {
                        // Once the readers are loaded, every LearnPersonal feature becomes
                        // selectable.
                        feature.IsSelectable = true;
                    }
                    string selectedTab = m_selectedTabItem.Name;
                    if (selectedTab.Equals(Constants.General) || selectedTab.Equals(Constants.FavoritesTab))
                    {
                        if (UserBasedSuggestion.IsCCDependentCacheCreated && UserBasedSuggestion.IsCcDependentKnowlegeMapCacheCreated && UserBasedSuggestion.IsCcDependentLearningPathKMapCacheCreated)
                        {
                            // Passes when SharePoint is not in play, meaning any of the three
                            // SharePoint flags is false, or when the SharePoint cache is ready.
                            // For example, with SharePoint on, its channel shown and login
                            // successful but no SharePoint cache yet, the button is left as it
                            // was. The button is only ever switched on here.
                            if (!(CASessionInformation.IsSharepoint && CASessionInformation.SessionComData.ShowSharepointChannel && CASessionInformation.IsSharePointLoginSuccessful) || UserBasedSuggestion.IsCCDependentSharePointCacheCreated)
                            {
                                this.IsEnabledRefreshButton = true;
                                Logger.Info("Changed Status of IsEnabledRefreshButton=true when creating feedreaderinstances");
                            }
                        }
                    }
                    else if (selectedTab.Equals(Constants.LearnPersonal))
                    {
                        // Uses the same smart-tab lookup as SetUserSettings. If no session entry
                        // matches, reading SmartTab throws inside this dispatcher callback.
                        SessionData smartTabSessionData = sdcobj.SessionDataList.Find(x => x.ShowSmartTab && (int)x.TabName == m_SelectedTabIndex);
                        UpdateLearnPersonalFeaturesComboBox(smartTabSessionData.SmartTab);
                    }


                    // Runs whatever tab is selected, after the tab-specific steps above.
                    UpdateRefreshButton(GetSelectedFeature);
                    if (selectedTab.Equals(Constants.FavoritesTab))
                    {
                        // On the Favorites tab the view is also refreshed with the favorites
                        // feature key.
                        UpdateCurrentUI(Constants.Feature_Favorite);
                      
                    }
                })
);


            }
            catch (Exception ex)
            {
                Logger.Error("Unable to CreateFeedReaderInstances", ex);
            }
        }

        #endregion
        #endregion
    }

}
