/*
 * Builds and keeps in sync the filter and feature controls of the reader view, and handles its
 * toolbar and feature-selector clicks. Per-feature session entries in sdcobj.SessionDataList
 * decide which content types start selected and which entry has ShowSmartTab set. The
 * feature-selector clicks move that flag and then redraw through UpdateCurrentUI with the matching
 * reader from FeedReaderInstances. Filter counts come from scratch RssFeedReader instances loaded
 * straight from item lists. Refresh runs off the UI thread and uses two wait handles to order
 * itself against global search.
 */
using Bentley.Connect.Advisor.Logging;
using static Bentley.Connect.Advisor.UI.SessionDataController;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;
using Bentley.Connect.Advisor.UI;
using System.Xml.Linq;
using System.ComponentModel;
using Newtonsoft.Json.Linq;

using Newtonsoft.Json;
using Google.Apis.YouTube.v3;
using Google.Apis.Services;
using Google.Apis.YouTube.v3.Data;
using Telerik.Windows.Controls;
using Bentley.Connect.Client.API;
using Bentley.Connect.Advisor.UI.Controls;

namespace Bentley.Connect.Advisor.UI
{
    public partial class RssReader : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Category and region totals are computed from every item, so those lists always show all
        /// their entries, while language totals come only from the items left after the category
        /// filter. Each dictionary holds one fresh reader keyed by feature; the reader's own
        /// collections are passed to LoadCommonUrlDirectly and then read back as the totals.
        /// </summary>
        private void UpdateFilterCounts(string feature, List<Model.CommonItem> commonItems, List<Model.CommonItem> currentCategoryFilterItems)
        {
            // For categories, we want to always show all categories, so use commonItems to initialize
            Dictionary<string, RssFeedReader> categoryInstances = new Dictionary<string, RssFeedReader>();
            categoryInstances.Add(feature, new RssFeedReader());
            categoryInstances[feature].LoadCommonUrlDirectly(commonItems, categoryInstances[feature].RegionCommonItems, categoryInstances[feature].CategoryCommonItems, categoryInstances[feature].LanguageCommonItems,
                                categoryInstances[feature].ItemsCategory, categoryInstances[feature].CommonItemList);

            // Both totals come from the same reader, so they are built from the same full item
            // list.
            comboBox_FilterByCategory.UpdateCurrentTotals(categoryInstances[feature].CategoryCommonItems);
            comboBox_FilterByRegion.UpdateCurrentTotals(categoryInstances[feature].RegionCommonItems);

            // A second, separate reader is needed because its collections must be filled from the
            // narrower category-filtered list rather than from all items.
            Dictionary<string, RssFeedReader> languageInstances = new Dictionary<string, RssFeedReader>();
            languageInstances.Add(feature, new RssFeedReader());
            languageInstances[feature].LoadCommonUrlDirectly(currentCategoryFilterItems, languageInstances[feature].RegionCommonItems, languageInstances[feature].CategoryCommonItems, 
                                    languageInstances[feature].LanguageCommonItems, languageInstances[feature].ItemsCategory, languageInstances[feature].CommonItemList);
            comboBox_FilterByLanguage.UpdateCurrentTotals(languageInstances[feature].LanguageCommonItems);
        }

        /// <summary>
        /// Putting every filter back to all-selected has no visible effect until ProcessCurrentUI
        /// redraws the view, so it must run last.
        /// </summary>
        private void ProcessClearFilters()
        {
            comboBox_FilterByCategory.SelectAll();
            comboBox_FilterByRegion.SelectAll();
            comboBox_FilterByLanguage.SelectAll();

            ProcessCurrentUI();
        }

        /// <summary>
        /// The clear button is enabled when at least one of the three filters has something
        /// deselected, and disabled when all three are fully selected.
        /// </summary>
        private void UpdateClearFiltersButton()
        {
            if (!(comboBox_FilterByCategory.IsAllSelected)
            || !(comboBox_FilterByRegion.IsAllSelected)
            || !(comboBox_FilterByLanguage.IsAllSelected))
            {
                button_ClearFilters.IsEnabled = true;
            }
            else
            {
                button_ClearFilters.IsEnabled = false;
            }
        }

        /// <summary>
        /// If the list contains Communities anywhere, the header reads as a tag filter; otherwise
        /// it is the category header.
        /// </summary>
        private void UpdateCategoryFilterHeader(IEnumerable<ContentType> contentTypes)
        {
            if (contentTypes.Contains(ContentType.Communities))
            {
                comboBox_FilterByCategory.Header = Properties.Resources.FilterByTag;
                return;
            }

            comboBox_FilterByCategory.Header = Properties.Resources.FilterByCategory;
        }

        /// <summary>
        /// Finds or creates the session entry for the selected feature, then builds one filter item
        /// per content type with an icon and label. An item starts checked only when its type is
        /// already in the entry's ContentList.
        /// </summary>
        private void UpdateContentFilter(IEnumerable<ContentType> contentTypes)
        {
            List<Controls.FilterItem> filterItems = new List<Controls.FilterItem>();
            SessionData sessionData = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(GetSelectedFeature));

            // A new entry is added to the shared list, so later calls for the same feature find it
            // and keep the user's choices instead of resetting them.
            if (sessionData == null)
            {
                sessionData = new SessionData();
                sessionData.SmartTab = GetSelectedFeature;
                sessionData.Category = null;
                sessionData.Date = null;
                sessionData.ContentList = new List<ContentType>();

                // Only these two features get defaults: LEARN is pre-checked, with relevance or
                // date sorting. Any other new feature starts with nothing checked.
                if (GetSelectedFeature.Equals(Properties.Resources.Feature_Suggestions))
                {
                    sessionData.ContentList = new List<ContentType> { ContentType.LEARN };
                    sessionData.Sort = SortType.ByRelevanceDescending;
                }
                else if (GetSelectedFeature.Equals(Properties.Resources.Feature_OngoingTraining))
                {
                    sessionData.ContentList = new List<ContentType> { ContentType.LEARN };
                    sessionData.Sort = SortType.ByDateDescending;
                }
                sdcobj.SessionDataList.Add(sessionData);
            }

            // Entries that already existed may carry a null ContentList, and the Exists check
            // further down needs a list.
            if (sessionData.ContentList == null)
            {
                sessionData.ContentList = new List<ContentType>();
            }

            // ToList hands a copy to GetEnforcedContentOrder, so reordering it does not change the
            // caller's sequence.
            foreach (var contentType in GetEnforcedContentOrder(contentTypes.ToList()))
            {
                string image = string.Empty;
                // The label defaults to the enum name; some branches below replace it with a
                // resource string or a fixed text.
                string content = contentType.ToString();
                if (contentType == ContentType.Communities)
                {
                    image = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameCommunities);
                }
                else if (contentType == ContentType.RapidFeeds)
                {
                    // A specific BuddiName switches both the icon and the label of this entry; any
                    // other or empty name keeps the default feed icon and the enum name.
                    if (!string.IsNullOrEmpty(SmartAdvisorInformation.BuddiName) && SmartAdvisorInformation.BuddiName.Equals("Autodesk"))
                    {
                        image = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameAutodesk);
                        content = "Autodesk Forum";
                    }
                    else
                    {
                        image = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameFeed);
                    }
                }
                else if (contentType == ContentType.LEARN)
                {
                    image = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameLearn);
                }
                else if (contentType == ContentType.YouTube)
                {
                    image = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameYouTube);
                }
                else if (contentType == ContentType.Events)
                {
                    image = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameBentley);
                }
                else if (contentType == ContentType.News)
                {
                    if (!string.IsNullOrEmpty(SmartAdvisorInformation.BuddiName) && SmartAdvisorInformation.BuddiName.Equals("Autodesk"))
                    {
                        image = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameAutodesk);
                        content = Properties.Resources.TextAutodeskNews;
                    }
                    else
                    {
                        image = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameBentley);
                        content = Properties.Resources.TextBentleyNews;
                    }
                }
                else if (contentType == ContentType.ProductDocumentation)
                {
                    image = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameOnlineDoc);
                    content = Properties.Resources.TextProductDocumentation;
                }

                // Tag always keeps the enum name even when the label was replaced, because
                // UpdateContentFiltersCount matches items by Tag. InternalContent stores the bare
                // label that count suffixes are added to.
                if (sessionData.ContentList.Exists(element => element == contentType))
                {
                    filterItems.Add(new Controls.FilterItem
                    {
                        Content = content,
                        InternalContent = content,
                        Tag = contentType.ToString(),
                        IsSelected = true,
                        Image = image,
                    });
                }
                else
                {
                    filterItems.Add(new Controls.FilterItem
                    {
                        Content = content,
                        InternalContent = content,
                        Tag = contentType.ToString(),
                        IsSelected = false,
                        Image = image,
                    });
                }
            }

            comboBox_FilterByContent.Initialize(filterItems);
        }

        /// <summary>
        /// Collapsed, rather than Hidden, also frees the space the language filter would take in
        /// the layout.
        /// </summary>
        private void UpdateLanguageFilterVisibility(string feature)
        {
            if (feature.Equals(Properties.Resources.Feature_Events))
            {
                comboBox_FilterByLanguage.Visibility = Visibility.Visible;
            }
            else
            {
                comboBox_FilterByLanguage.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// For the events feature the defaults are "English" plus the English name of the
        /// application culture, which can repeat "English" for a neutral English culture. Every
        /// other feature gets null.
        /// </summary>
        private List<string> GetDefaultSelectedLanguages(string feature)
        {
            if (feature.Equals(Properties.Resources.Feature_Events))
            {
                return new List<string> { "English", SmartAdvisorInformation.ApplicationCulture.EnglishName };
            }
            return null;
        }

        /// <summary>
        /// Each present type is moved to index 0 in turn, so the last one moved ends up first. The
        /// final order is LEARN, Communities, RapidFeeds, YouTube, then the rest in their input
        /// order. Example: [Events, YouTube, LEARN, News] becomes [YouTube, Events, LEARN, News]
        /// and then [LEARN, YouTube, Events, News]. The list passed in is changed in place and also
        /// returned.
        /// </summary>
        private List<ContentType> GetEnforcedContentOrder(List<ContentType> contentTypes)
        {
            if (contentTypes.Contains(ContentType.YouTube))
            {
                contentTypes.Remove(ContentType.YouTube);
                contentTypes.Insert(0, ContentType.YouTube);
            }

            if (contentTypes.Contains(ContentType.RapidFeeds))
            {
                contentTypes.Remove(ContentType.RapidFeeds);
                contentTypes.Insert(0, ContentType.RapidFeeds);
            }

            if (contentTypes.Contains(ContentType.Communities))
            {
                contentTypes.Remove(ContentType.Communities);
                contentTypes.Insert(0, ContentType.Communities);
            }

            if (contentTypes.Contains(ContentType.LEARN))
            {
                contentTypes.Remove(ContentType.LEARN);
                contentTypes.Insert(0, ContentType.LEARN);
            }

            return contentTypes;
        }

        /// <summary>
        /// Counts the items whose Type name equals each filter item's Tag, and rebuilds the label
        /// from the unchanged InternalContent, so repeated calls never stack suffixes. Example:
        /// InternalContent "LEARN" with three matching items gives "LEARN (3)".
        /// </summary>
        private void UpdateContentFiltersCount(List<Model.CommonItem> commonItems)
        {
            foreach (var filterItem in (this.comboBox_FilterByContent.ActualItems))
            {
                var itemCount = commonItems.Where(item => (item.Type.ToString()).Equals(filterItem.Tag));
                filterItem.Content = string.Concat(filterItem.InternalContent, " (", itemCount.Count(), ")");
            }
        }

        /// <summary>
        /// The settings window is modal and owned by the window that hosts this control; a failure
        /// while opening it is logged and not rethrown.
        /// </summary>
        private void SettingsButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                Utilities.MarkFeature(string.Empty, string.Empty, FeatureTracking.SettingsButtonClicked);
                RssSettingsWindow rssSettings = new RssSettingsWindow();

                rssSettings.Owner = Window.GetWindow(this);
                rssSettings.ShowDialog();
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("rssReader SettingsButton_Click", ex);
            }
        }

        /// <summary>
        /// Clicking the item that is already selected does nothing. Otherwise the flag is moved
        /// from the entry shown on the current tab to the chosen feature, whose name is the item's
        /// Tag. The view is redrawn only if a reader already exists for that feature.
        /// </summary>
        private void LearnPersonalFeaturesItem_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (!LearnPersonalFeaturesComboBox.SelectedItem.Equals(sender))
                {
                    string feature = (((ComboBoxItem)sender).Tag).ToString();
                    Utilities.MarkFeature(Properties.Constants.Combobox_features, feature, FeatureTracking.LearnPersonalFeatureComboBoxClicked);

                    // reset ShowSmartTab of the currently shown tab
                    SessionData sessionData = sdcobj.SessionDataList.Find((SessionDataController.SessionData x) => x.ShowSmartTab && x.TabName == (TabName)ConnectAdvisorTabControl.SelectedIndex);
                    // At most one entry per tab should carry ShowSmartTab, so the old one is
                    // cleared before the new one is set.
                    sessionData.ShowSmartTab = false;

                    // find selected tab
                    sessionData = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(feature));
                    sessionData.ShowSmartTab = true;

                    if (FeedReaderInstances.ContainsKey(feature))
                    {
                        UpdateCurrentUI(FeedReaderInstances[feature], feature);
                    }
                }
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("rssReader LearnPersonalFeaturesItem_Click", ex);
            }
        }

        /// <summary>
        /// Works like the learning-feature handler, but also restores or clears the search box,
        /// depending on whether search results were picked.
        /// </summary>
        private void FeaturesItem_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (!comboBox_Features.SelectedItem.Equals(sender))
                {
                    string feature = (((ComboBoxItem)sender).Tag).ToString();
                    Utilities.MarkFeature(Properties.Constants.Combobox_features, feature, FeatureTracking.FeaturesComboboxClicked);

                    // reset ShowSmartTab of the currently shown tab
                    SessionData sessionData = sdcobj.SessionDataList.Find((SessionDataController.SessionData x) => x.ShowSmartTab && x.TabName ==  (TabName)ConnectAdvisorTabControl.SelectedIndex);
                    sessionData.ShowSmartTab = false;

                    // find selected tab
                    sessionData = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(feature));
                    sessionData.ShowSmartTab = true;

                    // show the last search keyword for search results, otherwise clear the search text
                    if (feature.Equals(Properties.Resources.Feature_SearchResults))
                    {
                        // The caret is placed after the last character so that typing continues
                        // the restored keyword.
                        textBox_Search.Text = SmartAdvisorInformation.SearchKeyword;
                        textBox_Search.CaretIndex = SmartAdvisorInformation.SearchKeyword.Length;
                    }
                    else
                    {
                        textBox_Search.Text = string.Empty;
                    }

                    if (FeedReaderInstances.ContainsKey(feature))
                    {
                        UpdateCurrentUI(FeedReaderInstances[feature], feature);
                    }
                }
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("rssReader FeaturesItem_Click", ex);
            }
        }

        /// <summary>
        /// Finds the item whose Tag equals the feature. When a suffix is given, the label is
        /// rebuilt from the Tag, so an earlier suffix is replaced: Tag "Recent" with " (5)" becomes
        /// "Recent (5)". The item is then optionally selected and the refresh button state is set.
        /// </summary>
        private void UpdateFeaturesComboBox(string feature, string appendTitle = null, bool isSelected = true)
        {
            try
            {
                ComboBoxItem comboBoxItem = comboBox_Features.Items.Cast<ComboBoxItem>()
                                                              .Where(comboItem => comboItem.Tag.ToString().Equals(feature))
                                                              .FirstOrDefault();
                if (!string.IsNullOrEmpty(appendTitle))
                {
                    comboBoxItem.Content = string.Concat(comboBoxItem.Tag, appendTitle);
                }
                if (isSelected)
                {
                    comboBox_Features.SelectedValue = comboBoxItem;
                }

                // Refresh button should be disabled for "Project Collaboration" feature and "Attention Needed" features only.
                if ((feature.Equals(Properties.Resources.Feature_ProjectCollaboration) || feature.Equals(Properties.Resources.Feature_ContextualAdvices)))
                {
                    button_Refresh.IsEnabled = false;
                }
                else
                {
                    // When neither branch below applies, outside the learning tab and before the
                    // cache is created, the refresh button keeps its current state.
                    string tab = (ConnectAdvisorTabControl.SelectedItem as TabItem).Name;
                    if (tab.Equals(Properties.Constants.LearnPersonal))
                    {
                        button_Refresh.IsEnabled = false;
                    }
                    else if (UserBasedSuggestion.IsCCDependentCacheCreated)
                    {
                        button_Refresh.IsEnabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("rssReader UpdateFeaturesComboBox", ex);
            }
        }

        /// <summary>
        /// Same lookup and label update as UpdateFeaturesComboBox for the learning-tab selector,
        /// but it leaves the refresh button alone.
        /// </summary>
        private void UpdateLearnPersonalFeaturesComboBox(string feature, string appendTitle = null, bool isSelected = true)
        {
            try
            {
                ComboBoxItem comboBoxItem = LearnPersonalFeaturesComboBox.Items.Cast<ComboBoxItem>()
                                                              .Where(comboItem => comboItem.Tag.ToString().Equals(feature))
                                                              .FirstOrDefault();
                if (!string.IsNullOrEmpty(appendTitle))
                {
                    comboBoxItem.Content = string.Concat(comboBoxItem.Tag, appendTitle);
                }
                if (isSelected)
                {
                    LearnPersonalFeaturesComboBox.SelectedValue = comboBoxItem;
                }
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("rssReader UpdateLearnPersonalFeaturesComboBox", ex);
            }
        }

        /// <summary>
        /// Unlike the other dialog handlers this one has no try/catch, so an exception here reaches
        /// the event dispatcher.
        /// </summary>
        private void button_AboutSA_Click(object sender, RoutedEventArgs e)
        {
            Utilities.StartFeature(Properties.Constants.AboutButtonClicked, string.Empty, FeatureTracking.AboutButtonClicked);
            AboutBoxSA aboutBoxSA = new AboutBoxSA();
            aboutBoxSA.Owner = Window.GetWindow(this);
            aboutBoxSA.ShowDialog();
        }

        private void button_HelpSA_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Utilities.StartFeature(Properties.Constants.HelpIconClicked, string.Empty, FeatureTracking.HelpIconClicked);
                Utilities.ShowCAHelp();
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("CA Help failed with exception.", ex);
            }
        }

        private void button_Refresh_Click(object sender, RoutedEventArgs e)
        {
            RefreshCA();
        }
        /// <summary>
        /// Runs on a thread-pool thread, so the caller returns right away. It first waits until the
        /// global-search handle is signaled, then resets the refresh handle so other waiters block
        /// until the finally block sets it again.
        /// </summary>
        public void RefreshCA(bool doFeatureTracking = true)
        {
            Task.Run(() =>
            {                
                m_GlobalSearchLaunchedEvent.WaitOne();

                try
                {
                    m_RefreshLaunchedEvent.Reset();

                    if (doFeatureTracking)
                    {
                        Utilities.StartFeature(Properties.Constants.RefreshIconClicked, string.Empty, FeatureTracking.RefreshIconClicked);
                    }
                    // Refresh will happen only if current session caching is completed.
                    if (StartupCaching.CacheBuilderThread.IsAlive)
                    {
                        return;
                    }

                    // These two readers are kept across the clear and every other feature's reader
                    // is dropped to be rebuilt. If either key is missing, the indexer throws and
                    // the exception is logged below.
                    RssFeedReader learnPersonalRssFeedReader = FeedReaderInstances[Properties.Resources.Feature_OngoingTraining];
                    RssFeedReader smartRecommendationRssFeedReader = FeedReaderInstances[Properties.Resources.Feature_Suggestions];

                    FeedReaderInstances.Clear();

                    FeedReaderInstances.Add(Properties.Resources.Feature_OngoingTraining, learnPersonalRssFeedReader);
                    FeedReaderInstances.Add(Properties.Resources.Feature_Suggestions, smartRecommendationRssFeedReader);

                    // Show spinner window while the refreshing action is in progress 
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        webBrowser_Content.NavigateToString(HtmlProviders.BaseHtmlProvider.GetSpinnerDocument());
                    });

                    // The order matters: caching starts, the search is launched and awaited
                    // through the same handle, and then the cache thread is joined, so the
                    // background worker starts only after both are finished.
                    StartupCaching.StartCaching();
                    ProcessGlobalSearch(sdcobj.searchstr, false, false, false);
                    m_GlobalSearchLaunchedEvent.WaitOne();

                    StartupCaching.CacheBuilderThread.Join();
                    InitializeBackgroundWorker();
                    m_backgroundWorker.RunWorkerAsync(true);
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error($"CA Refresh failed with exception. ", ex);
                }
                finally
                {    
                    m_RefreshLaunchedEvent.Set();
                }
            });            
        }
        private void button_UserSettings_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Utilities.StartFeature(Properties.Constants.UserSettingsItemClicked, string.Empty, FeatureTracking.UserSettingsItemClicked);
                DialogueSettings userSettingsWindow = new DialogueSettings();
                userSettingsWindow.Owner = Window.GetWindow(this);
                userSettingsWindow.ShowDialog();
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("CA Settings failed with exception.", ex);
            }
        }

        /// <summary>
        /// Missing previous selections fall back to the recent and ongoing-training features. While
        /// favorites are not enabled, the current selections of both feature selectors are recorded
        /// before OnClickFavorites runs.
        /// </summary>
        private void button_Favorites_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(m_previousSelectedFeature))
                {
                    m_previousSelectedFeature = Properties.Resources.Feature_Recent;
                }
                if (string.IsNullOrEmpty(m_previousLearnPersonalSelectedFeature))
                {
                    m_previousLearnPersonalSelectedFeature = Properties.Resources.Feature_OngoingTraining;
                }

                if (!m_enableFavorite)
                {
                    if (comboBox_Features.SelectedItem != null)
                    {
                        m_previousSelectedFeature = ((ComboBoxItem)comboBox_Features.SelectedItem).Tag.ToString();
                    }
                    if (LearnPersonalFeaturesComboBox.SelectedItem != null)
                    {
                        m_previousLearnPersonalSelectedFeature = ((ComboBoxItem)LearnPersonalFeaturesComboBox.SelectedItem).Tag.ToString();
                    }
                }

                OnClickFavorites();
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("button_Favorites_Click", ex);
            }
        }
    }
}
