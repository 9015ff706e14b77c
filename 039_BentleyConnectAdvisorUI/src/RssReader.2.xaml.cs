/*
 * Loads feed content into one reader per feature and turns the selected feature's items into an
 * HTML page shown in an embedded browser. A background worker fetches item lists keyed by feature
 * name, creates a reader for each new key, fills the readers, then goes back to the dispatcher to
 * rebuild the filter controls through UpdateCurrentUI. ProcessCurrentUI narrows the selected
 * feature's items by the category, region, language and content filters, then searches, sorts and
 * highlights them, and hands the list to SetWebBrowserHtml, which picks a document builder by
 * feature. ProcessGlobalSearch gathers cached and searched items under cache key 100 and sets
 * m_isSearchCompleted, which the string overload of DisplayLiveRecommendations polls. Network
 * event handlers keep m_isOnline current for the worker.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using Bentley.Connect.Advisor.UI.HtmlProviders;
using System.Collections.Generic;
using Telerik.Windows.Controls;
using Bentley.Connect.Advisor.UI.Controls;
using Bentley.Connect.Advisor.Logging;
using System.Collections;
using System.Threading.Tasks;
using System.Threading;
using System.Globalization;
using System.Windows.Media.Animation;
using System.Windows.Documents;
using mshtml;
using System.Net.NetworkInformation;

namespace Bentley.Connect.Advisor.UI
{
    /// <summary>
    /// Interaction logic for RssReader.xaml
    /// </summary>
    public partial class RssReader : UserControl
    {
        /// <summary>
        /// Sort orders the user can pick. Each field and direction pair maps to one icon on one
        /// sort menu item in UpdateSortIcons.
        /// </summary>
        public enum SortType
        {
            ByDateDescending,
            ByDateAscending,
            ByAuthorDescending,
            ByAuthorAscending,
            ByRelevanceDescending,
            ByRelevanceAscending,
            ByTitleDescending,
            ByTitleAscending,
        }

        #region BackgroundWorker
        /// <summary>
        /// Runs on the worker thread. When e.Argument is given it must be a bool: true restores the
        /// feature the open reader currently shows after loading, while false or no argument
        /// reselects the feature stored in sdobj.SmartTab. The handler detaches itself from DoWork
        /// only when it runs to the end of the try block or throws, and not on the early returns,
        /// so whoever starts the worker must attach it again after a full run.
        /// </summary>
        void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Defaults to false when no argument is passed, so the stored smart tab is used.
                bool useCurrentSettings = false;
                if (e.Argument != null)
                {
                    useCurrentSettings = (bool)e.Argument;
                }

                // Checked before any work and again for each feature, so that ending the update or
                // all threads stops the load between feeds.
                if (m_endUpdateThread || m_endAllThreads)
                {
                    return;
                }

                BackgroundWorker worker = sender as BackgroundWorker;

                // Nothing is loaded once cancellation has been requested.
                if (worker.CancellationPending == false && e.Cancel == false)
                {
                    // When offline, the worker waits DELAY_TIME and shows the no-network page
                    // instead of loading feeds. The browser call goes through Dispatcher.Invoke
                    // because the control belongs to the UI thread.
                    if (m_isOnline == false)
                    {
                        System.Threading.Thread.Sleep(DELAY_TIME);
                        this.Dispatcher.Invoke(() => this.webBrowser_Content.NavigateToString(BaseHtmlProvider.GetNoNetworkDocument()));
                        return;
                    }

                    // Item lists are keyed by feature name and come from the cache or the web. A
                    // reader is created only for keys not seen before, so readers from earlier
                    // runs are reused.
                    Dictionary<string, List<Bentley.Connect.Advisor.UI.Model.CommonItem>> dictionary = RssItemListManager.GetCommonItemsLists(RssItemListManager.DataSource.CacheOrWeb);
                    foreach (string key in dictionary.Keys)
                    {
                        if (!FeedReaderInstances.ContainsKey(key))
                        {
                            FeedReaderInstances.Add(key, new RssFeedReader());
                        }
                    }

                    // Read on the UI thread because it touches the reader control. With
                    // useCurrentSettings true and the reader UI present, the feature shown now is
                    // restored after loading; otherwise sdobj.SmartTab is used.
                    string previouslySelectedFeature = this.Dispatcher.Invoke(() => { return useCurrentSettings && UIController.RSSReaderUI != null && UIController.RSSReaderUI.rssReader != null ? UIController.RSSReaderUI.rssReader.GetSelectedFeature : sdobj.SmartTab; });
                    foreach (string key in dictionary.Keys)
                    {
                        // Going offline during the loop stops without refreshing the UI. Readers
                        // already filled in this pass keep their new content.
                        if (m_isOnline == false)
                        {
                            return;
                        }

                        if (m_endUpdateThread || m_endAllThreads)
                        {
                            return;
                        }
                        // When Search Results is the active smart tab and a search string is set,
                        // that feature's reader is skipped, so a reload does not replace the
                        // current search results.
                        if (sdobj.SmartTab == Properties.Resources.Feature_SearchResults && key == Properties.Resources.Feature_SearchResults && !string.IsNullOrEmpty(sdcobj.searchstr))
                        {
                            continue;
                        }
                        // The reader's own region, category, language, category-map and item
                        // collections are passed in as the targets to fill from the fetched list.
                        FeedReaderInstances[key].LoadCommonUrlDirectly(dictionary[key], FeedReaderInstances[key].RegionCommonItems, FeedReaderInstances[key].CategoryCommonItems, FeedReaderInstances[key].LanguageCommonItems, FeedReaderInstances[key].ItemsCategory, FeedReaderInstances[key].CommonItemList);
                    }
                    // The session entry shown on the selected tab is looked up by tab index. If it
                    // is the favourites smart tab, m_enableFavorite is cleared and favourites are
                    // redisplayed.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        Bentley.Connect.Advisor.UI.SessionDataController.SessionData c = sdcobj.SessionDataList.Find(x => x.ShowSmartTab == true && (int)x.TabName == this.ConnectAdvisorTabControl.SelectedIndex);
                        if (c != null && c.SmartTab == Properties.Resources.Feature_Favorite)
                        {
                            this.m_enableFavorite = false;
                            this.OnClickFavorites();
                        }
                    }));
                    // Queues the UI rebuild on the dispatcher for the feature captured before
                    // loading.
                    ShowCommonFeedsCrossThread(previouslySelectedFeature);
                }
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("rssReader BackgroundWorker_DoWork", ex);
            }
            m_backgroundWorker.DoWork -= new DoWorkEventHandler(BackgroundWorker_DoWork);
        }
        #endregion

        #region Network Handlers
        /// <summary>
        /// Runs on the network-change event thread. It waits DELAY_TIME before updating m_isOnline,
        /// which the background worker reads.
        /// </summary>
        private void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            System.Threading.Thread.Sleep(DELAY_TIME);
            m_isOnline = Utilities.IsNetworkAvailable(true);
        }

        /// <summary>
        /// Resets Utilities.s_isInternetConnection to null before waiting and checking again.
        /// Unlike the availability handler, it calls IsNetworkAvailable without the true argument.
        /// </summary>
        private void NetworkChange_NetworkAddressChanged(object sender, EventArgs e)
        {
            Utilities.s_isInternetConnection = null;
            System.Threading.Thread.Sleep(DELAY_TIME);
            m_isOnline = Utilities.IsNetworkAvailable();
        }
        #endregion

        /// <summary>
        /// Clears all four sort icons so that only the one set afterwards by UpdateSortIcons
        /// remains.
        /// </summary>
        private void CleanSortIcons()
        {
            this.menuItem_SortByDate.Icon = null;
            this.menuItem_SortByRelevance.Icon = null;
            this.menuItem_SortByTitle.Icon = null;
            this.menuItem_SortByAuthor.Icon = null;
        }

        /// <summary>
        /// Marks the active sort with a down icon for descending and an up icon for ascending on
        /// the matching menu item. For example, ByTitleAscending leaves only the title item showing
        /// the up icon.
        /// </summary>
        private void UpdateSortIcons()
        {
            CleanSortIcons();
            switch (this.m_sortByType)
            {
                case RssReader.SortType.ByDateDescending:
                    {
                        menuItem_SortByDate.Icon = ResourceProvider.GetImageFromFileName(ResourceProvider.FileNameDownItem);
                        break;
                    }
                case RssReader.SortType.ByDateAscending:
                    {
                        menuItem_SortByDate.Icon = ResourceProvider.GetImageFromFileName(ResourceProvider.FileNameUpItem);
                        break;
                    }
                case RssReader.SortType.ByAuthorDescending:
                    {
                        menuItem_SortByAuthor.Icon = ResourceProvider.GetImageFromFileName(ResourceProvider.FileNameDownItem);
                        break;
                    }
                case RssReader.SortType.ByAuthorAscending:
                    {
                        menuItem_SortByAuthor.Icon = ResourceProvider.GetImageFromFileName(ResourceProvider.FileNameUpItem);
                        break;
                    }
                case RssReader.SortType.ByRelevanceDescending:
                    {
                        menuItem_SortByRelevance.Icon = ResourceProvider.GetImageFromFileName(ResourceProvider.FileNameDownItem);
                        break;
                    }
                case RssReader.SortType.ByRelevanceAscending:
                    {
                        menuItem_SortByRelevance.Icon = ResourceProvider.GetImageFromFileName(ResourceProvider.FileNameUpItem);
                        break;
                    }
                case RssReader.SortType.ByTitleDescending:
                    {
                        menuItem_SortByTitle.Icon = ResourceProvider.GetImageFromFileName(ResourceProvider.FileNameDownItem);
                        break;
                    }
                case RssReader.SortType.ByTitleAscending:
                    {
                        menuItem_SortByTitle.Icon = ResourceProvider.GetImageFromFileName(ResourceProvider.FileNameUpItem);
                        break;
                    }
                // With an unknown value, no item keeps an icon, because CleanSortIcons has already
                // run.
                default:
                    break;
            }
        }

        /// <summary>
        /// The filter overlay is hidden only while both the category and region combos have
        /// everything selected; any narrower choice shows it. The language combo plays no part
        /// here.
        /// </summary>
        private void UpdateFilterButtonImage()
        {
            if (this.comboBox_FilterByCategory.IsAllSelected && this.comboBox_FilterByRegion.IsAllSelected)
            {
                this.image_button_FilterOverlay.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.image_button_FilterOverlay.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The content overlay appears as soon as any content type is deselected.
        /// </summary>
        private void UpdateContentButtonImage()
        {
            if (this.comboBox_FilterByContent.IsAllSelected)
            {
                this.image_button_ContentOverlay.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.image_button_ContentOverlay.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Update the Feature Combo box and the CheckBox List for Category, Region, Language
        /// </summary>
        public void UpdateCurrentUI(RssFeedReader rssFeedReader, string feature)
        {
            // Called on the UI thread with the reader for the given feature. It updates the
            // selected tab's feature combo, the event date, and the content, language and sort
            // filters, then re-initialises the category, region and language combos from the
            // reader, and calls ProcessCurrentUI last. An exception is logged and leaves the UI
            // partly updated.
            try
            {
                // The selected tab's name picks which feature combo is updated; any tab other than
                // General gets the learn-personal combo.
                string tabItemName = ((System.Windows.Controls.TabItem)this.ConnectAdvisorTabControl.SelectedItem).Name;
                if (tabItemName.Equals(Bentley.Connect.Advisor.UI.Properties.Constants.General))
                {
                    this.UpdateFeaturesComboBox(feature);
                }
                else
                {
                    this.UpdateLearnPersonalFeaturesComboBox(feature);
                }
                
                #region Event Calender
                // Events only: the saved session date sets the calendar day. "NA" or a date before
                // today falls back to today, so a saved date of yesterday shows today while a
                // future date is kept. Dates are parsed with the invariant culture.
                if (GetSelectedFeature == Properties.Resources.Feature_Events)
                {
                    var data = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(Properties.Resources.Feature_Events));
                    if (feature.Equals(Properties.Resources.Feature_Events))
                    {
                        if (data.Date == "NA")
                        {
                            Bentley.Connect.Advisor.UI.HtmlProviders.EventHtmlProvider.Instance.SelectedDate = DateTime.Now.Date;
                        }
                        else if (DateTime.Parse(data.Date, CultureInfo.InvariantCulture) < DateTime.Now.Date)
                        {
                            Bentley.Connect.Advisor.UI.HtmlProviders.EventHtmlProvider.Instance.SelectedDate = DateTime.Now.Date;
                        }
                        else
                        {
                            Bentley.Connect.Advisor.UI.HtmlProviders.EventHtmlProvider.Instance.SelectedDate = DateTime.Parse(data.Date, CultureInfo.InvariantCulture);
                        }
                    }
                }
                #endregion

                #region Filters
                // Content types default to those present in the reader's items. Some features
                // replace them with a fixed list, so their content filter offers types even when
                // no item has them.
                IEnumerable<ContentType> contentTypes = rssFeedReader.CommonItemList.Select(item => item.Type).Distinct();

                // Recent always offers three types. The middle one is RapidFeeds when BuddiUrl
                // contains the RapidFeeds host, and Communities otherwise.
                if (string.Compare(feature, Properties.Resources.Feature_Recent) == 0)
                {
                    ContentType communitiesOrRapidFeeds = ContentType.Communities;
                    
                    if(!string.IsNullOrEmpty(SmartAdvisorInformation.BuddiUrl) && SmartAdvisorInformation.BuddiUrl.Contains(Bentley.Connect.Advisor.UI.Properties.Constants.RapidFeedsHostURL))
                    {
                        communitiesOrRapidFeeds = ContentType.RapidFeeds;
                    }
                    else if( contentTypes.Contains(ContentType.Communities) )
                    {
                        communitiesOrRapidFeeds = ContentType.Communities;
                    }

                    contentTypes = new List<ContentType> { ContentType.LEARN, communitiesOrRapidFeeds , ContentType.YouTube };
                }
                else if (string.Compare(feature, Properties.Resources.Feature_SearchResults) == 0)
                {
                    contentTypes = new List<ContentType> { ContentType.LEARN, ContentType.Communities , ContentType.YouTube , ContentType.ProductDocumentation};
                }
                else if (string.Compare(feature, Properties.Resources.Feature_OngoingTraining) == 0)
                {
                    contentTypes = new List<ContentType> { ContentType.LEARN };
                }
                else if (string.Compare(feature, Properties.Resources.Feature_ContextualAdvices) == 0)
                {
                    contentTypes = new List<ContentType> { ContentType.LEARN , ContentType.ProductDocumentation };
                }


                // The header, content, language and sort filters are updated before the combos are
                // re-initialised, so the page built by ProcessCurrentUI reflects the new
                // selections.
                UpdateCategoryFilterHeader(contentTypes);
                UpdateContentFilter(contentTypes);
                UpdateLanguageFilterVisibility(feature);
                UpdateContentFiltersCount(rssFeedReader.CommonItemList.ToList());
                UpdateSortFilter(rssFeedReader.CommonItemList);

                this.comboBox_FilterByCategory.Initialize(rssFeedReader.CategoryCommonItems, null);
                this.comboBox_FilterByRegion.Initialize(rssFeedReader.RegionCommonItems, null);
                // Only the language combo gets default selections, from
                // GetDefaultSelectedLanguages for this feature; category and region are passed
                // null.
                this.comboBox_FilterByLanguage.Initialize(rssFeedReader.LanguageCommonItems, this.GetDefaultSelectedLanguages(feature));
                #endregion

                ProcessCurrentUI();

            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("rssReader UpdateCurrentUI", ex);
            }
        }
        
        /// <summary>
        /// Rebuilds the displayed page for the selected feature from the current filter selections.
        /// It does nothing if that feature has no reader. Each filter step narrows the list
        /// produced by the step before.
        /// </summary>
        public void ProcessCurrentUI()
        {
            try
            {
                string feature = this.GetSelectedFeature;
                if (!this.FeedReaderInstances.ContainsKey(feature))
                {
                    return;
                }

                // The category filter seeds the list. When it returns null or an empty list, the
                // list stays empty, every intersection below keeps it empty, and the page becomes
                // one of the empty-list documents.
                List<Bentley.Connect.Advisor.UI.Model.CommonItem> filteredItems = new List<Bentley.Connect.Advisor.UI.Model.CommonItem>();
                List<Bentley.Connect.Advisor.UI.Model.CommonItem> commonItems_category = this.GetCurrentCategoryFilterItems;
                if (commonItems_category != null && commonItems_category.Count > 0)
                {
                    filteredItems = commonItems_category;
                }

                List<Bentley.Connect.Advisor.UI.Model.CommonItem> commonItems_region = this.GetCurrentRegionFilterItems;
                // A null region list skips region filtering, while an empty one removes
                // everything. Intersect also drops duplicates, using the item type's default
                // equality.
                if (commonItems_region != null)
                {
                    filteredItems = filteredItems.Intersect(commonItems_region).ToList();
                }

                List<Bentley.Connect.Advisor.UI.Model.CommonItem> commonItems_language = this.GetCurrentLanguageFilterItems;
                if (commonItems_language != null)
                {
                    filteredItems = filteredItems.Intersect(commonItems_language).ToList();
                }

                // Keeps the items whose Type name equals the Tag of a selected content filter
                // entry. For example, with only an entry tagged LEARN selected, items of every
                // other type are dropped.
                filteredItems = filteredItems.Where(commonItem => this.comboBox_FilterByContent.ActualItems.Where(item => item.IsSelected).Select(filterItem => filterItem.Tag).Contains(commonItem.Type.ToString())).ToList();

                string filterText = this.textBox_Search.Text;
                // With search text, the items are searched, then sorted, then highlighted.
                // Highlighting last keeps the inserted span markup out of matching and sorting.
                if (!string.IsNullOrEmpty(filterText))
                {
                    List<Bentley.Connect.Advisor.UI.Model.CommonItem> list = this.Search(filterText, filteredItems);
                    list = this.Sort(this.m_sortByType, list);
                    list = this.HighlightSearch(filterText, list);
                    filteredItems = list;
                }
                else
                {
                    filteredItems = this.Sort(this.m_sortByType, filteredItems);
                }

                hc(filteredItems.Count.ToString() + " " + Properties.Resources.NumberOfItems);
                // Shows the list, the shown and total counts, the filter counts, the overlays, the
                // clear-filters button and the sort icons. The total is the size of the feature's
                // full item list, so it ignores filters.
                if (!string.IsNullOrEmpty(feature))
                {
                    this.SetWebBrowserHtml(filteredItems);
                    this.SetDisplayingText(filteredItems.Count, this.FeedReaderInstances[feature].CommonItemList.Count);
                    UpdateFilterCounts(feature, filteredItems, commonItems_category);
                    this.UpdateFilterButtonImage();
                    this.UpdateContentButtonImage();
                    this.UpdateClearFiltersButton();
                    this.UpdateSortIcons();
                }
                else
                {
                    CALogger.Instance.Info("m_currentFeature is NULL. NULL not expected here");
                }
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("rssReader ProcessCurrentUI", ex);
            }
        }
        /// <summary>
        /// Stores the date string on the session entry whose smart tab is the selected feature;
        /// UpdateCurrentUI reads it back for Events. If no entry matches, the resulting exception
        /// is logged under the ProcessCurrentUI label.
        /// </summary>
        public void SaveSelectedDate(string dateToSave)
        {
            try
            {
                var sessionData = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(GetSelectedFeature));
                sessionData.Date = dateToSave;
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("rssReader ProcessCurrentUI", ex);
            }
        }

        public string GetEventsDisplayDocument(List<Bentley.Connect.Advisor.UI.Model.CommonItem> itemsList)
        {
            return Bentley.Connect.Advisor.UI.HtmlProviders.EventHtmlProvider.Instance.GetEventsDisplayDocument(itemsList);
        }
        
        /// <summary>
        /// Chooses the page for a list. A null or empty list gets a message page in this order of
        /// priority: search text present, then any filter with nothing selected, then the
        /// favourites feature, and otherwise no new feeds. A non-empty list gets the plain
        /// document, or, when isCollapsable is set, the grouped document.
        /// </summary>
        private string GetDefaultDisplayDocument(List<Bentley.Connect.Advisor.UI.Model.CommonItem> itemsList, bool isCollapsable)
        {
            if (itemsList == null || itemsList.Count == 0)
            {
                if (!string.IsNullOrEmpty(this.textBox_Search.Text))
                {
                    return BaseHtmlProvider.GetNoSearchResultsDocument(this.textBox_Search.Text);
                }
                else if (this.comboBox_FilterByCategory.IsNoneSelected || this.comboBox_FilterByRegion.IsNoneSelected || this.comboBox_FilterByContent.IsNoneSelected || this.comboBox_FilterByLanguage.IsNoneSelected)
                {
                    return BaseHtmlProvider.GetNoResultInfoDocument();
                }
                else if(comboBox_Features.Text == Properties.Resources.Feature_Favorite)
                {
                    return BaseHtmlProvider.GetNoFavoritesDocument();
                }
                return BaseHtmlProvider.GetNoNewFeedsDocument();
            }
            else if (!isCollapsable)
            {
                return BaseHtmlProvider.GetDefaultDisplayDocument(itemsList);
            }
            else
            {
                // Only Recent, Search Results and Favourites have a configured section to expand;
                // other features pass null.
                ContentType? expandableContentType = null;
                if( GetSelectedFeature == Properties.Resources.Feature_Recent)
                {
                    expandableContentType = SmartAdvisorInformation.ExpandContentType_Recent;
                }
                else if (GetSelectedFeature == Properties.Resources.Feature_SearchResults)
                {
                    expandableContentType = SmartAdvisorInformation.ExpandContentType_Search;
                }
                else if (GetSelectedFeature == Properties.Resources.Feature_Favorite)
                {
                    expandableContentType = SmartAdvisorInformation.ExpandContentType_Favorite;
                }
                return BaseHtmlProvider.GetCollapsableResultDocument(itemsList, expandableContentType);
            }
        }

        /// <summary>
        /// The HTML is built on the calling thread, and navigation is queued on the dispatcher.
        /// Events always use the events page. Recent, Search Results and Favourites use the
        /// collapsible layout only when the modern UI flag is set; everything else uses the plain
        /// document.
        /// </summary>
        private void SetWebBrowserHtml(List<Bentley.Connect.Advisor.UI.Model.CommonItem> itemsList)
        {
            try
            {
                string htmlString = string.Empty;
                string selectedFeature = this.GetSelectedFeature;
                if (selectedFeature.Equals(Bentley.Connect.Advisor.UI.Properties.Resources.Feature_Events))
                {
                    htmlString = GetEventsDisplayDocument(itemsList);
                }
                else if( (selectedFeature.Equals(Bentley.Connect.Advisor.UI.Properties.Resources.Feature_Recent) || selectedFeature.Equals(Bentley.Connect.Advisor.UI.Properties.Resources.Feature_SearchResults) ||
                                selectedFeature.Equals(Bentley.Connect.Advisor.UI.Properties.Resources.Feature_Favorite)) && SmartAdvisorInformation.SessionComData.UseModernUI)
                {
                    htmlString = GetDefaultDisplayDocument(itemsList, true);
                }
                else
                {
                    htmlString = GetDefaultDisplayDocument(itemsList, false);
                }

                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Navigation happens whenever UIController.RSSReaderUI is set, and the
                    // window's visibility does not change the outcome. Otherwise an error is
                    // logged and the page is left unchanged.
                    if (UIController.RSSReaderUI != null || (UIController.RSSReaderUI != null && Window.GetWindow(UIController.RSSReaderUI).IsVisible == false ))
                    {
                        // Only the LearnPersonal and General tabs have a browser here; any other
                        // tab name leaves the page unchanged.
                        string name = ((System.Windows.Controls.TabItem)this.ConnectAdvisorTabControl.SelectedItem).Name;
                        if (name.Equals(Bentley.Connect.Advisor.UI.Properties.Constants.LearnPersonal))
                        {
                            this.LearnPersonalWebBrowserContent.NavigateToString(htmlString);
                        }
                        else if (name.Equals(Bentley.Connect.Advisor.UI.Properties.Constants.General))
                        {
                            this.webBrowser_Content.NavigateToString(htmlString);
                        }
                    }
                    else
                    {
                        CALogger.Instance.Error("Unable to SetWebBrowserHtml as RSSReaderUI is null");
                    }
                }));
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error("rssReader UpdateWebUI", ex);
            }
        }

        /// <summary>
        /// Writes the same shown and total pair into three labels. For example, 12 of 40 items
        /// gives the resource text, two spaces, then "(12/40)".
        /// </summary>
        private void SetDisplayingText(int displayItemsCount, int displayItemsTotalCount)
        {
            this.textBlock_ContentTypeDisplaying.Text = string.Format("{0}  ({1}/{2})", Properties.Resources.Displaying, displayItemsCount, displayItemsTotalCount);
            this.textBlock_FilterDisplaying.Text = string.Format("{0}  ({1}/{2})", Properties.Resources.Filter, displayItemsCount, displayItemsTotalCount);
            this.textBlock_SortDisplaying.Text = string.Format("{0}  ({1}/{2})", Properties.Resources.Displaying, displayItemsCount, displayItemsTotalCount);
        }
        /// <summary>
        /// Wraps each case-insensitive occurrence of the search terms in original with a highlight
        /// span. Quoted phrases become single terms, and the remaining text is split on AND, OR,
        /// NOT, &amp;, +, |, quotes and spaces.
        /// </summary>
        private string SetHighlightFoundText(string foundText, string original)
        {
            var deList = new string[] { " AND ", " OR ", " NOT ", " & ", " + ", " | ", "\"", " " };
            var tagsList = new List<string>();
            // Each quoted phrase is added without its quotes and removed from foundText, so its
            // words are not split again below. For example, steel "beam load" AND column yields
            // the terms beam load, steel and column.
            foreach (var m in System.Text.RegularExpressions.Regex.Matches(foundText, "\"([^\"]*)\""))
            {
                if (!string.IsNullOrEmpty(m.ToString().Trim(new char[] { '\"' })))
                    tagsList.Add(m.ToString().Trim(new char[] { '\"' }));

                foundText = foundText.Replace(m.ToString(), "");
            }

            tagsList.AddRange(foundText.Split(deList, StringSplitOptions.RemoveEmptyEntries));

            string tmpstr;
            // Drops bare operator tokens that splitting can leave, such as a leading AND with no
            // space before it. List.Remove deletes only the first occurrence of each.
            foreach (var p in deList)
            {
                tmpstr = p.Trim();
                tagsList.Remove(tmpstr);
            }


            // If no term occurs in the text, it is returned untouched without any markup.
            if (!tagsList.Any(s => original.IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0))
            {
                return original;
            }
            // Longest terms come first, so a phrase is wrapped before a shorter term inside it.
            // Later matches of the shorter term are checked against existing spans by
            // IsIndexInsideTag.
            tagsList.Sort((x, y) => -1 * x.Length.CompareTo(y.Length));
            foreach (var item in tagsList)
            {
                var index = original.IndexOf(item, StringComparison.OrdinalIgnoreCase);
                while (index >= 0)
                {
                    if (index != -1 && !Utilities.IsIndexInsideTag(original, index, "<span class=\"highlight\">", @"span>"))
                    {
                        // The closing tag is inserted first so that the match index stays valid
                        // for the opening tag. The search then resumes past both tags: for a
                        // 4-letter term at index 10, it restarts at 10 + 4 + 7 + 24 = 45.
                        original = original.Insert(index + item.Length, "</span>");
                        original = original.Insert((index - 1 < 0) ? 0 : index, "<span class=\"highlight\">");
                        index = original.IndexOf(item, ((index + item.Length) + "</span>".Length) + ("<span class=\"highlight\">").Length, StringComparison.OrdinalIgnoreCase);
                    }
                    else
                    {
                        // A match already inside a highlight is skipped by searching again just
                        // past it.
                        index = original.IndexOf(item, index + item.Length, StringComparison.OrdinalIgnoreCase);
                    }
                }
            }
            return original;

        }

        /// <summary>
        /// Called from the worker thread. The reader lookup and UI rebuild are queued on the
        /// dispatcher, and a feature with no reader leaves the UI unchanged.
        /// </summary>
        private void ShowCommonFeedsCrossThread(string feature)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (this.FeedReaderInstances.ContainsKey(feature))
                {
                    this.UpdateCurrentUI(this.FeedReaderInstances[feature], feature);
                }
            }));
        }

        /// <summary>
        /// Shows a given item list as the contextual advice feature. The feature combo is switched
        /// on the calling thread. On a thread-pool task, the feature's reader is replaced with a
        /// new one and filled, and the UI rebuild is queued on the dispatcher. The scoped logger is
        /// disposed when the task finishes, so its scope covers the background load.
        /// </summary>
        public void DisplayLiveRecommendations(List<Bentley.Connect.Advisor.UI.Model.CommonItem> commonItems)
        {
            CAScopedLogger logger = new CAScopedLogger("ContextualAdvices");

            string contextualFeature = Bentley.Connect.Advisor.UI.Properties.Resources.Feature_ContextualAdvices;
            this.UpdateFeaturesComboBox(contextualFeature);
            _ = Task.Run(() =>
            {
                CALogger.Instance.Debug("DisplayLiveRecommendations Finished");
                if (this.FeedReaderInstances.ContainsKey(contextualFeature))
                {
                    // Replacing the reader instead of reusing it drops items from an earlier call.
                    this.FeedReaderInstances.Remove(contextualFeature);
                }
                this.FeedReaderInstances.Add(contextualFeature, new RssFeedReader());
                this.FeedReaderInstances[contextualFeature].LoadCommonUrlDirectly(commonItems, this.FeedReaderInstances[contextualFeature].RegionCommonItems, this.FeedReaderInstances[contextualFeature].CategoryCommonItems, this.FeedReaderInstances[contextualFeature].LanguageCommonItems, this.FeedReaderInstances[contextualFeature].ItemsCategory, this.FeedReaderInstances[contextualFeature].CommonItemList);
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.UpdateCurrentUI(this.FeedReaderInstances[contextualFeature], contextualFeature);
                }));
                logger.Dispose();
            });
        }
        /// <summary>
        /// async void, so callers cannot await it. It searches for the GUIDS text, then for
        /// HelpTopic if given, and polls m_isSearchCompleted every 100 ms for about 30 seconds. It
        /// then shows whatever the search-results reader holds as contextual advice, even if the
        /// wait ran out.
        /// </summary>
        public async void DisplayLiveRecommendations(string GUIDS, string HelpTopic = null)
        {
            using (CAScopedLogger logger = new CAScopedLogger("DisplayLiveRecommendations", true))
            {
                // ProcessGlobalSearch starts its own task and returns, so this await ends before
                // the search does. The completion flag polled below is what actually waits for the
                // results.
                await Task.Run(() => this.ProcessGlobalSearch(GUIDS, true, true, false) );

                if (HelpTopic != null)
                {
                    await Task.Run(() => this.ProcessGlobalSearch(HelpTopic, false, false));
                }

                // Dispatcher.Invoke returns the async lambda's Task, which is awaited here, so the
                // polling runs on the UI thread without blocking it.
                await this.Dispatcher.Invoke(async () =>
                {
                    int waitCount = 30 * 10;    //30 seconds and checking at 100 ms interval
                    while (this.m_isSearchCompleted == false)
                    {
                        await Task.Delay(100);
                        if (--waitCount < 0) break;
                    }

                    this.DisplayLiveRecommendations(this.FeedReaderInstances[Properties.Resources.Feature_SearchResults].CommonItemList);
                });
            }
        }

        /// <summary>
        /// Starts the search on a thread-pool task and returns at once; m_isSearchCompleted stays
        /// false until the results are stored. The results are stored under cache key 100 and
        /// passed to Add. When updateUI is true, the Search Results feature is selected, and
        /// waitForRefresh then schedules a refresh after the cache expiry.
        /// </summary>
        public void ProcessGlobalSearch(string criteria, bool updateUI = true, bool waitForRefresh = true, bool doFT = true)
        {
#pragma warning disable
            this.m_isSearchCompleted = false;
            Task.Run(async () =>
            {
                int i = 0;
                // While m_bEndRunningThread is set, asks the controller to instantiate the RSS UI
                // every 100 ms. After at most 51 tries, about 5 seconds, it searches anyway.
                while (m_bEndRunningThread)
                {
                    UIController.ConnectAdvisorUI.InstantiateRSSUI();
                    await Task.Delay(100);
                    i++;

                    if(i > 5 * 10)       //Wait for Maximum 5 seconds only. Then keep searching with the current index.
                    {
                        break;
                    }
                }
                if (i > 0)
                {
                    Bentley.Connect.Advisor.Logging.CALogger.Instance.Info("ProcessGlobalSearch, Wait over instantiate feed cache  for #" + i.ToString());
                }

                #region add search results

                List<Bentley.Connect.Advisor.UI.Model.CommonItem> searchCommonItems = new List<Bentley.Connect.Advisor.UI.Model.CommonItem>();

                // A failure reading the rapid-feeds cache is ignored without logging, while one
                // for communities is logged. Either way the search continues.
                try { searchCommonItems.AddRange(m_feedCacheList[(int)RSSFeedCacheType.RapidFeeds].CommonItemList); } catch { }
                try { searchCommonItems.AddRange(m_feedCacheList[(int)RSSFeedCacheType.Communities].CommonItemList); }
                catch (Exception ex)
                {
                    CALogger.Instance.Exception("catch (Exception ex)", ex);
                }

                int error_code = -1;
                try
                {
                    // Search's return code is kept for the fallback and the search button below; 0
                    // counts as success there even with no items.
                    error_code = Search(criteria);
                    #region LEARN Search

                    // Each search is awaited before its handler's CommonItemList is read, so the
                    // lists are appended in order: cached feeds, learning results, then
                    // documentation.
                    Task t1 = Task.Run(() => m_smartAndLiveAdvLearnCacheHandler.LearnOCSearch(criteria));
                    await t1;
                    if (m_smartAndLiveAdvLearnCacheHandler.CommonItemList != null && m_smartAndLiveAdvLearnCacheHandler.CommonItemList.Count > 0)
                    {
                        searchCommonItems.AddRange(m_smartAndLiveAdvLearnCacheHandler.CommonItemList);
                        Bentley.Connect.Advisor.Logging.CALogger.Instance.Info("ProcessGlobalSearch CommonItemList.Count =" + m_smartAndLiveAdvLearnCacheHandler.CommonItemList.Count);

                    }

                    #endregion

                    #region prd-doc Search
                    Task t2 = Task.Run(() => m_smartAndLiveAdvProduceDocCacheHandler.PrdOCSearch(criteria));
                    await t2;
                    if (m_smartAndLiveAdvProduceDocCacheHandler.CommonItemList != null && m_smartAndLiveAdvProduceDocCacheHandler.CommonItemList.Count > 0)
                    {
                        searchCommonItems.AddRange(m_smartAndLiveAdvProduceDocCacheHandler.CommonItemList);
                        Bentley.Connect.Advisor.Logging.CALogger.Instance.Info("ProcessGlobalSearch CommonItemList.Count =" + m_smartAndLiveAdvProduceDocCacheHandler.CommonItemList.Count);
                    }
                    #endregion

                    #region If No Search Results then fetch older ones
                    // Fallback when nothing was found, Search returned 0 and cache key 98 exists:
                    // every cached list is merged, sorted newest SortDate first, and the first 40
                    // are taken. For example, 120 cached items give their 40 latest.
                    if ((searchCommonItems == null || searchCommonItems.Count == 0) && error_code == 0 && m_feedCacheList.ContainsKey(98))
                    {
                        int number_of_results_to_be_fetched = 40;
                        List<Bentley.Connect.Advisor.UI.Model.CommonItem> oldItems = new List<Bentley.Connect.Advisor.UI.Model.CommonItem>();
                        foreach (var m_RSSFeedData in m_feedCacheList.Values)
                        {
                            oldItems.AddRange(m_RSSFeedData.CommonItemList);
                        }
                        searchCommonItems.AddRange(oldItems.OrderByDescending(item => item.SortDate).Take(number_of_results_to_be_fetched));
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Exception("catch (Exception ex)", ex);
                }
                // Key 100 holds the latest search: an existing entry gets the new list, otherwise
                // a Search cache entry is created. Add is then called with the same key and list
                // and isCache false.
                if (m_feedCacheList.ContainsKey(100))
                {
                    m_feedCacheList[100].CommonItemList = searchCommonItems;
                }
                else
                {
                    m_feedCacheList.Add(100, new RSSDataCache(RSSFeedCacheType.Search, null, searchCommonItems, null));
                }
                Add(100, searchCommonItems, isCache: false);

                int cnt = searchCommonItems.Count();
                if (cnt > 0)
                {
                    Bentley.Connect.Advisor.Logging.CALogger.Instance.Info(">>>>>>>>>>>>>>>>>>>>>>>>>> OC SEARCH SUCC:" + cnt);
                }
                else
                {
                    Bentley.Connect.Advisor.Logging.CALogger.Instance.Warning(">>>>>>>>>>>>>>>>>>>>>>>>>> OC SEARCH FAIL: No Results");
                }
                // Set before the UI updates below, so pollers such as DisplayLiveRecommendations
                // can read the stored results as soon as the flag flips.
                m_isSearchCompleted = true;

                #endregion

                #region update filter only on results found or not searching for 
                Dispatcher.Invoke(() =>
                {
                // A search button is added only when the search box has text. With results or
                // error code 0, it shows the search-category image and the plain text. Otherwise
                // it shows the bare search image and the text followed by m_resultCount in
                // brackets.
                if (!string.IsNullOrEmpty(rss_SearchBox_Text))
                {
                    if (cnt > 0 || error_code == 0)
                    {
                        m_convertedName = Image.BoxSearchCategory;
                        m_ImageName = Image.Search + "_" + m_convertedName;
                        m_title = rss_SearchBox_Text;
                    }
                    else
                    {
                        m_convertedName = rss_SearchBox_Text;
                        m_ImageName = Image.Search;
                        m_title = rss_SearchBox_Text + " (" + m_resultCount + ")";
                    }
                    Utilities.AddSearchFilterButton(m_grRoot, m_convertedName, ResourceProvider.GetImageFromFileName(m_ImageName), ref this.m_topicButton, FilterCanvas, Image_MouseLeftButtonDown, rss_SearchBox_Text);
                    if (FilterCanvas.ActualWidth >= Home_WP_Width)
                        ShowHideLeftRight();
                    else
                        ShowHideRightPanel(false);

                }
                });
                #endregion

                if (updateUI)
                {
                    Dispatcher.Invoke(() =>
                    {
                        SetSelectedFilters(m_showOldPanel);

                        m_QuickFilterAdded = false;
                        // Switches the feature combo to the Search Results entry found by value;
                        // m_QuickFilterAdded is cleared first. If the entry is missing, FindIndex
                        // gives -1, which clears the selection.
                        comboBox_Features.SelectedIndex = featuresCommonItemList.FindIndex(commonItem => commonItem.Value == Properties.Resources.Feature_SearchResults);

                        // The refresh task waits CacheExpiry and refreshes only if the cache's
                        // search key still equals the search box text, so an older timer does
                        // nothing after a different search. Replacing m_refreshCacheTask does not
                        // stop a task already running.
                        if (waitForRefresh)
                        {
                            m_refreshCacheTask = null;
                            this.m_refreshCacheTask = Task.Run(async () =>
                            {
                                await Task.Delay(SmartAdvisorInformation.CacheExpiry);


                                await Task.Run(() =>
                                {
                                    if (FeedCacheHandler.Instance.CacheSearchKey == rss_SearchBox_Text)
                                        RefreshCachedContent();
                                });
                            });
                        }
                    }
                    );
                }

            });
#pragma warning restore
        }

        /// <summary>
        /// Parses description as HTML with MSHTML and returns the inner text of the first P
        /// element. It returns an empty string when there is no P element or when parsing throws.
        /// When title is empty on entry, it is set to the text of the last title element found.
        /// </summary>
        private string extractDescription(string description, ref string title)
        {
            try
            {
                mshtml.HTMLDocument hdoc = new mshtml.HTMLDocument() as mshtml.HTMLDocument;
                IHTMLDocument2 doc = (IHTMLDocument2)hdoc;
                // Writing the markup into the document is what makes the element queries below see
                // it.
                doc.write(description);

                //Check for title just in case
                if (title == "")
                {
                    IHTMLElementCollection titleElements = hdoc.getElementsByTagName("title");
                    foreach (IHTMLElement el in titleElements)
                    {
                        title = el.innerText;
                    }
                }
                IHTMLElementCollection headers = hdoc.getElementsByTagName("P");
                foreach (IHTMLElement hdr in headers)
                {
                    return hdr.innerText;
                }
            }
            catch
            {
            }
            return "";
        }
    }
}
