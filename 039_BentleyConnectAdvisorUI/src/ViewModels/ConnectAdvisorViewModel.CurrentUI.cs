/*
 * Refreshes the advisor view model's filters and content list whenever a feature is shown.
 * UpdateCurrentUI looks up the feed reader registered under the feature and works out which
 * content types to offer from session flags and channel switches. It then rebuilds and resets
 * every filter dimension and hands off to ProcessCurrentUI. ProcessCurrentUI intersects the
 * current filter selections, applies search highlighting and queues the rendering and counts onto
 * the WPF dispatcher. Shared state runs through CAFeedReaderInstances.Instances, keyed by feature,
 * and the sdcobj.SessionDataList entries. SaveSelectedDate writes into those entries, and
 * UpdateCurrentUI reads them back for the events date.
 */
using Bentley.Connect.Advisor.UI.Common;
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.Entity.Session;
using Bentley.Connect.Advisor.UI.ConnectAdvisorReader;
using Bentley.Connect.Advisor.UI.HtmlProviders;
using Bentley.Connect.Advisor.UI.Models;
using Bentley.Connect.Advisor.UI.Views;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;

namespace Bentley.Connect.Advisor.UI.ViewModels
{
    public partial class ConnectAdvisorViewModel : ViewModelBase
    {
        /// <summary>
        /// Rebuilds all filter state for a feature and then renders it. It returns silently when
        /// the feature fails IsValidSelectedTabFeature or has no feed reader. Any exception is
        /// logged and not rethrown, so a failure partway through leaves the filters partly updated.
        /// </summary>
        public void UpdateCurrentUI(string feature)
        {
            try
            {
                if (!IsValidSelectedTabFeature(feature))
                {
                    return;
                }

                // Feed readers are stored per feature string; without one there are no items to
                // filter or show, so nothing in the view changes.
                if (!CAFeedReaderInstances.Instances.ContainsKey(feature))
                {
                    return;
                }

                CAFeedReader feedReader = CAFeedReaderInstances.Instances[feature];

                IEnumerable<ContentType> enabledContentTypes;

                // Runs only while the General tab's selected feature is Events. Each content
                // filter check box is restored from the saved events session entry: an item is
                // selected exactly when its Tag appears in that entry's Category list.
                if (null != m_generalSelectedFeature && m_generalSelectedFeature.Tag.Equals(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_Events))
                {
                    // If no session entry has the events SmartTab, Find yields null and the next
                    // access throws. The outer catch logs it, and the update ends before any
                    // filter is reset.
                    var eventsData = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_Events));

                    foreach (var filterItem in ContentFilterItems)
                    {
                        var exists = eventsData.Category.Exists(element => element.Equals(filterItem.Tag));
                        if (exists)
                        {
                            filterItem.IsSelected = true;
                        }
                        else
                        {
                            filterItem.IsSelected = false;
                        }
                    }

                    // The saved date is applied only when the feature itself is Events. "NA" means
                    // no saved date and falls back to today. A saved date earlier than today is
                    // also replaced by today, and a later one is kept.
                    if (feature.Equals(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_Events))
                    {
                        if (eventsData.Date == "NA")
                        {
                            EventHtmlProvider.Instance.SelectedDate = DateTime.Now.Date;
                        }
                        else
                        {
                            // The stored string is parsed with the invariant culture, so
                            // SaveSelectedDate must have written it in that form. Otherwise Parse
                            // throws and the whole update is logged and abandoned.
                            if (DateTime.Parse(eventsData.Date, System.Globalization.CultureInfo.InvariantCulture) < DateTime.Now.Date)
                            {
                                EventHtmlProvider.Instance.SelectedDate = DateTime.Now.Date;
                            }
                            else
                            {
                                EventHtmlProvider.Instance.SelectedDate = DateTime.Parse(eventsData.Date, System.Globalization.CultureInfo.InvariantCulture);
                            }
                        }
                    }
                }

                // The default set is the distinct Type values of the non-null feed items. The
                // branches below replace it for specific features. A feature matching no branch,
                // or a branch whose session condition fails (contextual suggestions, suggestions,
                // learning path map), keeps this feed-derived set.
                enabledContentTypes = feedReader.CommonItemList.Where(item => null != item)
                                               .Select(item => item.Type).Distinct();

                // For Recent, the offered types come only from session flags and channel switches;
                // the feed's own types are consulted only for the Communities fallback.
                if (string.Compare(feature, Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_Recent) == 0)
                {
                    // Starts as the enum's zero value. If neither condition below assigns it, that
                    // zero value is what gets added when the communities channel is on.
                    ContentType communityRapidFeedContentType = default(ContentType);
                    // A BuddiUrl containing RapidFeedsHostURL selects the rapid-feeds communities
                    // type. Otherwise Communities is chosen only if the feed actually holds items
                    // of that type.
                    if (!string.IsNullOrEmpty(CASessionInformation.BuddiUrl) && CASessionInformation.BuddiUrl.Contains(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.RapidFeedsHostURL))
                    {
                        communityRapidFeedContentType = ContentType.CommunitiesRapidFeeds;
                    }
                    else if (enabledContentTypes.Contains(ContentType.Communities))
                    {
                        communityRapidFeedContentType = ContentType.Communities;
                    }

                    // The order of the Add calls is the order in which the types reach the
                    // category header and content filter helpers.
                    List<ContentType> enabledContentTypesByProxy = new List<ContentType>();
                    if (CASessionInformation.IsEnabledLearn && CASessionInformation.SessionComData.ShowLearnChannel)
                    {
                        enabledContentTypesByProxy.Add(ContentType.Learn);
                    }

                    if (CASessionInformation.IsEnabledYoutube && CASessionInformation.SessionComData.ShowYoutubeChannel)
                    {
                        enabledContentTypesByProxy.Add(ContentType.Youtube);
                    }

                    if (CASessionInformation.IsEnabledCommunities && CASessionInformation.SessionComData.ShowCommunitiesChannel)
                    {
                        enabledContentTypesByProxy.Add(communityRapidFeedContentType);
                    }

                    if (CASessionInformation.IsSharepoint && CASessionInformation.SessionComData.ShowSharepointChannel)
                    {
                        enabledContentTypesByProxy.Add(ContentType.Shairpoint);
                    }

                    if (CASessionInformation.IsYammer && CASessionInformation.SessionComData.ShowYammerChannel)
                    {
                        enabledContentTypesByProxy.Add(ContentType.Yammer);
                    }
                    enabledContentTypes = enabledContentTypesByProxy;

                }

                else if (string.Compare(feature, Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_SearchResults) == 0)
                {
                    // Search results begin with ContentType.All, then add each type whose session
                    // flag and channel switch are both on. With every flag off, only All is
                    // offered.
                    List<ContentType> enabledContentTypesByProxy = new List<ContentType>() { ContentType.All };
                    if (CASessionInformation.IsEnabledLearn && CASessionInformation.SessionComData.ShowLearnChannel)
                    {
                        enabledContentTypesByProxy.Add(ContentType.Learn);
                    }

                    if (CASessionInformation.IsEnabledYoutube && CASessionInformation.SessionComData.ShowYoutubeChannel)
                    {
                        enabledContentTypesByProxy.Add(ContentType.Youtube);
                    }

                    if (CASessionInformation.IsEnabledCommunities && CASessionInformation.SessionComData.ShowCommunitiesChannel)
                    {
                        enabledContentTypesByProxy.Add(ContentType.Communities);
                    }

                    if (CASessionInformation.IsEnabledNews && CASessionInformation.SessionComData.ShowNewsChannel)
                    {
                        enabledContentTypesByProxy.Add(ContentType.LifeSciencesNews);
                    }

                    if (CASessionInformation.IsEnabledEvents && CASessionInformation.SessionComData.ShowEventsChannel)
                    {
                        enabledContentTypesByProxy.Add(ContentType.Events);
                    }

                    if (CASessionInformation.IsSharepoint && CASessionInformation.SessionComData.ShowSharepointChannel)
                    {
                        enabledContentTypesByProxy.Add(ContentType.Shairpoint);
                    }

                    if (CASessionInformation.IsYammer && CASessionInformation.SessionComData.ShowYammerChannel)
                    {
                        enabledContentTypesByProxy.Add(ContentType.Yammer);
                    }

                    if (CASessionInformation.IsEnabledProjects && CASessionInformation.SessionComData.ShowProjectsChannel)
                    {
                        enabledContentTypesByProxy.Add(ContentType.Connect);
                    }

                    if (CASessionInformation.IsEnabledAssets && CASessionInformation.SessionComData.ShowAssetsChannel)
                    {
                        enabledContentTypesByProxy.Add(ContentType.Assets);
                    }
                    enabledContentTypes = enabledContentTypesByProxy;

                }

                else if (string.Compare(feature, Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_OngoingTraining) == 0)
                {
                    // Learn and Shairpoint are considered only when the ongoing-trainings channel
                    // itself is enabled and shown; otherwise the list stays empty.
                    List<ContentType> enabledContentTypesByProxy = new List<ContentType>();
                    if (CASessionInformation.IsEnabledOngoingTrainings && CASessionInformation.SessionComData.ShowMyOngoingTrainingsChannel)
                    {
                        if (CASessionInformation.IsEnabledLearn && CASessionInformation.SessionComData.ShowLearnChannel)
                        {
                            enabledContentTypesByProxy.Add(ContentType.Learn);
                        }

                        if (CASessionInformation.IsSharepoint && CASessionInformation.SessionComData.ShowSharepointChannel)
                        {
                            enabledContentTypesByProxy.Add(ContentType.Shairpoint);
                        }
                    }
                    enabledContentTypes = enabledContentTypesByProxy;

                }

                else if (string.Compare(feature, Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_RecommendedByOthers) == 0 ||
                          string.Compare(feature, Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_Favorite) == 0 ||
                          string.Compare(feature, Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_OngoingTraining) == 0)
                {
                    // Reached for the RecommendedByOthers and Favorite features. Types are added
                    // when any of the three channels is enabled and shown, not only the one
                    // matching the current feature. For example, Favorite still lists types when
                    // only recommended-to-others is switched on.
                    List<ContentType> enabledContentTypesByProxy = new List<ContentType>();
                    if ((CASessionInformation.IsEnabledRecommendedToOthers && CASessionInformation.SessionComData.ShowRecommendedToOthersChannel)
                        || (CASessionInformation.IsEnabledFavorites && CASessionInformation.SessionComData.ShowFavoritesChannel)
                        || (CASessionInformation.IsEnabledOngoingTrainings && CASessionInformation.SessionComData.ShowMyOngoingTrainingsChannel))
                    {
                        // Uses the same communities selection rule as the Recent branch: rapid
                        // feeds by URL, else Communities if the feed has it, else the enum's zero
                        // value.
                        ContentType communityRapidFeedContentType = default(ContentType);
                        if (!string.IsNullOrEmpty(CASessionInformation.BuddiUrl) && CASessionInformation.BuddiUrl.Contains(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.RapidFeedsHostURL))
                        {
                            communityRapidFeedContentType = ContentType.CommunitiesRapidFeeds;
                        }
                        else if (enabledContentTypes.Contains(ContentType.Communities))
                        {
                            communityRapidFeedContentType = ContentType.Communities;
                        }
                        if (CASessionInformation.IsEnabledLearn && CASessionInformation.SessionComData.ShowLearnChannel)
                        {
                            enabledContentTypesByProxy.Add(ContentType.Learn);
                        }

                        if (CASessionInformation.IsEnabledYoutube && CASessionInformation.SessionComData.ShowYoutubeChannel)
                        {
                            enabledContentTypesByProxy.Add(ContentType.Youtube);
                        }

                        if (CASessionInformation.IsEnabledCommunities && CASessionInformation.SessionComData.ShowCommunitiesChannel)
                        {
                            enabledContentTypesByProxy.Add(communityRapidFeedContentType);
                        }

                        if (CASessionInformation.IsEnabledNews && CASessionInformation.SessionComData.ShowNewsChannel)
                        {
                            enabledContentTypesByProxy.Add(ContentType.LifeSciencesNews);
                        }

                        if (CASessionInformation.IsEnabledEvents && CASessionInformation.SessionComData.ShowEventsChannel)
                        {
                            enabledContentTypesByProxy.Add(ContentType.Events);
                        }

                        if (CASessionInformation.IsSharepoint && CASessionInformation.SessionComData.ShowSharepointChannel)
                        {
                            enabledContentTypesByProxy.Add(ContentType.Shairpoint);
                        }

                        if (CASessionInformation.IsYammer && CASessionInformation.SessionComData.ShowYammerChannel)
                        {
                            enabledContentTypesByProxy.Add(ContentType.Yammer);
                        }

                        if (CASessionInformation.IsEnabledProjects && CASessionInformation.SessionComData.ShowProjectsChannel)
                        {
                            enabledContentTypesByProxy.Add(ContentType.Connect);
                        }

                        if (CASessionInformation.IsEnabledAssets && CASessionInformation.SessionComData.ShowAssetsChannel)
                        {
                            enabledContentTypesByProxy.Add(ContentType.Assets);
                        }
                    }
                    enabledContentTypes = enabledContentTypesByProxy;

                }

                else if (string.Compare(feature, Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_ContextualSuggestions) == 0)
                {
                    // Narrows to Learn only when the Learn channel is on; otherwise the
                    // feed-derived default set from above stays in place.
                    if (CASessionInformation.IsEnabledLearn && CASessionInformation.SessionComData.ShowLearnChannel)
                    {
                        enabledContentTypes = new List<ContentType>() { ContentType.Learn };
                    }
                }

                else if (string.Compare(feature, Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_ContextualAdvices) == 0)
                {
                    // Contextual advices always offer All, plus Learn when that channel is enabled
                    // and shown.
                    List<ContentType> enabledContentTypesByProxy = new List<ContentType>() { ContentType.All };
                    if (CASessionInformation.IsEnabledLearn && CASessionInformation.SessionComData.ShowLearnChannel)
                    {
                        enabledContentTypesByProxy.Add(ContentType.Learn);
                    }

                    enabledContentTypes = enabledContentTypesByProxy;
                }

                else if (string.Compare(feature, Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_UserData) == 0)
                {
                    // User data and Yammer data each show one fixed type, regardless of session
                    // flags.
                    enabledContentTypes = new List<ContentType>() { ContentType.Shairpoint };
                }

                else if (string.Compare(feature, Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_YammerData) == 0)
                {
                    enabledContentTypes = new List<ContentType>() { ContentType.Yammer };
                }

                else if (string.Compare(feature, Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_Suggestions) == 0)
                {
                    // When the suggestions channel is off, the feed-derived default set remains.
                    if (CASessionInformation.IsEnabledMySuggestions && CASessionInformation.SessionComData.ShowMySuggestionsChannel)
                    {
                        enabledContentTypes = new List<ContentType>() { ContentType.Learn };
                    }
                }

                else if (string.Compare(feature, Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_LearningPathKMap) == 0)
                {
                    // When learning paths are off, the feed-derived default set remains.
                    if (CASessionInformation.IsEnabledLearningPaths && CASessionInformation.SessionComData.ShowLearningPathsChannel)
                    {
                        enabledContentTypes = new List<ContentType>() { ContentType.LearningPaths };
                    }
                }

                // The chosen types drive expansion state, the category header and the content
                // filter list in that order. ToList gives each helper its own list rather than the
                // lazy Distinct query.
                UpdateExpandedContentType(enabledContentTypes.ToList(), feedReader.CommonItemList.ToList());

                UpdateCategoryFilterHeader(enabledContentTypes);

                UpdateContentFilter(enabledContentTypes, feature);

                // Content filter counts are computed from the full feed list, not just the enabled
                // types.
                UpdateContentFiltersCount(feedReader.CommonItemList.ToList());

                // Each time a feature is shown, all five secondary filter panels start collapsed.
                RegionFilterVisibility = Visibility.Collapsed;
                CategoryFilterVisibility = Visibility.Collapsed;
                BrandFilterVisibility = Visibility.Collapsed;
                LanguageFilterVisibility = Visibility.Collapsed;
                CourseLevelFilterVisibility = Visibility.Collapsed;

                UpdateSortFilter(feedReader.CommonItemList);

                // Each dimension is rebuilt from the reader's items for that dimension and reset
                // to all-selected, none-not-selected. The previous feature's choices do not carry
                // over.
                InitializeFilter(CategoryFilterItems, feedReader.CategoryCommonItems, Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Filter_By_Category);
                CategoryFilterIsAllSelected = true;
                CategoryFilterIsNoneSelected = false;

                InitializeFilter(RegionFilterItems, feedReader.RegionCommonItems, Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Filter_By_Region);
                RegionFilterIsAllSelected = true;
                RegionFilterIsNoneSelected = false;

                InitializeFilter(LanguageFilterItems, feedReader.LanguageCommonItems, Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Filter_By_Language);
                LanguageFilterIsAllSelected = true;
                LanguageFilterIsNoneSelected = false;

                // Runs after the language filter is rebuilt, so the feature's default languages
                // apply to the fresh items rather than being replaced by InitializeFilter.
                SetDefaultSelectedLanguages(feature);

                InitializeFilter(BrandFilterItems, feedReader.BrandCommonItems, Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Filter_By_Brand);
                BrandFilterIsAllSelected = true;
                BrandFilterIsNoneSelected = false;

                // Likewise runs after the brand rebuild so the feature-specific brand default
                // survives.
                SetDefaultSelectedBrand(feature);

                InitializeFilter(CourseLevelFilterItems, feedReader.CourseLevelCommonItems, Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Filter_By_CourseLevel);
                CourseLevelFilterIsAllSelected = true;
                CourseLevelFilterIsNoneSelected = false;

                UpdateFilter();

                // Filtering and rendering happen only after every filter above has been reset,
                // because ProcessCurrentUI reads their current selections.
                ProcessCurrentUI(feature);

            }
            catch (Exception ex)
            {
                Logger.Error("ConnectAdvisorViewModel UpdateCurrentUI", ex);
            }
        }

        /// <summary>
        /// Maps the selected tab's Name to a feature tag. LearnPersonal and General use their
        /// selected feature's Tag, falling back to OngoingTraining and Recent when nothing is
        /// selected. Favorites and Contextual map to fixed features, and any other tab yields an
        /// empty string.
        /// </summary>
        public string GetSelectedFeature
        {
            get
            {
                string feature = string.Empty;
                // Dispatcher.Invoke blocks until the UI thread has read the tab name, so the
                // getter can be used from background threads; on the UI thread it runs directly.
                string tabItemName = System.Windows.Application.Current.Dispatcher.Invoke(() => { return m_selectedTabItem.Name; });
                if (tabItemName.Equals(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.LearnPersonal))
                {
                    feature = LearnPersonalSelectedFeature != null ? m_learnPersonalSelectedFeature.Tag : Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_OngoingTraining;
                }
                else if (tabItemName.Equals(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.General))
                {
                    feature = GeneralSelectedFeature != null ? m_generalSelectedFeature.Tag : Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_Recent;
                }
                else if (tabItemName.Equals(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.FavoritesTab))
                {
                    feature = Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_Favorite;
                }
                else if (tabItemName.Equals(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.ContextualTab))
                {
                    feature = Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_ContextualAdvices;
                }

                return feature;
            }
        }
        /// <summary>
        /// Applies the current filter selections to the feature's items and queues rendering on the
        /// dispatcher. The optional token source is checked before search highlighting and before
        /// rendering is queued. A cancellation throws OperationCanceledException, which the catch
        /// below logs like any other error.
        /// </summary>
        public void ProcessCurrentUI(string feature, System.Threading.CancellationTokenSource cts = null)
        {
            try
            {
                // Recorded before the reader check, so it is updated even when the feature has no
                // reader and nothing renders.
                selectedFeature = feature;


                if (!CAFeedReaderInstances.Instances.ContainsKey(feature))
                {
                    return;
                }

                // Category selection is the base set. If no category is selected the list stays
                // empty, and every intersection after it keeps it empty, so nothing is shown.
                // Example: categories {A,B,C}, brands {B,C}, regions {C} leave {C}.
                List<CommonItem> commonItems = new List<CommonItem>(); ;
                List<CommonItem> selectedCategories = GetCurrentCategoryFilterItems;
                if (null != selectedCategories && selectedCategories.Count > 0)
                {
                    commonItems = selectedCategories;
                }

                List<CommonItem> selectedBrands = GetCurrentBrandFilterItems;
                // A null getter result means the dimension is skipped, while an empty list removes
                // every item. Intersect uses CommonItem equality and also drops duplicates.
                if (null != selectedBrands)
                {
                    commonItems = commonItems.Intersect(selectedBrands).ToList();
                }

                List<CommonItem> selectedRegions = GetCurrentRegionFilterItems;
                if (null != selectedRegions)
                {
                    commonItems = commonItems.Intersect(selectedRegions).ToList();
                }

                List<CommonItem> selectedLanguages = GetCurrentLanguageFilterItems;
                if (null != selectedLanguages)
                {
                    commonItems = commonItems.Intersect(selectedLanguages).ToList();
                }

                List<CommonItem> selectedCourseLevels = GetCurrentCourseLevelFilterItems;
                if (null != selectedCourseLevels)
                {
                    commonItems = commonItems.Intersect(selectedCourseLevels).ToList();
                }

                // Keeps items whose Type name, as a string, equals the Tag of a selected content
                // filter item, so the Tags must match enum member names exactly.
                commonItems = commonItems.Where(commonItem => ContentFilterItems.Where(item => item.IsSelected)
                                     .Select(filterItem => filterItem.Tag)
                                     .Contains(commonItem.Type.ToString()))
                                     .ToList();

                // With search text, the list returned by HighlightSearch replaces the filtered
                // list for everything that follows.
                if (!string.IsNullOrEmpty(m_searchText))
                {
                    if (null != cts)
                    {
                        if (cts.Token.IsCancellationRequested)
                        {
                            cts.Token.ThrowIfCancellationRequested();
                        }
                    }
                    commonItems = HighlightSearch(m_searchText, commonItems);
                }
                else
                {
                    commonItems.ForEach((item) =>
                    {
                        WebUtility.HtmlEncode(item.Description);

                        WebUtility.HtmlEncode(item.Description.GetRestrictedString(CASessionInformation.RestrictedDescriptionLength));
                    });
                }

                // This first status message shows the count after filtering but before disabled
                // content is removed. The queued rendering below later replaces it with the
                // displayed count.
                System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)delegate ()
                {
                    SendStatusBarMessage(commonItems.Count.ToString() + " " + Bentley.Connect.SmartAdvisor.UI.Properties.Resources.NumberOfItems);
                });

                // An empty feature skips rendering and only logs, though the status message above
                // is still queued.
                if (!string.IsNullOrEmpty(feature))
                {
                    int numberOfItemsDisplayed = 0;


                    if (null != cts)
                    {
                        if (cts.Token.IsCancellationRequested)
                        {
                            cts.Token.ThrowIfCancellationRequested();
                        }
                    }

                    //BeginInvoke as otherwise will wait for UI thread when called from remote async call.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)delegate ()
                    {
                        // Runs later on the UI thread. RemoveDisabledContent supplies the list
                        // used for counts, while SetWebBrowserHtml renders from commonItems. Its
                        // out value overwrites numberOfItemsDisplayed, and that value is what the
                        // final status message reports.
                        var disabledContentRemovedItemsList = RemoveDisabledContent(commonItems, out numberOfItemsDisplayed);

                        SetWebBrowserHtml(commonItems, out  numberOfItemsDisplayed);

                        // The current and total counts are both set from the list with disabled
                        // content removed, so they are equal after each render.
                        DisplayingCurrentCount = disabledContentRemovedItemsList.Count;
                        DisplayingTotalCount = disabledContentRemovedItemsList.Count;
                        UpdateFilterCounts(feature, disabledContentRemovedItemsList, selectedCategories);

                        UpdateSortIcons();

                        SendStatusBarMessage(numberOfItemsDisplayed.ToString() + " " + Bentley.Connect.SmartAdvisor.UI.Properties.Resources.NumberOfItems);
                    });
                }
                else
                {
                    Logger.Info("m_currentFeature is NULL. NULL not expected here");
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ConnectAdvisorViewModel ProcessCurrentUI", ex);
            }
        }
        /// <summary>
        /// Stores a date string on the session entry whose SmartTab equals the current feature from
        /// GetSelectedFeature. UpdateCurrentUI later treats "NA" as no date and parses anything
        /// else with the invariant culture. If no entry matches, Find yields null and the
        /// assignment throws; the error is logged and nothing is saved.
        /// </summary>
        public void SaveSelectedDate(string dateToSave)
        {
            try
            {
                var eventsData = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(GetSelectedFeature));
                eventsData.Date = dateToSave;
            }
            catch (Exception ex)
            {
                Logger.Error("ConnectAdvisorViewModel SaveSelectedDate", ex);
            }
        }

        /// <summary>
        /// Forwards to the shared EventHtmlProvider instance, which builds the events markup and
        /// reports through the out parameter how many items it rendered.
        /// </summary>
        public string GetEventsDisplayDocument(List<CommonItem> itemsList, out int numberOfItemsDisplayed)
        {
            return EventHtmlProvider.Instance.GetEventsDisplayDocument(itemsList, out numberOfItemsDisplayed);
        }
    }
}
