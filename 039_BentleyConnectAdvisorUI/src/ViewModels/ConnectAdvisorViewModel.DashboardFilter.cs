/*
 * Decides which dashboard filter and sort controls are shown for the selected feature, and keeps
 * the content type or subtype each feature remembers in CASessionInformation in step with the
 * items just loaded. UpdateFilter hides every filter, then either shows a fixed set for the
 * feature or hands the remembered type to a SetFilterVisibility overload.
 * UpdateExpandedContentType sets a remembered type to null when it is no longer among the loaded
 * types, so if it runs before UpdateFilter a stale type leaves the filters hidden. Other helpers
 * apply default Events language and brand selections, put content types in a fixed order and count
 * items per content filter. The event handlers refresh the knowledge-map and learning-path buttons
 * from cache state and open a single KMapMainWindow.
 */
using Bentley.Connect.Advisor.UI.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.UI.Models;
using Bentley.Connect.Advisor.UI.Views;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Visibility = System.Windows.Visibility;

namespace Bentley.Connect.Advisor.UI.ViewModels
{
    public partial class ConnectAdvisorViewModel : ViewModelBase
    {
        #region Dashboard Filter
        /// <summary>
        /// Rebuilds filter visibility from scratch on each call: all five filters are collapsed and
        /// the filter button disabled, then at most one branch turns some back on. A feature that
        /// matches no branch ends with every filter hidden.
        /// </summary>
        internal void UpdateFilter()
        {
            // Resetting first stops filters shown for the previous feature from staying visible
            // when the user switches feature.
            RegionFilterVisibility = Visibility.Collapsed;
            BrandFilterVisibility = Visibility.Collapsed;
            CategoryFilterVisibility = Visibility.Collapsed;
            LanguageFilterVisibility = Visibility.Collapsed;
            CourseLevelFilterVisibility = Visibility.Collapsed;
            IsEnabledButtonFilter = false;
            // Recent, Search Results, Favorites and the SharePoint case of Ongoing Training have
            // no fixed filter set. Their filters depend on which content type is currently
            // expanded for that feature.
            if (GetSelectedFeature.Equals(Constants.Feature_Recent))
            {
                SetFilterVisibility(CASessionInformation.ExpandContentType_Recent);
            }
            else if (GetSelectedFeature.Equals(Constants.Feature_SearchResults))
            {
                // Search results get filters only when hasRelevance is true. Otherwise everything
                // stays collapsed and the filter button stays disabled.
                if (hasRelevance)
                {
                    SetFilterVisibility(CASessionInformation.ExpandContentType_Search);
                }
            }
            else if (GetSelectedFeature.Equals(Constants.Feature_Favorite))
            {
                // Favorites remember a ContentSubType rather than a ContentType, so this call
                // resolves to the subtype overload.
                SetFilterVisibility(CASessionInformation.ExpandSubContentType_Favorite);
            }
            else if (GetSelectedFeature.Equals(Constants.Feature_NewsAndAnnouncements))
            {
                IsEnabledButtonFilter = true;
                CategoryFilterVisibility = Visibility.Visible;
            }
            else if (GetSelectedFeature.Equals(Constants.Feature_Events))
            {
                IsEnabledButtonFilter = true;
                RegionFilterVisibility = Visibility.Visible;
                CategoryFilterVisibility = Visibility.Visible;
                BrandFilterVisibility = Visibility.Visible;
                LanguageFilterVisibility = Visibility.Visible;
            }
            else if (GetSelectedFeature.Equals(Constants.Feature_OngoingTraining))
            {
                // With the SharePoint channel shown, Ongoing Training behaves like Recent and
                // follows its expanded content type. Otherwise it always offers only the
                // course-level filter.
                if (CASessionInformation.IsSharepoint && CASessionInformation.SessionComData.ShowSharepointChannel)
                {
                    SetFilterVisibility(CASessionInformation.ExpandContentType_OngoingTraining);
                }
                else
                {
                    IsEnabledButtonFilter = true;
                    CourseLevelFilterVisibility = Visibility.Visible;
                }
            }
            else if (GetSelectedFeature.Equals(Constants.Feature_QuickStarts) || GetSelectedFeature.Equals(Constants.Feature_Suggestions) || GetSelectedFeature.Equals(Constants.Feature_ContextualSuggestions) || GetSelectedFeature.Equals(Constants.Feature_ContextualAdvices))
            {
                IsEnabledButtonFilter = true;
                CourseLevelFilterVisibility = Visibility.Visible;
            }
            else if (GetSelectedFeature.Equals(Constants.Feature_RecommendedByOthers))
            {
                // This is the only branch that sets the sort controls. The filter button stays
                // disabled here and no filters are shown.
                IsEnabledButtonSort = true;
                SortByDateVisibility = Visibility.Visible;
                SortByTitleVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Shows the filters that belong to an expanded ContentType. Null, and any type without a
        /// case (for example WebLinks or Roadmaps), leaves the collapsed state from UpdateFilter
        /// unchanged. For example, Event enables the button and shows the region, category, brand
        /// and language filters.
        /// </summary>
        private void SetFilterVisibility(ContentType? expanded_contentType)
        {
            if (expanded_contentType != null)
            {
                switch (expanded_contentType)
                {
                    // Courses, Videos, Documents and SolutionCenter fall through to the same case,
                    // which offers only the course-level filter.
                    case ContentType.Courses:
                    case ContentType.Videos:
                    case ContentType.Documents:
                    case ContentType.SolutionCenter:
                        IsEnabledButtonFilter = true;
                        CourseLevelFilterVisibility = Visibility.Visible;
                        break;
                    case ContentType.News:
                        IsEnabledButtonFilter = true;
                        RegionFilterVisibility = Visibility.Visible;
                        CategoryFilterVisibility = Visibility.Visible;
                        break;
                    case ContentType.Event:
                        IsEnabledButtonFilter = true;
                        RegionFilterVisibility = Visibility.Visible;
                        CategoryFilterVisibility = Visibility.Visible;
                        BrandFilterVisibility = Visibility.Visible;
                        LanguageFilterVisibility = Visibility.Visible;
                        break;
                    case ContentType.MediaLibrary:
                        IsEnabledButtonFilter = true;
                        CategoryFilterVisibility = Visibility.Visible;
                        break;
                    case ContentType.ConnectedCourse:
                        IsEnabledButtonFilter = true;
                        CourseLevelFilterVisibility = Visibility.Visible;
                        break;
                }
            }
        }

        /// <summary>
        /// Subtype version used for Favorites, with the same null rule as the ContentType overload.
        /// Subtypes without a case show no filters.
        /// </summary>
        private void SetFilterVisibility(ContentSubType? expanded_contentSubType)
        {
            if (expanded_contentSubType != null)
            {
                switch (expanded_contentSubType)
                {
                    case ContentSubType.CollaborationCourses:
                    case ContentSubType.VisualizationCourses:
                        IsEnabledButtonFilter = true;
                        CourseLevelFilterVisibility = Visibility.Visible;
                        break;
                    // Blog and Questions are the only cases that show all five filters at once,
                    // including course level.
                    case ContentSubType.Blog:
                    case ContentSubType.Questions:
                        IsEnabledButtonFilter = true;
                        CourseLevelFilterVisibility = Visibility.Visible;
                        RegionFilterVisibility = Visibility.Visible;
                        CategoryFilterVisibility = Visibility.Visible;
                        BrandFilterVisibility = Visibility.Visible;
                        LanguageFilterVisibility = Visibility.Visible;
                        break;
                }
            }
        }

        /// <summary>
        /// Clears a feature's remembered expanded type when the newly loaded content no longer
        /// contains it, so the view does not try to keep a missing section open. For example, a
        /// stored Videos with contentTypes [Courses, News] becomes null, while a stored Courses is
        /// kept. Features other than these four are left alone.
        /// </summary>
        private void UpdateExpandedContentType(List<ContentType> contentTypes, List<CommonItem> commonItems)
        {
            try
            {
                if (GetSelectedFeature.Equals(Constants.Feature_Recent))
                {
                    if (CASessionInformation.ExpandContentType_Recent != null)
                    {
                        // The stored value is turned into a ContentType through its string name
                        // with Enum.Parse. A name that is not a ContentType member throws, and the
                        // catch below leaves the stored value as it was.
                        var curr_contentType = (ContentType)Enum.Parse(typeof(ContentType), CASessionInformation.ExpandContentType_Recent.ToString());
                        if (!contentTypes.Exists(x => x == curr_contentType))
                        {
                            CASessionInformation.ExpandContentType_Recent = null;
                        }
                    }
                }
                else if (GetSelectedFeature.Equals(Constants.Feature_SearchResults))
                {
                    if (CASessionInformation.ExpandContentType_Search != null)
                    {
                        var curr_contentType = (ContentType)Enum.Parse(typeof(ContentType), CASessionInformation.ExpandContentType_Search.ToString());
                        if (!contentTypes.Exists(x => x == curr_contentType))
                        {
                            CASessionInformation.ExpandContentType_Search = null;
                        }
                    }
                }
                else if (GetSelectedFeature.Equals(Constants.Feature_Favorite))
                {
                    if (CASessionInformation.ExpandSubContentType_Favorite != null)
                    {
                        var curr_contentSubType = (ContentSubType)Enum.Parse(typeof(ContentSubType), CASessionInformation.ExpandSubContentType_Favorite.ToString());
                        // Favorites are checked against the distinct SubType values of the loaded
                        // items, and contentTypes is not used. An empty commonItems list therefore
                        // always clears the stored subtype.
                        var subContentTypes = commonItems.Select(item => item.SubType).Distinct().ToList();
                        if (!subContentTypes.Exists(x => x == curr_contentSubType))
                        {
                            CASessionInformation.ExpandSubContentType_Favorite = null;
                        }
                    }
                }
                else if (GetSelectedFeature.Equals(Constants.Feature_OngoingTraining))
                {
                    if (CASessionInformation.ExpandContentType_OngoingTraining != null)
                    {
                        var curr_contentType = (ContentType)Enum.Parse(typeof(ContentType), CASessionInformation.ExpandContentType_OngoingTraining.ToString());
                        if (!contentTypes.Exists(x => x == curr_contentType))
                        {
                            CASessionInformation.ExpandContentType_OngoingTraining = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Parse or lookup failures are logged and swallowed, so the caller continues with
                // the session value unchanged.
                Logger.Error("ConnectAdvisorViewModel UpdateExpandedContentType", ex);
            }
        }

        /// <summary>
        /// Applies the default language choice, but only for Events. It selects English plus the
        /// application culture's English name, and the two entries are the same when the culture is
        /// English.
        /// </summary>
        private void SetDefaultSelectedLanguages(string feature)
        {
            if (feature.Equals(Constants.Feature_Events))
            {
                var selecteditems = new List<string> { "English", CASessionInformation.ApplicationCulture.EnglishName };
                UpdateFilterSelection(LanguageFilterItems, selecteditems);
                // Both flags are cleared and then at most one is set from the items' IsSelected
                // state. With an empty LanguageFilterItems both All checks are true, so the
                // all-selected flag is the one set.
                LanguageFilterIsAllSelected = false;
                LanguageFilterIsNoneSelected = false;
                if (LanguageFilterItems.All(item => item.IsSelected))
                {
                    LanguageFilterIsAllSelected = true;
                }
                else if (LanguageFilterItems.All(item => !item.IsSelected))
                {
                    LanguageFilterIsNoneSelected = true;
                }
            }
        }

        /// <summary>
        /// Applies the default brand choice, but only for Events. It returns null on every path,
        /// and the selection is applied through the BrandFilterItems list and the flags as side
        /// effects.
        /// </summary>
        private List<string> SetDefaultSelectedBrand(string feature)
        {
            try
            {
                if (feature.Equals(Constants.Feature_Events))
                {
                    if (string.IsNullOrEmpty(CASessionInformation.BrandName))
                    {
                        // With no session brand, every item's Content is passed, so the flags are
                        // set directly to all selected.
                        var selecteditems = BrandFilterItems.Select(item => item.Content).ToList();
                        UpdateFilterSelection(BrandFilterItems, selecteditems);
                        BrandFilterIsAllSelected = true;
                        BrandFilterIsNoneSelected = false;
                    }
                    else
                    {
                        var selecteditems = new List<string> { CASessionInformation.BrandName };
                        UpdateFilterSelection(BrandFilterItems, selecteditems);
                        BrandFilterIsAllSelected = false;
                        BrandFilterIsNoneSelected = false;
                        // The flags are recomputed here because one brand can still cover the
                        // whole list. For example, a single brand item named after the session
                        // brand makes the all-selected flag true.
                        if (BrandFilterItems.All(item => item.IsSelected))
                        {
                            BrandFilterIsAllSelected = true;
                        }
                        else if (BrandFilterItems.All(item => !item.IsSelected))
                        {
                            BrandFilterIsNoneSelected = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Failed in SetDefaultSelectedBrand", ex);
            }
            return null;
        }

        /// <summary>
        /// Reorders the passed list in place and returns that same list. Each present type is moved
        /// to index 0 in turn, so the last block wins the first position. The result starts
        /// ConnectedCourse, Configurator, IModeler, Roadmaps, WebLinks, Courses, News, Documents,
        /// Videos, ProjectWiseConnection, ProjectWise, Event, SolutionCenter, MediaLibrary,
        /// followed by any other types in their original relative order.
        /// </summary>
        private List<ContentType> GetEnforcedContentOrder(List<ContentType> contentTypes)
        {
            // Example: [Videos, X, Courses] stays [Videos, X, Courses] after the Videos block and
            // becomes [Courses, Videos, X] after the Courses block. To put a new type first, add
            // its block after the ConnectedCourse one.
            if (contentTypes.Contains(ContentType.MediaLibrary))
            {
                // List.Remove drops only the first occurrence, so a duplicate entry stays where it
                // was while one copy moves to the front.
                contentTypes.Remove(ContentType.MediaLibrary);
                contentTypes.Insert(0, ContentType.MediaLibrary);
            }
            if (contentTypes.Contains(ContentType.SolutionCenter))
            {
                contentTypes.Remove(ContentType.SolutionCenter);
                contentTypes.Insert(0, ContentType.SolutionCenter);
            }
            if (contentTypes.Contains(ContentType.Event))
            {
                contentTypes.Remove(ContentType.Event);
                contentTypes.Insert(0, ContentType.Event);
            }
            if (contentTypes.Contains(ContentType.ProjectWise))
            {
                contentTypes.Remove(ContentType.ProjectWise);
                contentTypes.Insert(0, ContentType.ProjectWise);
            }
            if (contentTypes.Contains(ContentType.ProjectWiseConnection))
            {
                contentTypes.Remove(ContentType.ProjectWiseConnection);
                contentTypes.Insert(0, ContentType.ProjectWiseConnection);
            }
            if (contentTypes.Contains(ContentType.Videos))
            {
                contentTypes.Remove(ContentType.Videos);
                contentTypes.Insert(0, ContentType.Videos);
            }
            if (contentTypes.Contains(ContentType.Documents))
            {
                contentTypes.Remove(ContentType.Documents);
                contentTypes.Insert(0, ContentType.Documents);
            }
            if (contentTypes.Contains(ContentType.News))
            {
                contentTypes.Remove(ContentType.News);
                contentTypes.Insert(0, ContentType.News);
            }
            if (contentTypes.Contains(ContentType.Courses))
            {
                contentTypes.Remove(ContentType.Courses);
                contentTypes.Insert(0, ContentType.Courses);
            }
            if (contentTypes.Contains(ContentType.WebLinks))
            {
                contentTypes.Remove(ContentType.WebLinks);
                contentTypes.Insert(0, ContentType.WebLinks);
            }
            if (contentTypes.Contains(ContentType.Roadmaps))
            {
                contentTypes.Remove(ContentType.Roadmaps);
                contentTypes.Insert(0, ContentType.Roadmaps);
            }
            if (contentTypes.Contains(ContentType.IModeler))
            {
                contentTypes.Remove(ContentType.IModeler);
                contentTypes.Insert(0, ContentType.IModeler);
            }
            if (contentTypes.Contains(ContentType.Configurator))
            {
                contentTypes.Remove(ContentType.Configurator);
                contentTypes.Insert(0, ContentType.Configurator);
            }
            if (contentTypes.Contains(ContentType.ConnectedCourse))
            {
                contentTypes.Remove(ContentType.ConnectedCourse);
                contentTypes.Insert(0, ContentType.ConnectedCourse);
            }
            return contentTypes;
        }

        /// <summary>
        /// Sets each content filter's CurrentCount to the number of non-null items whose Type name
        /// matches the filter's Tag. A filter with no matching items gets 0.
        /// </summary>
        private void UpdateContentFiltersCount(List<CommonItem> commonItems)
        {
            foreach (var filterItem in ContentFilterItems)
            {
                // The match is made on the enum's string name against Tag, and Distinct uses
                // whatever equality CommonItem defines. Items that compare equal are therefore
                // counted once.
                var assetItems = commonItems.Where(
                            item => item != null && 
                            item.Type.ToString().Equals(filterItem.Tag)).Distinct();
                filterItem.CurrentCount = assetItems.Count();
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Runs when the split button is clicked. It first refreshes both menu entries and then
        /// opens or closes the popup. An entry is enabled only when its cache-created flag is set,
        /// CcDependentCache holds its feature key and its session switch is on. The tool tip says
        /// FeatureNotEnabled whenever the switch is off, and otherwise reports available, caching
        /// or refresh.
        /// </summary>
        private void LP_KnowledgeMapSplitButton_Click(object sender)
        {
            try
            {
                #region KnowledgeMap Button

                //Update Knowledge Map
                bool isKmapSessionEnabled = CASessionInformation.IsEnabledKnowledgeMap && CASessionInformation.SessionComData.ShowKnowledgeMapsChannel ? true : false;
                if (UserBasedSuggestion.IsCcDependentKnowlegeMapCacheCreated && UserBasedSuggestion.CcDependentCache.ContainsKey(Constants.Feature_KnowledgeMap))
                {
                    //Knowledge Map is available
                    IsEnabledKnowleadgeMapButton = isKmapSessionEnabled;
                    KnowledgeMapToolTip = isKmapSessionEnabled ? Resources.ButtonKnowledgeMapToolTip : Resources.FeatureNotEnabled;
                }
                else
                {
                    //Knowledge map not avaialble
                    IsEnabledKnowleadgeMapButton = false;
                    // Because && binds tighter than ||, this condition means the user-suggestion
                    // task is running or the knowledge-map task is running. Either one gives the
                    // caching tool tip.
                    if ((UserBasedSuggestion.CacheUserBasedSuggestionsThread != null && UserBasedSuggestion.CacheUserBasedSuggestionsThread.Status.Equals(System.Threading.Tasks.TaskStatus.Running)) ||
                        UserBasedSuggestion.CacheKnowledgeMapsThread !=null
                        && UserBasedSuggestion.CacheKnowledgeMapsThread.Status.Equals(System.Threading.Tasks.TaskStatus.Running))
                    {
                        KnowledgeMapToolTip = isKmapSessionEnabled ? Resources.KnowledgeMapCachingTooltip : Resources.FeatureNotEnabled;
                    }
                    else
                    {
                        KnowledgeMapToolTip = isKmapSessionEnabled ? Resources.RefreshKnowledgeMapToolTip : Resources.FeatureNotEnabled;
                    }
                }
                #endregion

                #region LearningPathKMap Button

                //Update LearningPathKMap
                bool isLearningPathKMapSessionEnabled = CASessionInformation.IsEnabledLearningPaths && CASessionInformation.SessionComData.ShowLearningPathsChannel ? true : false;
                if (UserBasedSuggestion.IsCcDependentLearningPathKMapCacheCreated && UserBasedSuggestion.CcDependentCache.ContainsKey(Constants.Feature_LearningPathKMap))
                {
                    //LearningPathKMap is available
                    IsEnabledLearningPathKMapButton = isLearningPathKMapSessionEnabled;
                    LearningPathKMapToolTip = isLearningPathKMapSessionEnabled ? Resources.LearningPathKMapTooltip : Resources.FeatureNotEnabled;
                }
                else
                {
                    //LearningPathKMap not avaialble
                    IsEnabledLearningPathKMapButton = false;
                    // Same grouping as the knowledge-map check, with the learning-path caching
                    // task in place of the knowledge-map one.
                    if ((UserBasedSuggestion.CacheUserBasedSuggestionsThread != null && UserBasedSuggestion.CacheUserBasedSuggestionsThread.Status.Equals(System.Threading.Tasks.TaskStatus.Running)) ||
                         UserBasedSuggestion.CacheLearningPathsThread !=null &&
                         UserBasedSuggestion.CacheLearningPathsThread.Status.Equals(System.Threading.Tasks.TaskStatus.Running))
                    {
                        LearningPathKMapToolTip = isLearningPathKMapSessionEnabled ? Resources.LearningPathKMapCachingTooltip : Resources.FeatureNotEnabled;
                    }
                    else
                    {
                        LearningPathKMapToolTip = isLearningPathKMapSessionEnabled ? Resources.RefreshLearningPathKMapTooltip : Resources.FeatureNotEnabled;
                    }
                }
                #endregion

                // The toggle reads the backing field m_ButtonLP_KnowledgeMapIsOpen and writes the
                // property, so each click flips the popup's open state.
                ButtonLP_KnowledgeMapIsOpen = !m_ButtonLP_KnowledgeMapIsOpen;
            }
            catch (Exception ex)
            {
                // On any failure both entries are disabled and given their "no map" tool tips. The
                // popup is still toggled so the click keeps its open or close effect.
                Logger.Error("ConnectAdvisorViewModel LP_KnowledgeMapSplitButton_Click", ex);
                IsEnabledKnowleadgeMapButton = false;
                KnowledgeMapToolTip = CASessionInformation.IsEnabledKnowledgeMap && CASessionInformation.SessionComData.ShowKnowledgeMapsChannel ? Resources.NoKnowledgeMapTooltip : Resources.FeatureNotEnabled;
                IsEnabledLearningPathKMapButton = false;
                LearningPathKMapToolTip = CASessionInformation.IsEnabledLearningPaths && CASessionInformation.SessionComData.ShowLearningPathsChannel ? Resources.NoLearningPathTooltip : Resources.FeatureNotEnabled;
                ButtonLP_KnowledgeMapIsOpen = !m_ButtonLP_KnowledgeMapIsOpen;
            }
        }

        /// <summary>
        /// Flips the help/about popup from its backing field on each click.
        /// </summary>
        private void HelpAboutSplitButton_Click(object sender)
        {
            ButtonHelpAboutIsOpen = !m_ButtonHelpAboutIsOpen;
        }

        /// <summary>
        /// Closes the split-button popup and any map window this view model opened earlier, then
        /// opens a knowledge-map window. The new window opens only when the shared static
        /// KMapMainWindow.openWindow slot is empty.
        /// </summary>
        private void KnowledgeMapButton_Click(object sender)
        {
            ButtonLP_KnowledgeMapIsOpen = false;
            if (dashboard != null)
            {
                dashboard.Close();
                dashboard = null;
            }

            if (KMapMainWindow.openWindow == null)
            {
                dashboard = new KMapMainWindow(Constants.Feature_KnowledgeMap);
                dashboard.ShowInTaskbar = true;
                dashboard.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                dashboard.Owner = UIController.ConnectAdvisorMainWindow;
                // The window gets 70% of the work-area height and is 1.73 times as wide as it is
                // high. For example, a 1000-pixel work area gives 700 by 1211.
                dashboard.Height = System.Windows.SystemParameters.WorkArea.Height * 0.7;
                dashboard.Width = dashboard.Height * 1.73;
                // The new window is stored in the static slot before Show, so the check above
                // skips any further opening while this one is registered.
                KMapMainWindow.openWindow = dashboard;
                dashboard.Show();
            }
        }

        /// <summary>
        /// Same flow as KnowledgeMapButton_Click, but the window is built for the learning-path map
        /// feature. Only the constructor argument differs, and both buttons share one dashboard
        /// field and one static window slot.
        /// </summary>
        private void LearningPathKMapButton_Click(object sender)
        {
            ButtonLP_KnowledgeMapIsOpen = false;
            if (dashboard != null)
            {
                dashboard.Close();
                dashboard = null;
            }

            if (KMapMainWindow.openWindow == null)
            {
                dashboard = new KMapMainWindow(Constants.Feature_LearningPathKMap);
                dashboard.ShowInTaskbar = true;
                dashboard.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                dashboard.Owner = UIController.ConnectAdvisorMainWindow;
                dashboard.Height = System.Windows.SystemParameters.WorkArea.Height * 0.7;
                dashboard.Width = dashboard.Height * 1.73;
                KMapMainWindow.openWindow = dashboard;
                dashboard.Show();
            }
        }
        #endregion
    }
}
