/*
 * Handles search input and the sort menu for the advisor view model. Autocomplete results are
 * posted to the UI thread, and both Enter and the search button start a global search, gated by
 * m_isSearchCompleted. Each sort button flips one sort field between descending and ascending in
 * the shared m_sortByType field. It then writes that value into the SessionData entry for the
 * selected feature, and for some tabs into a per-content-type or per-subtype map, records the
 * click with feature tracking and calls ProcessCurrentUI to redraw. UpdateSortFilter works the
 * other way: from the items being shown, it decides which sort options appear and reloads
 * m_sortByType from session data.
 */
using Bentley.Connect.Advisor.UI.Common;
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Business.FeatureTracking;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.Entity.Session;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Common.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Bentley.Connect.Advisor.UI.ViewModels
{
    public partial class ConnectAdvisorViewModel : ViewModelBase
    {
        /// <summary>
        /// The results are kept only when suggestions aren't being displayed; otherwise the
        /// incoming items are discarded and the current list stays.
        /// </summary>
        private void AutoCompleteManager_SearchCompleted(object sender, Business.EventArguments.SearchCompletedEventArgs e)
        {
            // BeginInvoke queues the delegate on the WPF dispatcher and returns at once, so
            // AutoCompleteList is only replaced on the UI thread, some time after the event fires.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(delegate ()
            {
                Logger.Info("Executed Event Handler AutoCompleteManager_SearchCompleted");
                if (!IsDisplaySuggestions)
                {
                    // e.SearchItems is enumerated here, when the queued delegate runs, not when
                    // the event was raised. A new collection is assigned rather than the old one
                    // being edited.
                    ObservableCollection<string> myResults = new ObservableCollection<string>(e.SearchItems.ToList());
                    AutoCompleteList = myResults;
                }

            }), null);
        }
        /// <summary>
        /// Handles Enter in the search box. A global search is started only when the selected tab
        /// is neither Favorites nor Contextual.
        /// </summary>
        public void Searchbox_EnterPressed(object sender)
        {
            bool processGlobalSearchForCurrentTab = true;
            try
            {
                // Invoke is synchronous, so the tab check finishes and
                // processGlobalSearchForCurrentTab is settled before the test below reads it.
                // m_selectedTabItem is read on the UI thread.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate ()
                {
                    if (m_selectedTabItem.Name.Equals(Constants.FavoritesTab) || m_selectedTabItem.Name.Equals(Constants.ContextualTab))
                        processGlobalSearchForCurrentTab = false;
                }));

                // On Favorites or Contextual the method returns before any tab state is saved or
                // any flag is touched.
                if (processGlobalSearchForCurrentTab == false)
                    return;
                // Tab states are saved before the search runs, and they are saved even when the
                // gate below then skips the search.
                SaveTabState(0, Constants.Feature_SearchResults);
                SaveTabState(2, Constants.Feature_OngoingTraining);
                // Set on every Enter that passes the tab check, even when m_isSearchCompleted is
                // false and no search is started here.
                isSearchEnterPresssed = true;
                // Gate: a new global search starts only when m_isSearchCompleted is true, so an
                // Enter press during an unfinished search does nothing more here.
                if (m_isSearchCompleted)
                {
                    ProcessGlobalSearch(m_searchText, true, true, true);
                    // The search text is stored only after ProcessGlobalSearch returns. If that
                    // call throws, the session keeps the previous text.
                    sdcobj.searchstr = m_searchText;
                }

            }
            catch (Exception ex)
            {
                Logger.Error("ConnectAdvisorViewModel Searchbox_EnterPressed", ex);
                // Any exception forces the gate open, so a failed search can't leave every later
                // Enter or button click stuck at the m_isSearchCompleted check.
                m_isSearchCompleted = true;
            }
        }
        /// <summary>
        /// Unlike the Enter handler, the button checks no tab, saves no tab state and doesn't set
        /// isSearchEnterPresssed.
        /// </summary>
        private void SearchButton_Click(object sender)
        {
            try
            {
                // Any pending autocomplete request is cancelled first, whether or not the gate
                // below then lets the search run.
                AutoCompleteManager.CancelCurrentSearchAutoCompleteRequest();

                if (m_isSearchCompleted)
                {
                    ProcessGlobalSearch(m_searchText, true, true, true);
                    sdcobj.searchstr = m_searchText;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ConnectAdvisorViewModel SearchButton_Click", ex);
                m_isSearchCompleted = true;
            }
        }
        private void SortSplitButton_Click(object sender)
        {
            // Reads the backing field and writes through the SortIsOpen property, so each click
            // opens a closed menu or closes an open one.
            SortIsOpen = !m_sortIsOpen;
        }
        /// <summary>
        /// Clicking the same sort button twice flips the direction. Date_Descending becomes
        /// Date_Ascending, while Date_Ascending, Name_Descending or any other value becomes
        /// Date_Descending, so the first click on a new field always sorts descending.
        /// </summary>
        private void SortByDate_Click(object sender)
        {
            try
            {
                if (m_sortByType == SortType.Date_Descending)
                {
                    m_sortByType = SortType.Date_Ascending;
                }
                else
                {
                    m_sortByType = SortType.Date_Descending;
                }

                // List.Find returns null when no SessionData has a SmartTab equal to the selected
                // feature. The next line then throws, and the catch logs it, so feature tracking
                // and the redraw are skipped.
                SessionData sortdata = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(GetSelectedFeature));
                sortdata.Sort = m_sortByType;
                ContentType currentContentType;
                if (GetSelectedFeature.Equals(Constants.Feature_Recent))
                {
                    // The stored expanded type is turned to text and parsed back into ContentType
                    // by name. That name must match a ContentType member, or Enum.Parse throws and
                    // the catch logs it after sortdata.Sort has already changed.
                    currentContentType = (ContentType)Enum.Parse(typeof(ContentType), CASessionInformation.ExpandContentType_Recent.ToString());
                    sortdata.SortValue[currentContentType] = m_sortByType;

                }
                else if (GetSelectedFeature.Equals(Constants.Feature_SearchResults))
                {
                    currentContentType = (ContentType)Enum.Parse(typeof(ContentType), CASessionInformation.ExpandContentType_Search.ToString());
                    sortdata.SortValue[currentContentType] = m_sortByType;
                }
                else if (GetSelectedFeature.Equals(Constants.Feature_Favorite))
                {
                    // Favorites keys its sort by content subtype, in the separate SortValueForSub
                    // map, instead of by content type.
                    ContentSubType currentsubContentType = (ContentSubType)Enum.Parse(typeof(ContentSubType), CASessionInformation.ExpandSubContentType_Favorite.ToString());
                    sortdata.SortValueForSub[currentsubContentType] = m_sortByType;
                }
                else if (GetSelectedFeature.Equals(Constants.Feature_Events))
                {

                    // Events uses the fixed ContentType.Events key rather than an expanded type
                    // read from session information.
                    currentContentType = ContentType.Events;
                    sortdata.SortValue[currentContentType] = m_sortByType;
                }
                // Tracking records the new direction's name, for example "Date_Ascending", and
                // runs only after all the session updates succeed.
                FeatureTrackingAPIWrapper.MarkFeature(Constants.SortByDate, m_sortByType.ToString(), FeatureTrackingAPIWrapper.SortByDateClicked);
                // The redraw comes last, so ProcessCurrentUI sees the sort already written to
                // sortdata and its map.
                ProcessCurrentUI(GetSelectedFeature, null);
            }
            catch (Exception ex)
            {
                Logger.Error("ConnectAdvisorViewModel SortByDate_Click", ex);
            }
        }

        /// <summary>
        /// Same flow as the date handler with the Name pair: Name_Descending becomes
        /// Name_Ascending, and any other value becomes Name_Descending.
        /// </summary>
        private void SortByTitle_Click(object sender)
        {
            try
            {
                if (m_sortByType == SortType.Name_Descending)
                {
                    m_sortByType = SortType.Name_Ascending;
                }
                else
                {
                    m_sortByType = SortType.Name_Descending;
                }
                SessionData sortdata = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(GetSelectedFeature));
                sortdata.Sort = m_sortByType;
                ContentType currentContentType;
                // Features other than Recent, Search Results, Favorites and Events update only
                // sortdata.Sort and leave both maps untouched.
                if (GetSelectedFeature.Equals(Constants.Feature_Recent))
                {
                    currentContentType = (ContentType)Enum.Parse(typeof(ContentType), CASessionInformation.ExpandContentType_Recent.ToString());
                    sortdata.SortValue[currentContentType] = m_sortByType;

                }
                else if (GetSelectedFeature.Equals(Constants.Feature_SearchResults))
                {
                    currentContentType = (ContentType)Enum.Parse(typeof(ContentType), CASessionInformation.ExpandContentType_Search.ToString());
                    sortdata.SortValue[currentContentType] = m_sortByType;
                }
                else if (GetSelectedFeature.Equals(Constants.Feature_Favorite))
                {
                    ContentSubType currentsubContentType = (ContentSubType)Enum.Parse(typeof(ContentSubType), CASessionInformation.ExpandSubContentType_Favorite.ToString());
                    sortdata.SortValueForSub[currentsubContentType] = m_sortByType;
                }
                else if (GetSelectedFeature.Equals(Constants.Feature_Events))
                {

                    currentContentType = ContentType.Events;
                    sortdata.SortValue[currentContentType] = m_sortByType;
                }
                // Title clicks are tracked under their own feature constant, with the resulting
                // sort name as the value.
                FeatureTrackingAPIWrapper.MarkFeature(Constants.SortByTitle, m_sortByType.ToString(), FeatureTrackingAPIWrapper.SortByTitleClicked);
                ProcessCurrentUI(GetSelectedFeature, null);

            }
            catch (Exception ex)
            {
                Logger.Error("ConnectAdvisorViewModel SortByTitle_Click", ex);
            }
        }
        /// <summary>
        /// Author sorting uses the LastModifiedBy pair. There is no Events branch here, so on the
        /// Events tab only sortdata.Sort changes.
        /// </summary>
        private void SortByAuthor_Click(object sender)
        {
            try
            {
                if (m_sortByType == SortType.LastModifiedBy_Descending)
                {
                    m_sortByType = SortType.LastModifiedBy_Ascending;
                }
                else
                {
                    m_sortByType = SortType.LastModifiedBy_Descending;
                }
                // The same null rule applies: with no matching SessionData the handler stops at
                // the next line and only logs.
                SessionData sortdata = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(GetSelectedFeature));
                sortdata.Sort = m_sortByType;
                ContentType currentContentType;
                if (GetSelectedFeature.Equals(Constants.Feature_Recent))
                {
                    currentContentType = (ContentType)Enum.Parse(typeof(ContentType), CASessionInformation.ExpandContentType_Recent.ToString());
                    sortdata.SortValue[currentContentType] = m_sortByType;

                }
                else if (GetSelectedFeature.Equals(Constants.Feature_SearchResults))
                {
                    currentContentType = (ContentType)Enum.Parse(typeof(ContentType), CASessionInformation.ExpandContentType_Search.ToString());
                    sortdata.SortValue[currentContentType] = m_sortByType;
                }
                else if (GetSelectedFeature.Equals(Constants.Feature_Favorite))
                {

                    ContentSubType currentsubContentType = (ContentSubType)Enum.Parse(typeof(ContentSubType), CASessionInformation.ExpandSubContentType_Favorite.ToString());
                    sortdata.SortValueForSub[currentsubContentType] = m_sortByType;
                }
                FeatureTrackingAPIWrapper.MarkFeature(Constants.SortByAuthor, m_sortByType.ToString(), FeatureTrackingAPIWrapper.SortByAuthorClicked);
                ProcessCurrentUI(GetSelectedFeature, null);

            }
            catch (Exception ex)
            {
                Logger.Error("ConnectAdvisorViewModel SortByAuthor_Click", ex);
            }
        }
        /// <summary>
        /// Relevance toggles between Relevance_Descending and Relevance_Ascending. There is no
        /// Events branch, so Events gets only sortdata.Sort.
        /// </summary>
        private void SortByRelevance_Click(object sender)
        {
            try
            {
                if (m_sortByType == SortType.Relevance_Descending)
                {
                    m_sortByType = SortType.Relevance_Ascending;
                }
                else
                {
                    m_sortByType = SortType.Relevance_Descending;
                }
                SessionData sortdata = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(GetSelectedFeature));
                sortdata.Sort = m_sortByType;
                ContentType currentContentType;
                if (GetSelectedFeature.Equals(Constants.Feature_Recent))
                {
                    currentContentType = (ContentType)Enum.Parse(typeof(ContentType), CASessionInformation.ExpandContentType_Recent.ToString());
                    sortdata.SortValue[currentContentType] = m_sortByType;

                }
                else if (GetSelectedFeature.Equals(Constants.Feature_SearchResults))
                {
                    // Only this handler checks the expanded search type for null before parsing
                    // it. When it is null, the search map is left as it was, but sortdata.Sort
                    // already holds the new value, and tracking and the redraw still run.
                    if (CASessionInformation.ExpandContentType_Search != null)
                    {
                        currentContentType = (ContentType)Enum.Parse(typeof(ContentType), CASessionInformation.ExpandContentType_Search.ToString());
                        sortdata.SortValue[currentContentType] = m_sortByType;
                    }
                }
                else if (GetSelectedFeature.Equals(Constants.Feature_Favorite))
                {
                    ContentSubType currentsubContentType = (ContentSubType)Enum.Parse(typeof(ContentSubType), CASessionInformation.ExpandSubContentType_Favorite.ToString());
                    sortdata.SortValueForSub[currentsubContentType] = m_sortByType;
                }
                FeatureTrackingAPIWrapper.MarkFeature(Constants.SortByRelevance, m_sortByType.ToString(), FeatureTrackingAPIWrapper.SortByRelevanceClicked);
                ProcessCurrentUI(GetSelectedFeature, null);

            }
            catch (Exception ex)
            {
                Logger.Error("ConnectAdvisorViewModel SortByRelevance_Click", ex);
            }
        }
        /// <summary>
        /// Toggles the Order pair, following the same pattern. As in the author handler, Events
        /// updates only sortdata.Sort.
        /// </summary>
        private void SortBySortOrder_Click(object sender)
        {
            try
            {
                if (m_sortByType == SortType.Order_Descending)
                {

                    m_sortByType = SortType.Order_Ascending;
                }
                else
                {
                    m_sortByType = SortType.Order_Descending;
                }

                SessionData sortdata = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(GetSelectedFeature));
                sortdata.Sort = m_sortByType;
                ContentType currentContentType;
                if (GetSelectedFeature.Equals(Constants.Feature_Recent))
                {
                    currentContentType = (ContentType)Enum.Parse(typeof(ContentType), CASessionInformation.ExpandContentType_Recent.ToString());
                    sortdata.SortValue[currentContentType] = m_sortByType;

                }
                else if (GetSelectedFeature.Equals(Constants.Feature_SearchResults))
                {
                    currentContentType = (ContentType)Enum.Parse(typeof(ContentType), CASessionInformation.ExpandContentType_Search.ToString());
                    sortdata.SortValue[currentContentType] = m_sortByType;
                }
                else if (GetSelectedFeature.Equals(Constants.Feature_Favorite))
                {

                    ContentSubType currentsubContentType = (ContentSubType)Enum.Parse(typeof(ContentSubType), CASessionInformation.ExpandSubContentType_Favorite.ToString());
                    sortdata.SortValueForSub[currentsubContentType] = m_sortByType;
                }
                FeatureTrackingAPIWrapper.MarkFeature(Constants.SortBySortOrder, m_sortByType.ToString(), FeatureTrackingAPIWrapper.SortBySortOrderClicked);
                ProcessCurrentUI(GetSelectedFeature, null);

            }
            catch (Exception ex)
            {
                Logger.Error("ConnectAdvisorViewModel SortBySortOrder_Click", ex);
            }
        }
        /// <summary>
        /// Toggles the CourseLevel pair. As in the author handler, Events updates only
        /// sortdata.Sort.
        /// </summary>
        private void SortByCourseLevel_Click(object sender)
        {
            try
            {
                if (m_sortByType == SortType.CourseLevel_Descending)
                {
                    m_sortByType = SortType.CourseLevel_Ascending;
                }
                else
                {
                    m_sortByType = SortType.CourseLevel_Descending;
                }
                SessionData sortdata = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(GetSelectedFeature));
                sortdata.Sort = m_sortByType;
                ContentType currentContentType;
                if (GetSelectedFeature.Equals(Constants.Feature_Recent))
                {
                    currentContentType = (ContentType)Enum.Parse(typeof(ContentType), CASessionInformation.ExpandContentType_Recent.ToString());
                    sortdata.SortValue[currentContentType] = m_sortByType;

                }
                else if (GetSelectedFeature.Equals(Constants.Feature_SearchResults))
                {
                    currentContentType = (ContentType)Enum.Parse(typeof(ContentType), CASessionInformation.ExpandContentType_Search.ToString());
                    sortdata.SortValue[currentContentType] = m_sortByType;
                }
                else if (GetSelectedFeature.Equals(Constants.Feature_Favorite))
                {

                    ContentSubType currentsubContentType = (ContentSubType)Enum.Parse(typeof(ContentSubType), CASessionInformation.ExpandSubContentType_Favorite.ToString());
                    sortdata.SortValueForSub[currentsubContentType] = m_sortByType;
                }
                // Tracking and the redraw follow, so a course-level click that leaves no map entry
                // on some tab still refreshes the view.
                FeatureTrackingAPIWrapper.MarkFeature(Constants.SortByCourseLevel, m_sortByType.ToString(), FeatureTrackingAPIWrapper.SortByCourseLevelClicked);
                ProcessCurrentUI(GetSelectedFeature, null);

            }
            catch (Exception ex)
            {
                Logger.Error("ConnectAdvisorViewModel SortByCourseLevel_Click", ex);
            }
        }
        /// <summary>
        /// Decides which sort options appear, and which sort is active, for the selected feature.
        /// The decision is based on the items passed in.
        /// </summary>
        internal void UpdateSortFilter(AsyncObservableCollection<CommonItem> commonItems)
        {
            try
            {
                // The filter skips null entries, so a collection of only nulls or only zero
                // relevance yields an empty sequence.
                IEnumerable<CommonItem> myResults = commonItems.Where(item =>
                {
                    return item != null && item.Relevance != 0;
                });
                // True when at least one non-null item has a non-zero Relevance. For example,
                // relevances 0, 0 and 3 give true, while all zeros give false. Count() walks the
                // whole filtered sequence.
                hasRelevance = (myResults != null && myResults.Count() > 0);
                // Every option is hidden and the button disabled first. Each branch then turns on
                // only what its feature supports, so nothing stays visible from the previous
                // feature.
                SortByAuthorVisibility = Visibility.Collapsed;
                SortByCourseLevelVisibility = Visibility.Collapsed;
                SortByDateVisibility = Visibility.Collapsed;
                SortByTitleVisibility = Visibility.Collapsed;
                SortBySortOrderVisibility = Visibility.Collapsed;
                SortByRelevanceVisibility = Visibility.Collapsed;
                IsEnabledButtonSort = false;
                // Recent and Favorites pass the choice to SetSortVisibility and SetSortType, along
                // with their expanded content type or subtype.
                if (GetSelectedFeature.Equals(Constants.Feature_Recent))
                {
                    SetSortVisibility(CASessionInformation.ExpandContentType_Recent);
                    SetSortType(CASessionInformation.ExpandContentType_Recent);
                }
                else if (GetSelectedFeature.Equals(Constants.Feature_SearchResults))
                {
                    // Without any relevance score, the Search Results tab keeps every sort option
                    // hidden and the sort button disabled.
                    if (hasRelevance)
                    {
                        SetSortVisibility(CASessionInformation.ExpandContentType_Search);
                        SetSortType(CASessionInformation.ExpandContentType_Search);
                    }
                }
                else if (GetSelectedFeature.Equals(Constants.Feature_Favorite))
                {
                    SetSortVisibility(CASessionInformation.ExpandSubContentType_Favorite);
                    SetSortType(CASessionInformation.ExpandSubContentType_Favorite);
                }
                else if (GetSelectedFeature.Equals(Constants.Feature_Suggestions))
                {
                    // The button is enabled before the session lookup. If that lookup throws, the
                    // button stays enabled while every option remains hidden.
                    IsEnabledButtonSort = true;
                    SessionData s3 = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(GetSelectedFeature));
                    // The stored sort is loaded first. It is replaced with Date_Descending when no
                    // item has relevance, because the relevance option stays hidden then. Only
                    // m_sortByType changes; the SessionData Sort keeps its value.
                    m_sortByType = s3.Sort;
                    if (hasRelevance)
                    {
                        SortByRelevanceVisibility = Visibility.Visible;
                    }
                    else
                    {
                        m_sortByType = SortType.Date_Descending;
                    }
                    SortByCourseLevelVisibility = Visibility.Visible;
                    SortByDateVisibility = Visibility.Visible;
                    SortByTitleVisibility = Visibility.Visible;
                }
                else if (GetSelectedFeature.Equals(Constants.Feature_RecommendedByOthers))
                {
                    // Recommended-by-others offers only date and title, and it takes its active
                    // sort unchanged from session data.
                    IsEnabledButtonSort = true;
                    SessionData s3 = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(GetSelectedFeature));
                    m_sortByType = s3.Sort;
                    SortByDateVisibility = Visibility.Visible;
                    SortByTitleVisibility = Visibility.Visible;
                }
                else if (GetSelectedFeature.Equals(Constants.Feature_OngoingTraining) || GetSelectedFeature.Equals(Constants.Feature_ContextualAdvices)
                    || GetSelectedFeature.Equals(Constants.Feature_ContextualSuggestions) || GetSelectedFeature.Equals(Constants.Feature_QuickStarts))
                {
                    // These four features add course level to date and title. Here visibility is
                    // set before the session lookup, so the options stay visible even if that
                    // lookup fails.
                    IsEnabledButtonSort = true;
                    SortByCourseLevelVisibility = Visibility.Visible;
                    SortByDateVisibility = Visibility.Visible;
                    SortByTitleVisibility = Visibility.Visible;
                    SessionData s3 = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(GetSelectedFeature));
                    m_sortByType = s3.Sort;
                }
                else
                {
                    // Any feature not named above falls back to date and title, with the sort
                    // stored in its SessionData entry.
                    IsEnabledButtonSort = true;
                    SortByDateVisibility = Visibility.Visible;
                    SortByTitleVisibility = Visibility.Visible;
                    SessionData s3 = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(GetSelectedFeature));
                    m_sortByType = s3.Sort;
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the visibilities and button state stay as they were
                // when the exception occurred.
                Logger.Error("ConnectAdvisorViewModel UpdateSortFilter", ex);
            }
        }
    }
}
