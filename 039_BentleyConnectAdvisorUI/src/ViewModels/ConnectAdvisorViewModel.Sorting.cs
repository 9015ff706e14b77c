/*
 * Decides which sort options the view offers for the expanded content type or sub-type, loads the
 * stored sort choice for the selected feature into m_sortByType, and orders item lists by a
 * SortType. Both SetSortVisibility overloads only ever turn options on and enable the sort button;
 * nothing here sets an option back to hidden, so any hiding has to happen before they are called.
 * SetSortType reads its value from the SessionData entry whose SmartTab equals GetSelectedFeature.
 * Sort(SortType, ...) maps each sort choice to a key for the generic Sort helper, except favorite
 * dates and SortOrder, which build two separately ordered groups and join them. The remaining
 * handlers toggle the content-type and filter popups and clear all filters.
 */
using Bentley.Connect.Advisor.UI.Common;
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Business.FeatureTracking;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity.Session;
using Bentley.Connect.Advisor.UI.Models;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;

namespace Bentley.Connect.Advisor.UI.ViewModels
{
    public partial class ConnectAdvisorViewModel : ViewModelBase
    {
        /// <summary>
        /// Raises the property changed notification for the category filter items.
        /// </summary>
        public void RaiseCategoryFilterItemsChanged()
        {
            // The property is named by a string, so renaming CategoryFilterItemsBind without
            // changing this text makes the notification stop reaching its binding, with no compile
            // error.
            RaisePropertyChanged("CategoryFilterItemsBind");
        }

        #region SortByContentTypeLogic
        /// <summary>
        /// A null argument changes nothing. Relevance is offered only when the selected feature is
        /// the search results feature; for example, Videos outside search results shows author,
        /// date and title, while inside search results it adds relevance.
        /// </summary>
        private void SetSortVisibility(ContentType? expanded_contentType)
        {
            if (expanded_contentType != null)
                switch (expanded_contentType)
                {
                    case ContentType.Videos:
                        IsEnabledButtonSort = true;
                        // string.Equals here is an exact, case-sensitive comparison, unlike the
                        // lower-cased comparison used for the favorites feature in Sort.
                        if (GetSelectedFeature.Equals(Constants.Feature_SearchResults))
                        {
                            SortByRelevanceVisibility = Visibility.Visible;
                        }
                        SortByAuthorVisibility = Visibility.Visible;
                        SortByDateVisibility = Visibility.Visible;
                        SortByTitleVisibility = Visibility.Visible;

                        break;

                    case ContentType.Courses:
                        IsEnabledButtonSort = true;
                        if (GetSelectedFeature.Equals(Constants.Feature_SearchResults))
                        {
                            SortByRelevanceVisibility = Visibility.Visible;
                        }
                        SortByCourseLevelVisibility = Visibility.Visible;
                        SortByDateVisibility = Visibility.Visible;
                        SortByTitleVisibility = Visibility.Visible;
                        break;

                    // The sort button is enabled for Sharepoint even when the session does not
                    // show the Sharepoint channel; in that case this method makes no sort option
                    // visible.
                    case ContentType.Sharepoint:
                        IsEnabledButtonSort = true;
                        if (Globals.CASessionInformation.IsSharepoint && Globals.CASessionInformation.SessionComData.ShowSharepointChannel)
                        {
                            if (GetSelectedFeature.Equals(Constants.Feature_SearchResults))
                            {
                                SortByRelevanceVisibility = Visibility.Visible;
                            }
                            SortBySortOrderVisibility = Visibility.Visible;
                            SortByDateVisibility = Visibility.Visible;
                            SortByTitleVisibility = Visibility.Visible;
                        }
                        
                        break;

                    case ContentType.Experts:
                        IsEnabledButtonSort = true;
                        if (GetSelectedFeature.Equals(Constants.Feature_SearchResults))
                        {
                            SortByRelevanceVisibility = Visibility.Visible;
                        }
                        SortByTitleVisibility = Visibility.Visible;
                        break;

                    case ContentType.Communities:
                        IsEnabledButtonSort = true;
                        if (GetSelectedFeature.Equals(Constants.Feature_SearchResults))
                        {
                            SortByRelevanceVisibility = Visibility.Visible;
                        }
                        SortByTitleVisibility = Visibility.Visible;
                        break;

                    case ContentType.Groups:
                        IsEnabledButtonSort = true;
                        if (GetSelectedFeature.Equals(Constants.Feature_SearchResults))
                        {
                            SortByRelevanceVisibility = Visibility.Visible;
                        }
                        SortByTitleVisibility = Visibility.Visible;
                        break;

                    // Same rule as Sharepoint: the button is enabled first, and options appear
                    // only when the session both has Yammer and shows its channel.
                    case ContentType.Yammer:
                        IsEnabledButtonSort = true;
                        if (Globals.CASessionInformation.IsYammer && Globals.CASessionInformation.SessionComData.ShowYammerChannel)
                        {
                            if (GetSelectedFeature.Equals(Constants.Feature_SearchResults))
                            {
                                SortByRelevanceVisibility = Visibility.Visible;
                            }
                            SortByDateVisibility = Visibility.Visible;
                            SortByTitleVisibility = Visibility.Visible;
                        }
                        break;

                    // These three types share one set of options: date and title, plus relevance
                    // in search results.
                    case ContentType.Global:
                    case ContentType.Documents:
                    case ContentType.Forums:
                        IsEnabledButtonSort = true;
                        if (GetSelectedFeature.Equals(Constants.Feature_SearchResults))
                        {
                            SortByRelevanceVisibility = Visibility.Visible;
                        }
                        SortByDateVisibility = Visibility.Visible;
                        SortByTitleVisibility = Visibility.Visible;
                        break;
                }
        }
        /// <summary>
        /// Unlike the content-type overload, no case here depends on the selected feature. Roles
        /// always shows relevance together with course level, date and title; sub-types not listed
        /// change nothing.
        /// </summary>
        private void SetSortVisibility(ContentSubType? expanded_subContentType)
        {
            if (expanded_subContentType != null)
                switch (expanded_subContentType)
                {
                    case ContentSubType.NCourseStudents:
                        IsEnabledButtonSort = true;
                        SortByDateVisibility = Visibility.Visible;
                        SortByTitleVisibility = Visibility.Visible;

                        break;

                    case ContentSubType.UpcomingCourses:
                        IsEnabledButtonSort = true;
                        SortByCourseLevelVisibility = Visibility.Visible;
                        SortByDateVisibility = Visibility.Visible;
                        SortByTitleVisibility = Visibility.Visible;

                        break;

                    case ContentSubType.Roles:
                        IsEnabledButtonSort = true;
                        SortByCourseLevelVisibility = Visibility.Visible;
                        SortByDateVisibility = Visibility.Visible;
                        SortByTitleVisibility = Visibility.Visible;
                        SortByRelevanceVisibility = Visibility.Visible;

                        break;

                    case ContentSubType.Browse:
                        IsEnabledButtonSort = true;
                        SortByDateVisibility = Visibility.Visible;
                        SortByTitleVisibility = Visibility.Visible;                       
                        break;
                }
        }

        /// <summary>
        /// Setting the value of sort by type.
        /// </summary>
        /// <param name="expanded_contentType"></param>
        private void SetSortType(ContentType? expanded_contentType)
        {
            // List.Find returns null when no entry's SmartTab equals the selected feature. The
            // lookup runs before the null check on the argument, but its result is used only
            // inside the switch.
            SessionData sessionData = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(GetSelectedFeature));
            // Each case reads the stored sort value keyed by the same content type it matched; a
            // null argument or an unlisted type leaves m_sortByType unchanged.
            if (expanded_contentType != null)
                switch (expanded_contentType)
                {
                    case ContentType.Videos:
                        m_sortByType = sessionData.SortValue[ContentType.Videos];
                        break;

                    case ContentType.Courses:
                        m_sortByType = sessionData.SortValue[ContentType.Courses];
                        break;

                    case ContentType.Sharepoint:
                        m_sortByType = sessionData.SortValue[ContentType.Sharepoint];
                        break;

                    case ContentType.Experts:
                        m_sortByType = sessionData.SortValue[ContentType.Experts];
                        break;

                    case ContentType.Forums:
                        m_sortByType = sessionData.SortValue[ContentType.Forums];
                        break;

                    case ContentType.Documents:
                        m_sortByType = sessionData.SortValue[ContentType.Documents];
                        break;

                    case ContentType.Yammer:
                        m_sortByType = sessionData.SortValue[ContentType.Yammer];
                        break;

                    case ContentType.Global:
                        m_sortByType = sessionData.SortValue[ContentType.Global];
                        break;

                    case ContentType.Communities:
                        m_sortByType = sessionData.SortValue[ContentType.Communities];
                        break;

                    case ContentType.Groups:
                        m_sortByType = sessionData.SortValue[ContentType.Groups];
                        break;
                }
        }

        /// <summary>
        /// Setting the value of sort by type.
        /// </summary>
        /// <param name="expanded_subContentType"></param>
        private void SetSortType(ContentSubType? expanded_subContentType)
        {
            // Same lookup as the content-type overload, but the value comes from SortValueForSub,
            // which is keyed by sub-type.
            SessionData sessionData = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(GetSelectedFeature));
            if (expanded_subContentType != null)
                switch (expanded_subContentType)
                {
                    case ContentSubType.NCourseStudents:
                        m_sortByType = sessionData.SortValueForSub[ContentSubType.NCourseStudents];
                        break;

                    case ContentSubType.UpcomingCourses:
                        m_sortByType = sessionData.SortValueForSub[ContentSubType.UpcomingCourses];
                        break;

                    case ContentSubType.Roles:
                        m_sortByType = sessionData.SortValueForSub[ContentSubType.Roles];
                        break;

                    case ContentSubType.Browse:
                        m_sortByType = sessionData.SortValueForSub[ContentSubType.Browse];
                        break;
                }
        }
        #endregion
        #region SortByLogic

        /// <summary>
        /// Sorts the Items by sort option.
        /// </summary>
        /// <param name="sortBy">The sort order.</param>
        /// <param name="commonItems">The collection of Items.</param>
        /// <returns>Returns Items collection sorted.</returns>
        private List<CommonItem> Sort(SortType sortBy, List<CommonItem> commonItems)
        {
            // These two lists are filled only by the favorites date branches and the SortOrder
            // branches, which order two groups separately and append the second to the first.
            List<CommonItem> commonItems1 = new List<CommonItem>();
            List<CommonItem> commonItems2 = new List<CommonItem>();
            // Any exception raised while ordering, such as a key comparison failure, is logged
            // below and turns into an empty list, so the caller then gets no items at all rather
            // than the unsorted input.
            try
            {
                switch (sortBy)
                {
                    // Author, relevance, title and course level all go through the generic helper,
                    // which breaks ties by Date, newest first.
                    case SortType.TopToBottomAuthor:
                        return Sort(true, commonItems, (item) => item.Author);

                    case SortType.BottomToTopAuthor:
                        return Sort(false, commonItems, (item) => item.Author);

                    case SortType.TopToBottomDate:
                        // For the favorites feature, both sides are lower-cased so the comparison
                        // ignores case. Recommended items (non-empty RecommendedBy) are ordered by
                        // RecommendedDate, the rest by Date, and the unrecommended group always
                        // comes first. Example: unrecommended A with Date on day 5 and recommended
                        // B with RecommendedDate on day 2 gives A then B, even though B's date is
                        // earlier.
                        if (GetSelectedFeature.ToLower().Equals(Constants.Feature_Favorite.ToLower()))
                        {
                            commonItems1 = commonItems.Where(x => !string.IsNullOrEmpty(x.RecommendedBy))
                                   .OrderBy(x => x.RecommendedDate)
                                   .ToList();
                            commonItems2 = commonItems.Where(x => string.IsNullOrEmpty(x.RecommendedBy))
                                  .OrderBy(x => x.Date)
                                  .ToList();
                            commonItems2.AddRange(commonItems1);
                            return commonItems2;
                        }
                            // Outside favorites the key is Date itself, so the helper's Date
                            // tie-break adds nothing here.
                            return Sort(true, commonItems, (item) => item.Date);

                    case SortType.BottomToTopDate:
                        // The descending favorites branch reverses the order inside each group but
                        // keeps the same group order: unrecommended items first, recommended items
                        // after them.
                        if (GetSelectedFeature.ToLower().Equals(Constants.Feature_Favorite.ToLower()))
                        {
                            commonItems1 = commonItems.Where(x => !string.IsNullOrEmpty(x.RecommendedBy))
                                   .OrderByDescending(x => x.RecommendedDate)
                                   .ToList();
                            commonItems2 = commonItems.Where(x => string.IsNullOrEmpty(x.RecommendedBy))
                                  .OrderByDescending(x => x.Date)
                                  .ToList();
                            commonItems2.AddRange(commonItems1);
                            return commonItems2;
                        }
                            // The descending helper orders by Date newest first.
                            return Sort(false, commonItems, function: (item) => item.Date);

                    case SortType.TopToBottomRelevance:
                        return Sort(true, commonItems, function: (item) => item.Relevance);

                    case SortType.BottomToTopRelevance:
                        return Sort(false, commonItems, function: (item) => item.Relevance);

                    case SortType.TopToBottomTitle:
                        return Sort(true, commonItems, function: (item) => item.Title);

                    case SortType.BottomToTopTitle:
                        return Sort(false, commonItems, function: (item) => item.Title);

                    // CourseLevelInt gives a numeric key, so course levels compare by number
                    // rather than as text.
                    case SortType.TopToBottomCourseLevel:
                        return Sort(true, commonItems, function: (item) => item.CourseLevelInt);

                    case SortType.BottomToTopCourseLevel:
                        return Sort(false, commonItems, function: (item) => item.CourseLevelInt);

                    // Ranked items with equal numeric SortOrder are ordered by Date ascending; for
                    // example, two items with "3" appear oldest first.
                    case SortType.TopToBottomSortOrder:

                        // Only SortOrder values made entirely of digits get a numeric rank. For
                        // example, "10" and "9" become 10 and 9, so "9" comes first instead of the
                        // text order "10" then "9". Non-empty values that contain any other
                        // character, such as "-1" or "2.5", are treated as unranked.
                        commonItems1 = commonItems.Where(x => !string.IsNullOrEmpty(x.SortOrder) && x.SortOrder.All(char.IsDigit))
                               .OrderBy(x => Convert.ToDouble(x.SortOrder))
                               .ThenBy(item => item.Date)
                               .ToList();
                        // Items with no numeric SortOrder are ordered by Date and placed ahead of
                        // every numbered item.
                        commonItems2 = commonItems.Where(x => string.IsNullOrEmpty(x.SortOrder) || !x.SortOrder.All(char.IsDigit))
                              .OrderBy(x => x.Date)
                              .ToList();
                        // Appending the ranked list to the unranked list produces the final order
                        // and leaves the input list untouched.
                        commonItems2.AddRange(commonItems1);
                        return commonItems2;

                    case SortType.BottomToTopSortOrder:

                        // In descending order, ranked items go from the highest number down, with
                        // ties newest first. Example: SortOrder values "2", "10" and "" give the
                        // "" item first, then "10", then "2".
                        commonItems1 = commonItems.Where(x => !string.IsNullOrEmpty(x.SortOrder) && x.SortOrder.All(char.IsDigit))
                               .OrderByDescending(x => Convert.ToDouble(x.SortOrder))
                               .ThenByDescending(item => item.Date)
                               .ToList();
                        // Unranked items still come before every ranked item; only their Date
                        // order is reversed.
                        commonItems2 = commonItems.Where(x => string.IsNullOrEmpty(x.SortOrder) || !x.SortOrder.All(char.IsDigit))
                              .OrderByDescending(x => x.Date)
                              .ToList();
                        commonItems2.AddRange(commonItems1);
                        return commonItems2;

                    // A SortType without a case here yields an empty list, so every item is
                    // dropped instead of being returned unsorted.
                    default:
                        return new List<CommonItem>();
                }
            }
            catch (Exception ex)
            {

                Logger.Error("ConnectAdvisorViewModel sortByLogic", ex);
                return new List<CommonItem>();

            }
        }
        /// <summary>
        /// Null or empty input gives a new empty list. Otherwise the list is ordered by the key in
        /// the requested direction, and ties are always broken by Date newest first, in both
        /// directions. Keys are boxed as object and compared with the default comparer, so null
        /// keys sort lowest; keys that cannot be compared with each other throw, and the calling
        /// Sort catches that.
        /// </summary>
        private List<CommonItem> Sort(bool isAscending, List<CommonItem> commonItems, Func<CommonItem, object> function)
        {
            if (commonItems == null || commonItems.Count == 0)
            {
                return new List<CommonItem>();
            }

            if (isAscending)
            {
                // ToList builds a new list, so the caller's list keeps its original order.
                commonItems = commonItems.OrderBy(function).ThenByDescending(item => item.Date).ToList();

            }
            else
            {
                commonItems = commonItems.OrderByDescending(function).ThenByDescending(item => item.Date).ToList();

            }
            return commonItems;
        }

        private void ContentTypeSplitButton_Click(object sender)
        {
            // Reads the backing field and writes through the property, so the property setter runs
            // with the flipped value.
            ContentTypeIsOpen = !m_contentTypeIsOpen;
        }
        #endregion
        /// <summary>
        /// The tracking call runs before the filters are cleared. If it throws, ProcessClearFilters
        /// is skipped and the failure is only logged.
        /// </summary>
        private void ClearFiltersButton_Click(object sender)
        {
            try
            {               // Added to track the clear all filters event
                // Only the third argument names the event; the two empty strings are passed for
                // the first two parameters.
                FeatureTrackingAPIWrapper.MarkFeature(string.Empty, string.Empty, FeatureTrackingAPIWrapper.ClearAllFiltersClicked);

                ProcessClearFilters();
            }
            catch (Exception ex)
            {
                Logger.Error("ConnectAdvisorViewModel ClearFiltersButton_Click", ex);
            }
        }
        private void FilterSplitButton_Click(object sender)
        {
            // Same toggle pattern as the content-type popup: the field is read and the flipped
            // value is written through FilterIsOpen.
            FilterIsOpen = !m_filterIsOpen;
        }
    }





}
