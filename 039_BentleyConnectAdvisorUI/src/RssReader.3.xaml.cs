/*
 * Provides search, highlighting, sorting and filtering for the feed items shown by the RssReader
 * control. Search reduces the query to lowercase words and quoted phrases and keeps any item whose
 * text contains one of them, and HighlightSearch returns clones with their text passed through
 * SetHighlightFoundText. The event handlers find the selected tab's entry in
 * sdcobj.SessionDataList by its smart-tab name, change its sort order, content list or visibility,
 * and then call ProcessCurrentUI to redraw. The Enter key and the search button start a global
 * search only while m_isSearchCompleted is set, and their catch blocks set that flag again so a
 * failed search does not block the next one.
 */
namespace Bentley.Connect.Advisor.UI {
    using Bentley.Connect.Advisor.Logging;
    using Bentley.Connect.Advisor.UI.Controls;
    using Bentley.Connect.Advisor.UI.Enums;
    using Bentley.Connect.Advisor.UI.Helpers;
    using Bentley.Connect.Advisor.UI.Model;
    using Bentley.Connect.Advisor.UI.Model.LearnModel;
    using Bentley.Connect.Advisor.UI.Properties;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows.Controls;
    using System.Windows.Input;
    
    /// <summary>
    /// Interaction logic for RssReader.xaml
    /// </summary>
    public partial class RssReader : UserControl {
        #region Util
        /// <summary>
        /// Returns, in input order, each item where any search word is a substring of the
        /// lowercased title, description, author or, for a LearnItem, skills taught, so words
        /// combine as OR. For example, the query "site plan" bridge AND road gives the words site
        /// plan, bridge and road. Split is case-sensitive, so only uppercase AND, OR and NOT act as
        /// delimiters, and a word after NOT is still searched rather than excluded. A hyphen also
        /// splits, so multi-story becomes multi and story. A query with no words matches nothing
        /// and returns an empty list.
        /// </summary>
        private List<CommonItem> Search(string criteria, List<CommonItem> commonItems) {
            List<CommonItem> foundMatches = new List<CommonItem>();
            string[] delimiters = new string[] { " ", "AND", "OR", "NOT", "+", "&", "-", "\"" };
            List<string> wordsToFind = new List<string>();
            // Each quoted phrase is kept whole as one search word, with its quote marks trimmed
            // and its text lowercased.
            foreach (var item in Regex.Matches(criteria, "\"([^\"]*)\"")) {
                wordsToFind.Add(item.ToString().Trim('"').ToLowerInvariant());
            }
            // The phrases are removed before splitting so their words are not also added one by
            // one; a lone unmatched quote is still dropped because the quote mark is a delimiter.
            criteria = Regex.Replace(criteria, "\"([^\"]*)\"", "");
            var splitCriteria = criteria.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
            // The words are lowercased here, and each field is lowercased before Contains, so
            // matching ignores case on both sides.
            splitCriteria = splitCriteria.Select(s => s.ToLowerInvariant()).ToArray();
            wordsToFind.AddRange(splitCriteria);
            // Each item is added once at most, because the first field that matches adds it and
            // continue skips the remaining fields.
            foreach (var commonItem in commonItems) {
                if (!string.IsNullOrEmpty(commonItem.Title) &&
                            wordsToFind.Any(commonItem.Title.ToLower().Contains)) {
                    foundMatches.Add(commonItem);
                    continue;
                }
                if (!string.IsNullOrEmpty(commonItem.Description) &&
                            wordsToFind.Any(commonItem.Description.ToLower().Contains)) {
                    foundMatches.Add(commonItem);
                    continue;
                }
                if (!string.IsNullOrEmpty(commonItem.Author) &&
                            wordsToFind.Any(commonItem.Author.ToLower().Contains)) {
                    foundMatches.Add(commonItem);
                    continue;
                }
                // Only LearnItem carries SkillsTaught, so other item types are matched on the
                // three common fields alone.
                LearnItem learnItem = commonItem as LearnItem;
                if (learnItem != null && !string.IsNullOrEmpty(learnItem.SkillsTaught) &&
                                wordsToFind.Any(learnItem.SkillsTaught.ToLower().Contains)) {
                    foundMatches.Add(learnItem);
                    continue;
                }
            }
            return foundMatches;
        }

        /// <summary>
        /// Null or empty input gives a new empty list. Otherwise the result holds one clone per
        /// item, in the same order. The highlighted strings are assigned to the object returned by
        /// DeepClone, and the fields are read from the source item and never written to it. Only
        /// RestrictedTitle, Author, Description and RestrictedDescription are highlighted; Title is
        /// left as cloned. A null field stays null instead of being passed to
        /// SetHighlightFoundText.
        /// </summary>
        private List<CommonItem> HighlightSearch(string criteria, List<CommonItem> commonItems) {
            if (commonItems == null || commonItems.Count == 0)
                return new List<CommonItem>();
            List<CommonItem> searchCommonItems = new List<CommonItem>(); ;
            foreach (var commonItem in commonItems) {
                CommonItem customCommonItem = commonItem.DeepClone();
                if (customCommonItem.Type == ContentType.LEARN || customCommonItem.Type == ContentType.YouTube) {
                    customCommonItem.RestrictedTitle =
                        commonItem.RestrictedTitle == null ? null : SetHighlightFoundText(criteria, commonItem.RestrictedTitle);
                } else {
                    customCommonItem.RestrictedTitle =
                        commonItem.RestrictedTitle == null ? null : SetHighlightFoundText(criteria, commonItem.RestrictedTitle);
                }
                customCommonItem.Author =
                    commonItem.Author == null ? null : SetHighlightFoundText(criteria, commonItem.Author);
                customCommonItem.Description =
                    commonItem.Description == null ? null : SetHighlightFoundText(criteria, commonItem.Description);
                customCommonItem.RestrictedDescription =
                    commonItem.RestrictedDescription == null ? null : SetHighlightFoundText(criteria, commonItem.RestrictedDescription);
                searchCommonItems.Add(customCommonItem);
            }
            return searchCommonItems;
        }
        #endregion Util

        #region Event
        /// <summary>
        /// Refreshes the view on every keystroke, then gives the trimmed text and the text box to
        /// AutoCompleteMgr for suggestions; errors are logged and do not reach the UI.
        /// </summary>
        private void Searchbox_TextChanged(object sender, TextChangedEventArgs e) {
            try {
                ProcessCurrentUI();
                AutoCompleteMgr.HandleIncomingString(textBox_Search.Text.Trim(), textBox_Search);
            } catch (Exception ex) {
                CALogger.Instance.Error("rssReader Searchbox_TextChanged", ex);
            }
        }

        /// <summary>
        /// Runs in three steps: it moves the General and LearnPersonal tabs to their search and
        /// training views, it starts the global search when no search is running, and it leaves
        /// favorites mode if that mode is on and the box holds text. The feature-tracking and sort
        /// handlers below do not take part in this flow.
        /// </summary>
        public void Searchbox_EnterPressed(object sender, KeyEventArgs e) {
            try {
                const string strFeatureFavorite = "Feature_Favorite";
                var resource = Properties.Resources.ResourceManager.GetString(strFeatureFavorite);
                // Find returns null when no General tab entry is showing its smart tab; in that
                // case the General tab is left as it is.
                var sessionData = sdcobj.SessionDataList.Find(x => x.ShowSmartTab == true && x.TabName == TabName.General);
                if (sessionData != null) {
                    sessionData.ShowSmartTab = false;
                    // The current General view is hidden first, and then the search-results entry
                    // is shown. If that entry is missing, no General entry is left showing.
                    sessionData = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(Properties.Resources.Feature_SearchResults) && x.TabName == TabName.General);
                    if (sessionData != null) {
                        sessionData.ShowSmartTab = true;
                    }
                }

                // The LearnPersonal tab is moved the same way, but to the ongoing-training view
                // rather than to search results.
                sessionData = sdcobj.SessionDataList.Find(x => x.ShowSmartTab == true && x.TabName == TabName.LearnPersonal);
                if (sessionData != null) {
                    sessionData.ShowSmartTab = false;
                    sessionData = sdcobj.SessionDataList.Find(x => x.SmartTab == Properties.Resources.Feature_OngoingTraining && x.TabName == TabName.LearnPersonal);
                    if (sessionData != null) {
                        sessionData.ShowSmartTab = true;
                    }
                }
                // The flag is set even when the search is skipped because an earlier one has not
                // completed.
                isSearchEnterPresssed = true;
                // While a search is running, m_isSearchCompleted is false and Enter does nothing
                // further here; the catch block sets it again if this handler fails.
                if (m_isSearchCompleted) {
                    ProcessGlobalSearch(textBox_Search.Text, true, true, true);
                    // The query is stored in the session only after ProcessGlobalSearch has been
                    // called with it.
                    sdcobj.searchstr = textBox_Search.Text;
                }
                //Update Favorite icon once again
                if (m_enableFavorite && !string.IsNullOrEmpty(textBox_Search.Text.Trim())) {
                    button_Favorites_image.Content = TryFindResource("icon-favoritesOff");
                    // The loop runs backwards so RemoveAt does not shift unvisited items. With
                    // items A, Fav, Fav, a forward loop would remove index 1, move the second Fav
                    // to index 1 and then skip it.
                    for (int i = comboBox_Features.Items.Count - 1; i >= 0; i--) {
                        ComboBoxItem cbi = (ComboBoxItem)comboBox_Features.Items[i];
                        if (cbi.Content.Equals(resource)) {
                            comboBox_Features.Items.RemoveAt(i);
                        }
                    }

                    for (int i = LearnPersonalFeaturesComboBox.Items.Count - 1; i >= 0; i--) {
                        ComboBoxItem cbi = (ComboBoxItem)LearnPersonalFeaturesComboBox.Items[i];
                        if (cbi.Content.Equals(resource)) {
                            LearnPersonalFeaturesComboBox.Items.RemoveAt(i);
                        }
                    }
                    // The feature combo boxes are enabled again once the favorite entries are
                    // gone.
                    comboBox_Features.IsEnabled = true;
                    LearnPersonalFeaturesComboBox.IsEnabled = true;
                    m_enableFavorite = false;
                }
            } catch (Exception ex) {
                CALogger.Instance.Error("rssReader Searchbox_EnterPressed", ex);
                // The flag is set again on failure so that a later Enter or button click can start
                // a new search.
                m_isSearchCompleted = true;
            }
        }

        /// <summary>
        /// Works like Searchbox_EnterPressed, but it does not switch the General or LearnPersonal
        /// tabs, and it drops any pending autocomplete request before searching.
        /// </summary>
        private void SearchButton_Click(object sender, System.Windows.RoutedEventArgs e) {
            try {
                // The autocomplete request is cancelled before the global search is started.
                AutoCompleteMgr.CancelCurrentSearchAutoCompleteRequest();
                const string strFeatureFavorite = "Feature_Favorite";
                var resource = Properties.Resources.ResourceManager.GetString(strFeatureFavorite);
                if (m_isSearchCompleted) {
                    ProcessGlobalSearch(textBox_Search.Text, true, true, true);
                    sdcobj.searchstr = textBox_Search.Text;
                }
                if (m_enableFavorite && !string.IsNullOrEmpty(textBox_Search.Text.Trim())) {
                    button_Favorites_image.Content = TryFindResource("icon-favoritesOff");
                    for (int i = comboBox_Features.Items.Count - 1; i >= 0; i--) {
                        ComboBoxItem cbi = (ComboBoxItem)comboBox_Features.Items[i];
                        if (cbi.Content.Equals(resource)) {
                            comboBox_Features.Items.RemoveAt(i);
                        }
                    }
                    for (int i = LearnPersonalFeaturesComboBox.Items.Count - 1; i >= 0; i--) {
                        ComboBoxItem cbi = (ComboBoxItem)LearnPersonalFeaturesComboBox.Items[i];
                        if (cbi.Content.Equals(resource)) {
                            LearnPersonalFeaturesComboBox.Items.RemoveAt(i);
                        }
                    }
                    LearnPersonalFeaturesComboBox.IsEnabled = true;
                    comboBox_Features.IsEnabled = true;
                    m_enableFavorite = false;
                }
            } catch (Exception ex) {
                CALogger.Instance.Error("rssReader SearchButton_Click", ex);
                m_isSearchCompleted = true;
            }
        }

        /// <summary>
        /// Each click opens the sort drop-down if it is closed and closes it if it is open.
        /// </summary>
        private void SortSplitButton_Click(object sender, System.Windows.RoutedEventArgs e) {
            button_Sort.IsOpen = !button_Sort.IsOpen;
        }

        /// <summary>
        /// The first click from any other sort gives date descending, and each later click flips
        /// between descending and ascending. The choice is stored on the selected tab's session
        /// entry. If Find returns null, setting Sort throws, the error is logged, and the view is
        /// not refreshed.
        /// </summary>
        private void SortByDate_Click(object sender, System.Windows.RoutedEventArgs e) {
            try {
                if (m_sortByType == RssReader.SortType.ByDateDescending)
                    m_sortByType = RssReader.SortType.ByDateAscending;
                else
                    m_sortByType = RssReader.SortType.ByDateDescending;
                var sessionData = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(GetSelectedFeature));
                sessionData.Sort = m_sortByType;
                // The new sort name is recorded for feature tracking before the view is redrawn
                // with it.
                Utilities.MarkFeature(Constants.SortByDate, m_sortByType.ToString(), FeatureTracking.SortByDateClicked);
                ProcessCurrentUI();
            } catch (Exception ex) {
                CALogger.Instance.Error("rssReader SortByDate_Click", ex);
            }
        }

        /// <summary>
        /// Uses the same toggle as date sorting, starting with title descending, and stores the
        /// result on the selected tab.
        /// </summary>
        private void SortByTitle_Click(object sender, System.Windows.RoutedEventArgs e) {
            try {
                if (m_sortByType == RssReader.SortType.ByTitleDescending)
                    m_sortByType = RssReader.SortType.ByTitleAscending;
                else
                    m_sortByType = RssReader.SortType.ByTitleDescending;
                var sessionData = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(GetSelectedFeature));
                sessionData.Sort = m_sortByType;
                Utilities.MarkFeature(Constants.SortByTitle, m_sortByType.ToString(), FeatureTracking.SortByTitleClicked);
                ProcessCurrentUI();
            } catch (Exception ex) {
                CALogger.Instance.Error("rssReader SortByTitle_Click", ex);
            }
        }

        /// <summary>
        /// Uses the same toggle for author, starting with author descending.
        /// </summary>
        private void SortByAuthor_Click(object sender, System.Windows.RoutedEventArgs e) {
            try {
                if (m_sortByType == RssReader.SortType.ByAuthorDescending)
                    m_sortByType = RssReader.SortType.ByAuthorAscending;
                else
                    m_sortByType = RssReader.SortType.ByAuthorDescending;
                var sessionData = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(GetSelectedFeature));
                sessionData.Sort = m_sortByType;
                Utilities.MarkFeature(Constants.SortByAuthor, m_sortByType.ToString(), FeatureTracking.SortByAuthorClicked);
                ProcessCurrentUI();
            } catch (Exception ex) {
                CALogger.Instance.Error("rssReader SortByAuthor_Click", ex);
            }
        }

        /// <summary>
        /// Uses the same toggle for relevance, starting with relevance descending.
        /// </summary>
        private void SortByRelevance_Click(object sender, System.Windows.RoutedEventArgs e) {
            try {
                if (m_sortByType == RssReader.SortType.ByRelevanceDescending)
                    m_sortByType = RssReader.SortType.ByRelevanceAscending;
                else
                    m_sortByType = RssReader.SortType.ByRelevanceDescending;
                var sessionData = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(GetSelectedFeature));
                sessionData.Sort = m_sortByType;
                // Usage is recorded only when both the sender and the original source are the
                // relevance menu item. Any other sender or source changes the sort without
                // recording it.
                if (sender == menuItem_SortByRelevance && e.OriginalSource == menuItem_SortByRelevance) {
                    Utilities.MarkFeature(Constants.SortByRelevance, m_sortByType.ToString(), FeatureTracking.SortByRelevanceClicked);
                }
                ProcessCurrentUI();
            } catch (Exception ex) {
                CALogger.Instance.Error("rssReader SortByRelevance_Click", ex);
            }
        }
        #endregion Event

        #region Util
        /// <summary>
        /// The author sort option is shown only if some non-null item has an author. The relevance
        /// option is shown only if some item has non-zero relevance and the selected tab is Search
        /// Results or Suggestions. After that, m_sortByType is loaded from the tab's stored sort,
        /// so the next sort click toggles from that tab's own order.
        /// </summary>
        private void UpdateSortFilter(AsyncObservableCollection<CommonItem> commonItems) {
            try {
                //Common Items contains author
                var autorItems = commonItems.Where(item => (item != null) && (!string.IsNullOrEmpty(item.Author)));
                bool hasAuthorItems = autorItems != null && autorItems.Count() > 0;
                if (hasAuthorItems) {
                    menuItem_SortByAuthor.Visibility = System.Windows.Visibility.Visible;
                }
                else {
                    menuItem_SortByAuthor.Visibility = System.Windows.Visibility.Collapsed;
                }
                //Common Items contains relevance
                var relevantItems = commonItems.Where(item => (item != null) && (item.Relevance != 0));
                bool hasRelevantItems = relevantItems != null && relevantItems.Count() > 0;
                if (hasRelevantItems) {
                    if (GetSelectedFeature.Equals(Properties.Resources.Feature_SearchResults)
                        || GetSelectedFeature.Equals(Properties.Resources.Feature_Suggestions)) {
                        menuItem_SortByRelevance.Visibility = System.Windows.Visibility.Visible;
                    }
                    else {
                        menuItem_SortByRelevance.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
                else {
                    menuItem_SortByRelevance.Visibility = System.Windows.Visibility.Collapsed;
                }
                // If the selected tab has no session entry, data is null and reading Sort throws.
                // The error is logged, and the menu visibility already set stays in place.
                SessionDataController.SessionData data = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(GetSelectedFeature));
                m_sortByType = data.Sort;
            } catch (Exception ex) {
                CALogger.Instance.Error("rssReader UpdateSortFilter", ex);
            }
        }

        /// <summary>
        /// Maps a SortType to its key and direction. A value with no case, or an exception, returns
        /// an empty list, which leaves nothing to display.
        /// </summary>
        private List<CommonItem> Sort(RssReader.SortType sortBy, List<CommonItem> commonItems) {
            try {
                switch (sortBy) {
                    case RssReader.SortType.ByAuthorAscending: {
                            return Sort(true, commonItems, (item) => { return item.Author; });
                        }
                    case RssReader.SortType.ByAuthorDescending: {
                            return Sort(false, commonItems, (item) => { return item.Author; });
                        }
                    case RssReader.SortType.ByDateAscending: {
                            return Sort(true, commonItems, (item) => { return item.Date; });
                        }
                    case RssReader.SortType.ByDateDescending: {
                            return Sort(false, commonItems, (item) => { return item.Date; });
                        }
                    case RssReader.SortType.ByRelevanceAscending: {
                            return Sort(true, commonItems, (item) => { return item.Relevance; });
                        }
                    case RssReader.SortType.ByRelevanceDescending: {
                            return Sort(false, commonItems, (item) => { return item.Relevance; });
                        }
                    case RssReader.SortType.ByTitleAscending: {
                            return Sort(true, commonItems, (item) => { return item.Title; });
                        }
                    case RssReader.SortType.ByTitleDescending: {
                            return Sort(false, commonItems, (item) => { return item.Title; });
                        }
                    default: {
                            return new List<CommonItem>();
                        }
                }
            } catch (Exception ex) {
                CALogger.Instance.Error("rssReader sortByLogic", ex);
            }
            return new List<CommonItem>();
        }

        /// <summary>
        /// Returns a new ordered list and leaves the input list unchanged; null or empty input
        /// gives a new empty list. Ties on the key always put the newer date first, whichever the
        /// direction. For example, two items by the same author with dates d1 earlier than d2 come
        /// out d2, d1 in both directions. Keys are compared as objects with the default comparer,
        /// so null authors or titles come first when ascending.
        /// </summary>
        private List<CommonItem> Sort(bool isAscending, List<CommonItem> commonItems, Func<CommonItem, object> function) {
            if (commonItems == null || commonItems.Count == 0)
                return new List<CommonItem>();
            if (isAscending)
                commonItems = commonItems.OrderBy(function).ThenByDescending(item => item.Date).ToList();
            else
                commonItems = commonItems.OrderByDescending(function).ThenByDescending(item => item.Date).ToList();
            return commonItems;
        }
        #endregion Util

        #region Event
        /// <summary>
        /// Each click opens the content-type drop-down if it is closed and closes it if it is open.
        /// </summary>
        private void ContentTypeSplitButton_Click(object sender, System.Windows.RoutedEventArgs e) {
            button_ContentType.IsOpen = !button_ContentType.IsOpen;
        }

        /// <summary>
        /// Records the clear-all click for tracking, then resets the filters through
        /// ProcessClearFilters.
        /// </summary>
        private void ClearFiltersButton_Click(object sender, MouseButtonEventArgs e) {
            try {
                Utilities.MarkFeature(string.Empty, string.Empty, FeatureTracking.ClearAllFiltersClicked);
                ProcessClearFilters();
            } catch (Exception ex) {
                CALogger.Instance.Error("rssReader ClearFiltersButton_Click", ex);
            }
        }

        private void FilterSplitButton_Click(object sender, System.Windows.RoutedEventArgs e) {
            button_Filter.IsOpen = !button_Filter.IsOpen;
        }

        /// <summary>
        /// A FilterItem sender is one toggled entry, and a ComboBoxSimple sender is the select-all
        /// state of a combo box. Either one edits the selected tab's ContentList, and the view is
        /// redrawn afterwards. If the tab has no session entry, data is null, the first change
        /// throws and is logged, and the view is not redrawn.
        /// </summary>
        private void FilterCombo_SelectionChanged(object sender, EventArgs e) {
            try {
                SessionDataController.SessionData data = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(GetSelectedFeature));
                if (sender != null && sender is FilterItem) {
                    FilterItem item = (FilterItem)sender;
                    if (item.ComboBoxName.Equals("comboBox_FilterByContent"))
                    {
                        // The combo name and tag are joined into one tracking key, with the new
                        // selection state as the value.
                        Utilities.MarkFeature(item.ComboBoxName + item.Tag, item.IsSelected.ToString(), FeatureTracking.ContentComboboxClicked);
                    } else
                    {
                        Utilities.MarkFeature(item.ComboBoxName + item.Tag, item.IsSelected.ToString(), FeatureTracking.FilterComboboxClicked);
                    }
                    
                    // Only the content combo changes ContentList; other filter items are tracked
                    // and then cause only a redraw.
                    if (item.ComboBoxName.Equals(Constants.Filter_By_Content)) {
                        // A selected tag adds its ContentType and a cleared tag removes it. A tag
                        // that matches none of the listed resources leaves the list unchanged.
                        if (item.IsSelected) {
                            if (item.Tag.Equals(Properties.Resources.LEARN))
                            {
                                data.ContentList.Add(ContentType.LEARN);
                            }
                            else if (item.Tag.Equals(Properties.Resources.Communities))
                            {
                                data.ContentList.Add(ContentType.Communities);
                            }
                            else if (item.Tag.Equals(Properties.Resources.Events))
                            {
                                data.ContentList.Add(ContentType.Events);
                            }
                            else if (item.Tag.Equals(Properties.Resources.News))
                            {
                                data.ContentList.Add(ContentType.News);
                            }
                            else if (item.Tag.Equals(Properties.Resources.RapidFeeds))
                            {
                                data.ContentList.Add(ContentType.RapidFeeds);
                            }
                            else if (item.Tag.Equals(Properties.Resources.YouTube))
                            {
                                data.ContentList.Add(ContentType.YouTube);
                            } else if (item.Tag.Equals(Properties.Resources.ProductDocumentation))
                            {
                                data.ContentList.Add(ContentType.ProductDocumentation);
                            }
                        }
                        else if (!item.IsSelected) {
                            if (item.Tag.Equals(Properties.Resources.LEARN))
                            {
                                data.ContentList.Remove(ContentType.LEARN);
                            }
                            else if (item.Tag.Equals(Properties.Resources.Communities))
                            {
                                data.ContentList.Remove(ContentType.Communities);
                            }
                            else if (item.Tag.Equals(Properties.Resources.Events))
                            {
                                data.ContentList.Remove(ContentType.Events);
                            }
                            else if (item.Tag.Equals(Properties.Resources.News))
                            {
                                data.ContentList.Remove(ContentType.News);
                            }
                            else if (item.Tag.Equals(Properties.Resources.RapidFeeds))
                            {
                                data.ContentList.Remove(ContentType.RapidFeeds);
                            }
                            else if (item.Tag.Equals(Properties.Resources.YouTube))
                            {
                                data.ContentList.Remove(ContentType.YouTube);
                            } else if (item.Tag.Equals(Properties.Resources.ProductDocumentation))
                            {
                                data.ContentList.Remove(ContentType.ProductDocumentation);
                            }
                        }
                    }
                }
                if (sender is ComboBoxSimple) {
                    string comboBoxIdentifier = ((ComboBoxSimple)sender).Name;
                    // Selecting all content types replaces the list with the default set for the
                    // current tab. For example, News and Announcements gets only News, while
                    // Favorites gets all seven types. A tab not named here keeps its current list.
                    if (comboBox_FilterByContent.IsAllSelected && comboBoxIdentifier.Equals("comboBox_FilterByContent")) {
                        if (data.SmartTab.Equals(Properties.Resources.Feature_Recent) ||
                                    data.SmartTab.Equals(Properties.Resources.Feature_SearchResults)) {
                            data.ContentList = new List<ContentType>() { ContentType.LEARN, ContentType.Communities, ContentType.YouTube, ContentType.ProductDocumentation };
                        }
                        else if (data.SmartTab.Equals(Properties.Resources.Feature_NewsAndAnnouncements)) {
                            data.ContentList = new List<ContentType>() { ContentType.News };
                        }
                        else if (data.SmartTab.Equals(Properties.Resources.Feature_QuickStarts) || data.SmartTab.Equals(Properties.Resources.Feature_OngoingTraining)) {
                            data.ContentList = new List<ContentType>() { ContentType.LEARN };
                        }
                        else if (data.SmartTab.Equals(Properties.Resources.Feature_Events)) {
                            data.ContentList = new List<ContentType>() { ContentType.Events };
                        }
                        else if (data.SmartTab.Equals(Properties.Resources.Feature_ContextualAdvices)) {
                            data.ContentList = new List<ContentType>() { ContentType.LEARN, ContentType.YouTube, ContentType.Communities, ContentType.ProductDocumentation };
                        }
                        else if (data.SmartTab.Equals(Properties.Resources.Feature_Favorite)) {
                            data.ContentList = new List<ContentType>() { ContentType.LEARN, ContentType.Communities, ContentType.Events, ContentType.News, ContentType.RapidFeeds, ContentType.YouTube, ContentType.ProductDocumentation };
                        }
                        else if (data.SmartTab.Equals(Properties.Resources.Feature_Suggestions)) {
                            data.ContentList = new List<ContentType>() { ContentType.LEARN };
                        }
                    } else if (!comboBox_FilterByContent.IsAllSelected && comboBoxIdentifier.Equals("comboBox_FilterByContent")) {
                        // Clearing select-all empties the list, so no content type passes the
                        // filter until items are chosen again.
                        data.ContentList.Clear();
                    }
                }
                // The view is redrawn after every path, including a sender that is neither a
                // FilterItem nor a ComboBoxSimple.
                ProcessCurrentUI();
            } catch (Exception ex) {
                CALogger.Instance.Error("rssReader FilterCombo_SelectionChanged", ex);
            }
        }
        #endregion Event
    }
}
