/*
 * Builds the HTML shown in the advisor's browser panes for the selected feature. SetWebBrowserHtml
 * regroups and sorts the item list for that feature, using per-tab sort settings from the session
 * data list. It then asks GetDefaultDisplayDocument, or the events builder, for an HTML string and
 * posts it to the text property of the currently selected tab on the UI dispatcher.
 * GetDefaultDisplayDocument returns an empty-state page when there are no items and a collapsable
 * or flat result page otherwise. RemoveDisabledContent strips items whose channel is switched off
 * by either the session enable flag or the channel show flag.
 */
using Bentley.Connect.Advisor.UI.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.Entity.Session;
using Bentley.Connect.Advisor.UI.HtmlProviders;
using Bentley.Connect.Advisor.UI.Models;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Constants = Bentley.Connect.SmartAdvisor.UI.Properties.Constants;
using System.Windows.Controls;

namespace Bentley.Connect.Advisor.UI.ViewModels
{
    /// <summary>
    /// Entry class for Connect Advisor
    /// </summary>
    public partial class ConnectAdvisorViewModel : ViewModelBase
    {
        #region Private Interface

        /// <summary>
        /// Returns an empty string while a search is still running, an empty-state page when the
        /// list is null or empty, and otherwise a result page. The empty-state checks run in a
        /// fixed order and the first match wins: with no items, a category filter with nothing
        /// selected and the favourite feature selected, the content-filters-off page is returned,
        /// not the no-favourites page. When isCollapsable is true, the selected feature decides
        /// which content group is shown expanded.
        /// </summary>
        private string GetDefaultDisplayDocument(List<CommonItem> itemsList, bool isCollapsable)
        {
            if (itemsList == null || itemsList.Count == 0)
            {
                // An empty list during an unfinished search renders nothing instead of an
                // empty-state page.
                if (!string.IsNullOrEmpty(m_searchText) && !m_isSearchCompleted)
                    return string.Empty;

                // Any filter with nothing selected takes precedence over every feature-specific
                // empty page below.
                if (m_categoryFilterIsNoneSelected || m_regionFilterIsNoneSelected || m_contentFilterIsNoneSelected || m_languageFilterIsNoneSelected || m_brandFilterIsNoneSelected)
                {
                    return BaseHtmlProvider.GetNoDocumentsWhenContentFiltersOff();
                }

                // This tests the tag of the general selected feature, which is a separate value
                // from GetSelectedFeature used in the checks further down.
                if (m_generalSelectedFeature != null && m_generalSelectedFeature.Tag.Equals(Constants.Feature_Favorite))
                {
                    return BaseHtmlProvider.GetNoFavoritesDocument();
                }


               
                // Reached only when every none-selected flag above is false, yet a content filter
                // that is not fully selected, or a course level filter with nothing selected,
                // still yields the filters-off page.
                if (!ContentFilterIsAllSelected || CourseLevelFilterIsNoneSelected)
                {
                    return BaseHtmlProvider.GetNoDocumentsWhenContentFiltersOff();
                }
                if (GetSelectedFeature.Equals(SmartAdvisor.UI.Properties.Constants.Feature_ContextualAdvices))
                {
                    return BaseHtmlProvider.GetNoContextualDocument();
                }
                else if (GetSelectedFeature.Equals(SmartAdvisor.UI.Properties.Constants.Feature_Favorite))
                {
                    // Besides returning the empty page, this hides the red dot indicator as a side
                    // effect.
                    RedDotEnable = Visibility.Collapsed;
                    return BaseHtmlProvider.GetNoRecommendationsTabDocument();
                }
                else
                    return BaseHtmlProvider.GetNoNewFeedsDocument();
            }
            else
            {
                if (isCollapsable)
                {
                    // Stays null when the selected feature matches none of the branches below, and
                    // that null is then passed on as the expanded type.
                    ContentType? activeContentType = null;

                    if (GetSelectedFeature.Equals(SmartAdvisor.UI.Properties.Constants.Feature_Recent))
                    {
                        // Each feature has its own expanded content type remembered in the session
                        // information, so the open group survives re-rendering.
                        activeContentType = Globals.CASessionInformation.ExpandContentType_Recent;
                    }
                    else if (GetSelectedFeature.Equals(SmartAdvisor.UI.Properties.Constants.Feature_SearchResults))
                    {
                        activeContentType = Globals.CASessionInformation.ExpandContentType_Search;
                    }
                    else if (GetSelectedFeature.Equals(SmartAdvisor.UI.Properties.Constants.Feature_Favorite))
                    {
                        activeContentType = Globals.CASessionInformation.ExpandContentType_Favorite;
                        // Favourites are grouped by sub type, so they use the remembered expanded
                        // sub type and a separate builder, and they return before the shared call
                        // below.
                        ContentSubType? activeSubContentType = Globals.CASessionInformation.ExpandSubContentType_Favorite;

                        return BaseHtmlProvider.GetCollapsableResultDocumentFavorite(itemsList, activeSubContentType);
                    }
                    else if (GetSelectedFeature.Equals(SmartAdvisor.UI.Properties.Constants.Feature_OngoingTraining))
                    {
                        activeContentType = Globals.CASessionInformation.ExpandContentType_OngoingTraining;
                    }
                    else if (GetSelectedFeature.Equals(SmartAdvisor.UI.Properties.Constants.Feature_RecommendedByOthers))
                    {
                        activeContentType = Globals.CASessionInformation.ExpandContentType_RecommendedByOthers;
                    }
                    return BaseHtmlProvider.GetCollapsableResultDocument(itemsList, activeContentType);
                }
                // Non-collapsable requests get the flat layout regardless of feature.
                return BaseHtmlProvider.GetDefaultDisplayDocument(itemsList);
            }
        }

        /// <summary>
        /// Collects every item whose channel is off, then removes those items from itemsList
        /// itself. The argument list is modified in place, the same list object is returned, and
        /// numberOfItemsDisplayed is set to its remaining count. A channel counts as off when
        /// either its session enable flag or its show flag is false. A null itemsList makes the
        /// first Where call throw ArgumentNullException.
        /// </summary>
        private List<CommonItem> RemoveDisabledContent(List<CommonItem> itemsList, out int numberOfItemsDisplayed)
        {
            List<CommonItem> disabledTypeItems = new List<CommonItem>();

            if (!Globals.CASessionInformation.IsEnabledLearn || !Globals.CASessionInformation.SessionComData.ShowLearnChannel)
            {
                disabledTypeItems.AddRange(itemsList.Where(item => item.Type == ContentType.Learn).ToList());
            }

            if (!Globals.CASessionInformation.IsEnabledCommunities || !Globals.CASessionInformation.SessionComData.ShowCommunitiesChannel)
            {
                // One flag pair governs two content types here, and again for the events pair
                // below.
                disabledTypeItems.AddRange(itemsList.Where(item => item.Type == ContentType.Communities).ToList());
                disabledTypeItems.AddRange(itemsList.Where(item => item.Type == ContentType.YammerContent).ToList());
            }

            if (!Globals.CASessionInformation.IsEnabledYoutube || !Globals.CASessionInformation.SessionComData.ShowYoutubeChannel)
            {
                disabledTypeItems.AddRange(itemsList.Where(item => item.Type == ContentType.YoutubeContent).ToList());
            }

            if (!Globals.CASessionInformation.IsEnabledEvents || !Globals.CASessionInformation.SessionComData.ShowEventsChannel)
            {
                disabledTypeItems.AddRange(itemsList.Where(item => item.Type == ContentType.Events).ToList());
                disabledTypeItems.AddRange(itemsList.Where(item => item.Type == ContentType.CalendarContent).ToList());
            }

            if (!Globals.CASessionInformation.IsEnabledNews || !Globals.CASessionInformation.SessionComData.ShowNewsChannel)
            {
                disabledTypeItems.AddRange(itemsList.Where(item => item.Type == ContentType.News).ToList());
            }

            if (!Globals.CASessionInformation.IsSharepoint || !Globals.CASessionInformation.SessionComData.ShowSharepointChannel)
            {
                disabledTypeItems.AddRange(itemsList.Where(item => item.Type == ContentType.SharepointContent).ToList());
            }

            if (!Globals.CASessionInformation.IsYammer || !Globals.CASessionInformation.SessionComData.ShowYammerChannel)
            {
                disabledTypeItems.AddRange(itemsList.Where(item => item.Type == ContentType.YammerPersonalContent).ToList());
            }

            if (!Globals.CASessionInformation.IsEnabledOngoingTrainings || !Globals.CASessionInformation.SessionComData.ShowMyOngoingTrainingsChannel)
            {
                // These checks match SubType rather than Type, so an item can be collected twice,
                // once by type and once by sub type. RemoveAll still removes it only once.
                disabledTypeItems.AddRange(itemsList.Where(item => item.SubType == ContentSubType.MyOngoingTrainings).ToList());
            }

            if (!Globals.CASessionInformation.IsEnabledMySuggestions || !Globals.CASessionInformation.SessionComData.ShowMySuggestionsChannel)
            {
                disabledTypeItems.AddRange(itemsList.Where(item => item.SubType == ContentSubType.My_Suggestions).ToList());
            }

            if (!Globals.CASessionInformation.IsEnabledFavorites || !Globals.CASessionInformation.SessionComData.ShowFavoritesChannel)
            {
                disabledTypeItems.AddRange(itemsList.Where(item => item.SubType == ContentSubType.Favorites).ToList());
            }

            if (!Globals.CASessionInformation.IsEnabledRecommendedToOthers || !Globals.CASessionInformation.SessionComData.ShowRecommendedToOthersChannel)
            {
                disabledTypeItems.AddRange(itemsList.Where(item => item.SubType == ContentSubType.RecommendedToOthers).ToList());
            }

            if (!Globals.CASessionInformation.IsEnabledProjects || !Globals.CASessionInformation.SessionComData.ShowProjectsChannel)
            {
                disabledTypeItems.AddRange(itemsList.Where(item => item.Type == ContentType.ProjectWise).ToList());
            }

            if (!Globals.CASessionInformation.IsEnabledAssets || !Globals.CASessionInformation.SessionComData.ShowAssetsChannel)
            {
                disabledTypeItems.AddRange(itemsList.Where(item => item.Type == ContentType.Asset).ToList());
            }

            List<CommonItem> allowedTypeTemList = new List<CommonItem>();
            allowedTypeTemList = itemsList;

            // Contains uses CommonItem equality, which is reference equality unless the type
            // overrides Equals. Each item is compared against the whole collected list.
            allowedTypeTemList.RemoveAll(x => disabledTypeItems.Contains(x));
            numberOfItemsDisplayed = allowedTypeTemList.Count();

            return allowedTypeTemList;

        }

        /// <summary>
        /// numberOfItemsDisplayed starts as the incoming count and is changed only in the events
        /// branch. The grouping branches reorder itemsList in place. The HTML is built on the
        /// calling thread, but the property assignment is queued on the dispatcher and runs after
        /// this method returns. Exceptions thrown while building are logged rather than rethrown,
        /// which leaves the three cleared text properties empty.
        /// </summary>
        private void SetWebBrowserHtml(List<CommonItem> itemsList, out int numberOfItemsDisplayed)
        {
            numberOfItemsDisplayed = itemsList.Count();
            try
            {
                string htmlString = string.Empty;
                var selectedFeatureTag = selectedFeature;
                LearnPersonalTextToRender = string.Empty;
                GeneralTextToRender = string.Empty;
                FavoritesTextToRender = string.Empty;
                if (selectedFeatureTag.Equals(Constants.Feature_Events))
                {
                    // Reset so that a failure before the events builder runs reports zero. On
                    // success the builder's out value replaces it.
                    numberOfItemsDisplayed = 0;

                    // Event items are pulled out, sorted with the tab's events sort setting and
                    // appended, so non-event items keep their order ahead of them. For example,
                    // with a sort that puts E1 first, [E2, L1, E1] becomes [L1, E1, E2].
                    List<CommonItem> typeItems = itemsList.Where(item => item.Type == ContentType.Events).ToList();
                    itemsList.RemoveAll(x => typeItems.Contains(x));

                    // If no session data entry matches the selected tab, Find returns null and the
                    // next line throws, which the catch below logs.
                    var sessionData = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(GetSelectedFeature));
                    SortType tmpSortType = sessionData.SortValue[ContentType.Events];

                    typeItems = Sort(tmpSortType, typeItems);

                    itemsList.AddRange(typeItems);

                    htmlString = GetEventsDisplayDocument(itemsList, out numberOfItemsDisplayed);
                }
                else if (selectedFeatureTag.Equals(Constants.Feature_Recent) || selectedFeatureTag.Equals(Constants.Feature_SearchResults))
                {
                    // Groups are processed in first-seen order. Each is removed, sorted with its
                    // own setting and appended, so the groups end up contiguous in that order. For
                    // example, [A1, B1, A2] becomes [B1, A1, A2] after the A pass and [A1, A2, B1]
                    // after the B pass, with A sorted.
                    List<ContentType> typesList = itemsList.Select(item => item.Type).Distinct().ToList();

                    foreach (var type in typesList)
                    {
                        List<CommonItem> typeItems = itemsList.Where(item => item.Type == type).ToList();
                        itemsList.RemoveAll(x => typeItems.Contains(x));

                        var sessionData = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(GetSelectedFeature));
                        SortType tmpSortType = sessionData.SortValue[type];

                        typeItems = Sort(tmpSortType, typeItems);

                        itemsList.AddRange(typeItems);
                    }

                    htmlString = GetDefaultDisplayDocument(itemsList, true);
                }
                else if (selectedFeatureTag.Equals(SmartAdvisor.UI.Properties.Constants.Feature_Favorite))
                {
                    // Because && binds tighter than ||, this needs at least one personal list
                    // channel to have both of its flags on. Otherwise the list is set to null,
                    // which GetDefaultDisplayDocument turns into an empty-state page.
                    if (Globals.CASessionInformation.IsEnabledFavorites && Globals.CASessionInformation.SessionComData.ShowFavoritesChannel ||
                        Globals.CASessionInformation.IsEnabledOngoingTrainings && Globals.CASessionInformation.SessionComData.ShowMyOngoingTrainingsChannel ||
                        Globals.CASessionInformation.IsEnabledRecommendedToOthers && Globals.CASessionInformation.SessionComData.ShowRecommendedToOthersChannel ||
                        Globals.CASessionInformation.IsEnabledMySuggestions && Globals.CASessionInformation.SessionComData.ShowMySuggestionsChannel)
                    {
                        // Same regroup-and-sort pass as above, keyed by SubType and using
                        // SortValueForSub instead of SortValue.
                        List<ContentSubType> subTypes = itemsList.Select(item => item.SubType).Distinct().ToList();

                        foreach (var subType in subTypes)
                        {
                            List<CommonItem> typeItems = itemsList.Where(item => item.SubType == subType).ToList();
                            itemsList.RemoveAll(x => typeItems.Contains(x));

                            var sessionData = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(GetSelectedFeature));
                            SortType tmpSortType = sessionData.SortValueForSub[subType];

                            typeItems = Sort(tmpSortType, typeItems);

                            itemsList.AddRange(typeItems);
                        }
                    }

                    else
                        itemsList = null;

                    htmlString = GetDefaultDisplayDocument(itemsList, true);
                }
                else if (selectedFeatureTag.Equals(SmartAdvisor.UI.Properties.Constants.Feature_OngoingTraining))
                {
                    // The collapsable layout is used only while that channel's enable and show
                    // flags are both on.
                    if (Globals.CASessionInformation.IsSharepoint && Globals.CASessionInformation.SessionComData.ShowSharepointChannel)
                    {
                        htmlString = GetDefaultDisplayDocument(itemsList, true);
                    }
                    else
                    {
                        htmlString = GetDefaultDisplayDocument(itemsList, false);
                    }
                }
                else if (selectedFeatureTag.Equals(SmartAdvisor.UI.Properties.Constants.Feature_RecommendedByOthers))
                {
                    htmlString = GetDefaultDisplayDocument(itemsList, false);
                }
                else
                {
                    // Other features sort the whole list with the single m_sortByType setting and
                    // use the flat layout.
                    itemsList = Sort(m_sortByType, itemsList);
                    htmlString = GetDefaultDisplayDocument(itemsList, false);
                }

                // Property updates are marshalled to the UI thread, and htmlString is captured by
                // the lambda.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Proceeds whenever the main window reference is set, and logs otherwise.
                    if ((UIController.ConnectAdvisorMainWindow != null) || (UIController.ConnectAdvisorMainWindow!= null && Window.GetWindow(UIController.ConnectAdvisorMainWindow).IsVisible))
                    {
                        // The tab is read when the dispatcher runs the action, not when the HTML
                        // was built. A tab name matching none of the four constants discards the
                        // HTML.
                        string SelectedTab = m_selectedTabItem.Name;
                        if (SelectedTab.Equals(Constants.LearnPersonal))
                        {
                            LearnPersonalTextToRender = htmlString;
                        }
                        else if (SelectedTab.Equals(Constants.General))
                        {
                            GeneralTextToRender = htmlString;
                        }
                        else if (SelectedTab.Equals(Constants.FavoritesTab))
                        {
                            FavoritesTextToRender = htmlString;
                        }
                        else if (SelectedTab.Equals(Constants.ContextualTab))
                        {
                            ContextualTextToRender = htmlString;
                        }
                    }
                    else
                    {
                        Logger.Error("Unable to SetWebBrowserHtml as ConnectAdvisorMainWindow is null");
                    }
                }));
            }
            catch (Exception e)
            {
                // Logs and swallows the exception. Failures inside the queued dispatcher action
                // happen later and are not caught here.
                Logger.Error("ConnectAdvisorViewModel SetWebBrowserHtml", e);
            }
        }

        #endregion
    }
}
