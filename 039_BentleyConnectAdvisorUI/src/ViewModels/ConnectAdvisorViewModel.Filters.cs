/*
 * Keeps the advisor's filter lists and the session's content selection in step. When a filter
 * changes, FilterSelectionChanged edits the ContentList of the SessionData that matches the
 * selected feature, then calls ProcessCurrentUI to redraw. UpdateContentFilter rebuilds the
 * content filter entries from the available content types and the session's channel flags, and
 * marks each entry selected when it is in that same ContentList, so edits made by the handler
 * survive a rebuild. The other filters (category, brand, region, language, course level) are built
 * by InitializeFilter from grouped items, recounted by UpdateFilterCount and reset by
 * ProcessClearFilters.
 */
using Bentley.Connect.Advisor.UI.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.FeatureTracking;
using Bentley.Connect.Advisor.Business.Plugin;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.Entity.Session;
using Bentley.Connect.Advisor.UI.Controls;
using Bentley.Connect.Advisor.UI.ConnectAdvisorReader;
using Bentley.Connect.Advisor.UI.EventArguments;
using Bentley.Connect.Advisor.UI.Models;
using FilterItem = Bentley.Connect.Advisor.UI.Models.FilterItem;
using Bentley.Connect.SmartAdvisor.UI.Properties;

namespace Bentley.Connect.Advisor.UI.ViewModels
{
    public partial class ConnectAdvisorViewModel : ViewModelBase
    {
        #region Event Handlers

        /// <summary>
        /// This handler is called when one of the combobox filter has been changed, such as Content/Category/Brand/Region.
        /// All filters are added this handler when item of the filter has been selected/deselected.
        /// </summary>
        /// <param name="sender"></param>
        private void FilterSelectionChanged(FilterChangedEventArgs sender)
        {
            try
            {
                // Find returns the first session whose SmartTab equals the selected feature, or
                // null. If it is null, the first use of sessiondata below throws, the catch logs
                // it, and ProcessCurrentUI is skipped.
                SessionData sessiondata = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(GetSelectedFeature));

                // Args holds one of two kinds of value: a single FilterItem when one entry is
                // toggled, or the FilterControl itself when the whole control changes. Each kind
                // is tested separately below.
                if (sender != null && sender.Args != null && sender.Args is FilterItem)
                {
                    FilterItem item = (FilterItem)sender.Args;
                    // Every toggle is sent to feature tracking. The key joins the filter type and
                    // the item tag, the value is the new selection state as a string, and content
                    // filter clicks are logged under a different event from the other filters.
                    if (item.Type.Equals(Constants.Filter_By_Content))
                    {
                        FeatureTrackingAPIWrapper.MarkFeature(item.Type + item.Tag, item.IsSelected.ToString(), FeatureTrackingAPIWrapper.ContentComboboxClicked);
                    }
                    else
                    {
                        FeatureTrackingAPIWrapper.MarkFeature(item.Type + item.Tag, item.IsSelected.ToString(), FeatureTrackingAPIWrapper.FilterComboboxClicked);
                    }

                    // Only content filter items change the session's ContentList here. Toggles in
                    // the other filter types are only tracked, and they take effect through
                    // ProcessCurrentUI.
                    if (item.Type.Equals(Constants.Filter_By_Content))
                    {
                        if (item.IsSelected)
                        {
                            // Tag was set from ContentType.ToString() in UpdateContentFilter, so
                            // the case-insensitive parse maps it back to the enum. A tag that does
                            // not parse throws into the catch. Add does not check for an entry
                            // that is already there.
                            sessiondata.ContentList.Add((ContentType)Enum.Parse(typeof(ContentType), item.Tag, true));
                        }
                        else if (!item.IsSelected)
                        {
                            // List.Remove takes out only the first matching entry and does nothing
                            // if the type is absent.
                            sessiondata.ContentList.Remove((ContentType)Enum.Parse(typeof(ContentType), item.Tag, true));
                        }
                    }
                }

                // For a whole-control change, m_contentFilterIsAllSelected decides the outcome.
                // When it is true, the ContentList is replaced with the full set of types for the
                // current tab. When it is false, the list is emptied.
                if (sender != null && sender.Args != null && sender.Args is FilterControl)
                {
                    string filterType = ((FilterControl)sender.Args).Type;

                    if (m_contentFilterIsAllSelected && filterType.Equals(Constants.Filter_By_Content))
                    {
                        // The Recent and Search Results tabs get the broadest list.
                        if (sessiondata.SmartTab.Equals(Constants.Feature_Recent) || sessiondata.SmartTab.Equals(Constants.Feature_SearchResults))
                        {
                            sessiondata.ContentList = new List<ContentType>
                            {
                                ContentType.Beginner,
                                ContentType.Community,
                                ContentType.YouTube,
                                ContentType.ProductDocumentation,
                                ContentType.NewsAndAnnouncement,
                                ContentType.Event,
                                ContentType.Sharepoint,
                                ContentType.Yammer,
                                ContentType.Connected_Project,
                                ContentType.Connected_Asset
                            };
                            if (CASessionInformation.IsSharepoint && CASessionInformation.SessionComData.ShowSharepointChannel && !sessiondata.ContentList.Contains(ContentType.Sharepoint))
                            {
                                sessiondata.ContentList.Add(ContentType.Sharepoint);
                            }

                            if (CASessionInformation.IsYammer && CASessionInformation.SessionComData.ShowYammerChannel && !sessiondata.ContentList.Contains(ContentType.Yammer))
                            {
                                sessiondata.ContentList.Add(ContentType.Yammer);
                            }
                        }
                        else if (sessiondata.SmartTab.Equals(Constants.Feature_NewsAndAnnouncements))
                        {
                            // The News tab offers only news items, so selecting all still means
                            // just that one type.
                            sessiondata.ContentList = new List<ContentType>
                            {
                                ContentType.NewsAndAnnouncement
                            };
                        }
                        else if (sessiondata.SmartTab.Equals(Constants.Feature_QuickStarts) ||
                                sessiondata.SmartTab.Equals(Constants.Feature_OngoingTraining))
                        {
                            // Quick Starts and Ongoing Training both show only learning content.
                            sessiondata.ContentList = new List<ContentType>
                            {
                                ContentType.Beginner
                            };
                        }
                        else if (sessiondata.SmartTab.Equals(Constants.Feature_Events))
                        {
                            sessiondata.ContentList = new List<ContentType>
                            {
                                ContentType.Event
                            };
                        }
                        else if (sessiondata.SmartTab.Equals(Constants.Feature_ContextualAdvices))
                        {
                            // Contextual advice combines learning content with product
                            // documentation.
                            sessiondata.ContentList = new List<ContentType>
                            {
                                ContentType.Beginner,
                                ContentType.ProductDocumentation
                            };
                        }
                        else if (sessiondata.SmartTab.Equals(Constants.Feature_Favorite))
                        {
                            // Favorites is the only tab here whose full list includes Feed.
                            sessiondata.ContentList = new List<ContentType>
                            {
                                ContentType.Beginner,
                                ContentType.Community,
                                ContentType.Event,
                                ContentType.NewsAndAnnouncement,
                                ContentType.Feed,
                                ContentType.YouTube,
                                ContentType.ProductDocumentation,
                                ContentType.Sharepoint,
                                ContentType.Yammer,
                                ContentType.Connected_Project,
                                ContentType.Connected_Asset
                            };
                        }
                        else if (sessiondata.SmartTab.Equals(Constants.Feature_Suggestions))
                        {
                            sessiondata.ContentList = new List<ContentType>
                            {
                                ContentType.Beginner
                            };
                        }

                        // This is a separate if, not part of the chain above. A tab that matches
                        // none of these branches keeps its current ContentList unchanged.
                        if (sessiondata.SmartTab.Equals(Constants.Feature_RecommendedByOthers))
                        {
                            // Recommended By Others starts without SharePoint and Yammer. Each is
                            // appended below only when the session enables it and its channel is
                            // shown.
                            sessiondata.ContentList = new List<ContentType>
                            {
                                ContentType.Beginner,
                                ContentType.Community,
                                ContentType.YouTube,
                                ContentType.NewsAndAnnouncement,
                                ContentType.Event,
                                ContentType.Connected_Project,
                                ContentType.Connected_Asset
                            };
                            if (CASessionInformation.IsSharepoint && CASessionInformation.SessionComData.ShowSharepointChannel)
                            {
                                sessiondata.ContentList.Add(ContentType.Sharepoint);
                            }

                            if (CASessionInformation.IsYammer && CASessionInformation.SessionComData.ShowYammerChannel)
                            {
                                sessiondata.ContentList.Add(ContentType.Yammer);
                            }
                        }
                    }
                    else if (!m_contentFilterIsAllSelected && filterType.Equals(Constants.Filter_By_Content))
                    {
                        // With select-all off, the list is emptied rather than replaced, so the
                        // content filter shows no selection.
                        sessiondata.ContentList.Clear();
                    }
                }

                // The view is rebuilt from the updated session state. This also runs when Args is
                // neither a FilterItem nor a FilterControl.
                ProcessCurrentUI(GetSelectedFeature);
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so a failure leaves the view as it was
                // before the change.
                Logger.Error("ConnectAdvisorViewModel FilterSelectionChanged", ex);
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Update filter counts based on updated resources.
        /// </summary>
        /// <param name="feature"></param>
        /// <param name="commonItems"></param>
        private void UpdateFilterCounts(string feature, List<CommonItem> commonItems, List<CommonItem> currentCategoryFilterItems)
        {
            // A fresh reader is built on every call. The dictionary only ever holds this one
            // entry, keyed by the feature.
            Dictionary<string, CAFeedReader> feedReaders = new Dictionary<string, CAFeedReader>();
            feedReaders.Add(feature, new CAFeedReader());

            // The reader's own grouping collections are passed in together with the items. The
            // count updates below read those same collections, so this call must run first.
            feedReaders[feature].LoadCommonUrlDirectly(commonItems, feedReaders[feature].RegionCommonItems, feedReaders[feature].CategoryCommonItems, feedReaders[feature].LanguageCommonItems, feedReaders[feature].BrandCommonItems, feedReaders[feature].CourseLevelCommonItems, feedReaders[feature].ItemsCategory, feedReaders[feature].CommonItemList);

            // Each visible filter entry's CurrentCount is set from the group with the same name.
            // Entries with no group drop to 0, and TotalCount is left as it is.
            UpdateFilterCount(CategoryFilterItems, feedReaders[feature].CategoryCommonItems);
            UpdateFilterCount(BrandFilterItems, feedReaders[feature].BrandCommonItems);
            UpdateFilterCount(RegionFilterItems, feedReaders[feature].RegionCommonItems);
            UpdateFilterCount(LanguageFilterItems, feedReaders[feature].LanguageCommonItems);
            UpdateFilterCount(CourseLevelFilterItems, feedReaders[feature].CourseLevelCommonItems);
        }

        /// <summary>
        /// This method is used to clear all filter selections and select all filter item of each filter type.
        /// </summary>
        private void ProcessClearFilters()
        {
            try
            {
                // SelectAllFilter only changes the items. The All and None flags are set by hand
                // next to each call, so the filter headers match the items. The content filter is
                // not reset by this method.
                SelectAllFilter(CategoryFilterItems);
                CategoryFilterIsAllSelected = true;
                CategoryFilterIsNoneSelected = false;

                SelectAllFilter(RegionFilterItems);
                RegionFilterIsAllSelected = true;
                RegionFilterIsNoneSelected = false;

                SelectAllFilter(LanguageFilterItems);
                LanguageFilterIsAllSelected = true;
                LanguageFilterIsNoneSelected = false;

                SelectAllFilter(BrandFilterItems);
                BrandFilterIsAllSelected = true;
                BrandFilterIsNoneSelected = false;

                SelectAllFilter(CourseLevelFilterItems);
                CourseLevelFilterIsAllSelected = true;
                CourseLevelFilterIsNoneSelected = false;

                // Redraws once, after all five filters have been reset.
                ProcessCurrentUI(GetSelectedFeature);
            }
            catch (Exception ex)
            {
                Logger.Error("ProcessClearFilters", ex);
            }
        }

        /// <summary>
        /// Update Category filter header as Tags or Categories depends on the content.
        /// </summary>
        /// <param name="contentTypes"></param>
        private void UpdateCategoryFilterHeader(IEnumerable<ContentType> contentTypes)
        {
            // The header reads as tags when Community content is present or the News tab is
            // selected, and as categories otherwise.
            if (contentTypes.Contains(ContentType.Community) || GetSelectedFeature.Equals(Constants.Feature_NewsAndAnnouncements))
            {
                CategoryFilterHeader = Resources.FilterByTag;
            }
            else
            {
                CategoryFilterHeader = Resources.FilterByCategory;
            }
        }

        /// <summary>
        /// This method is to update the content filter with contentdata incoming from service. 
        /// </summary>
        /// <param name="contentTypes">resource contenttype</param>
        /// <param name="feature">feature name based on selected feature</param>
        private void UpdateContentFilter(IEnumerable<ContentType> contentTypes, string feature)
        {
            try
            {
                List<FilterItem> list = new List<FilterItem>();
                // Unlike the handler, this lookup also requires the tab to be visible and its
                // TabName, cast to int, to equal the selected tab index. If nothing matches, the
                // next line throws into the catch.
                SessionData sessiondata = sdcobj.SessionDataList.Find(x => x.ShowSmartTab && (int)x.TabName == m_SelectedTabIndex && x.SmartTab.Equals(feature));
                if (sessiondata.ContentList == null)
                {
                    // A missing list is replaced with an empty one and stored on the session, so
                    // the Exists check below has something to search and every entry starts
                    // deselected.
                    sessiondata.ContentList = new List<ContentType>();
                }

                // Entries follow the order returned by GetEnforcedContentOrder, not the order of
                // the incoming types.
                foreach (ContentType contentType in GetEnforcedContentOrder(contentTypes.ToList()))
                {
                    // An empty url marks the type as not shown. Only branches that set an icon
                    // path produce an entry, at the check after this chain. The label defaults to
                    // the enum name.
                    string url = string.Empty;
                    string label = contentType.ToString();

                    if (contentType == ContentType.Community)
                    {
                        // Community needs the session to have the feature enabled and its channel
                        // shown. Otherwise it gets no icon and no entry.
                        if (CASessionInformation.IsEnabledCommunities && CASessionInformation.SessionComData.ShowCommunitiesChannel)
                        {
                            url = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameCommunities);
                        }
                    }
                    else if (contentType == ContentType.Feed)
                    {
                        // Feed has the same requirement. An exact, case-sensitive BuddiName of
                        // "Autodesk" switches it to the Autodesk icon and a forum label.
                        if (CASessionInformation.IsEnabledCommunities && CASessionInformation.SessionComData.ShowCommunitiesChannel)
                        {
                            //if buddiname equals autodesk, then public forum icon
                            if (!string.IsNullOrEmpty(CASessionInformation.BuddiName)
                                && CASessionInformation.BuddiName.Equals("Autodesk"))
                            {
                                url = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameAutodesk);
                                label = "Autodesk Forum";
                            }
                            else
                            {
                                url = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameFeed);
                            }
                        }
                    }
                    else if (contentType == ContentType.Beginner)
                    {
                        if (CASessionInformation.IsEnabledLearn && CASessionInformation.SessionComData.ShowLearnChannel)
                        {
                            url = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameLearn);
                        }
                    }
                    else if (contentType == ContentType.YouTube)
                    {
                        if (CASessionInformation.IsEnabledYoutube && CASessionInformation.SessionComData.ShowYoutubeChannel)
                        {
                            url = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameYouTube40);
                        }
                    }
                    else if (contentType == ContentType.Event)
                    {
                        if (CASessionInformation.IsEnabledEvents && CASessionInformation.SessionComData.ShowEventsChannel)
                        {
                            url = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameBentley);
                        }
                    }
                    else if (contentType == ContentType.NewsAndAnnouncement)
                    {
                        // News uses the same BuddiName test to choose between Autodesk and Bentley
                        // icons and labels.
                        if (CASessionInformation.IsEnabledNews && CASessionInformation.SessionComData.ShowNewsChannel)
                        {
                            //if buddiname equals autodesk, then autodesk icon
                            if (!string.IsNullOrEmpty(CASessionInformation.BuddiName)
                                && CASessionInformation.BuddiName.Equals("Autodesk"))
                            {
                                url = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameAutodesk);
                                label = Resources.TextAutodeskNews;
                            }
                            else
                            {
                                url = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameBentley);
                                label = Resources.TextBentleyNews;
                            }
                        }
                    }
                    else if (contentType == ContentType.ProductDocumentation)
                    {
                        // Product documentation has no session condition, so it is listed whenever
                        // it is among the incoming types.
                        url = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameOnlineDoc);
                        label = Resources.TextProductDocumentation;
                    }
                    else if (contentType == ContentType.ProductKnowledge)
                    {
                        if ((CASessionInformation.IsEnabledLearn && CASessionInformation.SessionComData.ShowLearnChannel)
                            || CASessionInformation.IsSharePointIconDownloaded)
                        {
                            label = "Beginner";
                        }
                    }
                    else if (contentType == ContentType.ProductUpdateAdvice)
                    {
                        if ((CASessionInformation.IsEnabledLearn && CASessionInformation.SessionComData.ShowLearnChannel)
                            || CASessionInformation.IsSharePointIconDownloaded)
                        {
                            label = "Intermediate";
                        }
                    }
                    else if (contentType == ContentType.Advanced)
                    {
                        if ((CASessionInformation.IsEnabledLearn && CASessionInformation.SessionComData.ShowLearnChannel)
                            || CASessionInformation.IsSharePointIconDownloaded)
                        {
                            label = "Advanced";
                        }
                    }
                    else if (contentType == ContentType.Sharepoint)
                    {
                        // SharePoint always gets an icon: the downloaded one if present, otherwise
                        // the default. So it is listed whenever it is among the incoming types.
                        if (CASessionInformation.IsSharePointIconDownloaded)
                        {
                            url = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameSharePointIcon);
                        }
                        else
                        {
                            url = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameDefaultSharePointIcon);
                        }
                        // The organisation name supplied by the plugin host is used as the label,
                        // with a resource string when it is null.
                        label = PluginHostProviderCA.OrgData == null ? Resources.TextOrgLearn : PluginHostProviderCA.OrgData;
                    }
                    else if (contentType == ContentType.Yammer)
                    {
                        // Yammer is listed only when the session enables it and shows its channel.
                        // Its label falls back the same way as SharePoint's.
                        if (CASessionInformation.IsYammer && CASessionInformation.SessionComData.ShowYammerChannel)
                        {
                            url = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameYammerIcon);
                            label = PluginHostProviderCA.OrgSocialChannel == null ? Resources.TextOrgSocialChannel : PluginHostProviderCA.OrgSocialChannel;
                        }
                    }
                    else if (contentType == ContentType.Connected_Project)
                    {
                        // Connected projects and connected assets share the same icon file and
                        // differ only in their labels and enabling flags.
                        if (CASessionInformation.IsEnabledProjects && CASessionInformation.SessionComData.ShowProjectsChannel)
                        {
                            url = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameConnectIcon);
                            label = Resources.TextConnectedProject;
                        }
                    }
                    else if (contentType == ContentType.Connected_Asset)
                    {
                        if (CASessionInformation.IsEnabledAssets && CASessionInformation.SessionComData.ShowAssetsChannel)
                        {
                            url = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameConnectIcon);
                            label = Resources.TextConnectedAsset;
                        }
                    }

                    if (!string.IsNullOrEmpty(url))
                    {
                        // Selection mirrors the session's ContentList. For example, if the list
                        // holds Beginner and Event, only those two entries come up ticked.
                        if (sessiondata.ContentList.Exists(element => element == contentType))
                        {
                            list.Add(new FilterItem { Content = label, IsSelected = true, Image = url, Tag = contentType.ToString(), Type = Constants.Filter_By_Content });
                        }
                        else
                        {
                            list.Add(new FilterItem { Content = label, IsSelected = false, Image = url, Tag = contentType.ToString(), Type = Constants.Filter_By_Content });
                        }
                    }
                }

                // The bound collection is replaced as a whole with the newly built entries.
                ContentFilterItems.Clear();
                ContentFilterItems.AddRange(list);

                // Both flags are recalculated only when at least one entry was built. For example,
                // with three entries of which two are selected, both flags become false. With no
                // entries, the previous flag values remain.
                if (list.Count > 0)
                {
                    ContentFilterIsAllSelected = !list.Where(item => !item.IsSelected).Any();
                    ContentFilterIsNoneSelected = !list.Where(item => item.IsSelected).Any();
                }

                // The first entry whose tag equals the "no tag" or "no region" resource string is
                // moved to the top of the list.
                FilterItem noTag = ContentFilterItems.Where(item => item.Tag.Equals(Resources.NoTag) || item.Tag.Equals(Resources.NoRegion)).FirstOrDefault();
                if (noTag != null)
                {
                    ContentFilterItems.Move(ContentFilterItems.IndexOf(noTag), 0);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error when doing UpdateContentFilter", ex);
            }
        }

        #endregion

        #region FilterHelper

        /// <summary>
        /// Select all filters of the collection
        /// </summary>
        /// <param name="collection">FilterItem list to be selected</param>
        private void SelectAllFilter(ObservableCollection<FilterItem> collection)
        {
            // Only unselected items are visited. Changing IsSelected alters items, not the
            // collection, so the lazy Where enumeration is unaffected.
            foreach (FilterItem filteritem in collection.Where(item => item.IsSelected == false))
            {
                filteritem.IsSelected = true;
            }
        }

        /// <summary>
        /// Builds one entry for each key of the grouping dictionary, in the dictionary's
        /// enumeration order. Every entry starts selected, with its total and current counts both
        /// set to that key's item count. Content and Tag both hold the key. ItemType comes from the
        /// group's first item: an empty group makes FirstOrDefault return null and the .Type access
        /// throw, and nothing here catches that.
        /// </summary>
        private void InitializeFilter(ObservableCollection<FilterItem> collection, Dictionary<string, List<CommonItem>> commonItems, string filterType)
        {
            List<FilterItem> filters = new List<FilterItem>();

            foreach (KeyValuePair<string, List<CommonItem>> entry in commonItems)
            {
                filters.Add(new FilterItem
                {
                    IsSelected = true,
                    Content = entry.Key,
                    Tag = entry.Key,
                    TotalCount = commonItems[entry.Key].Count,
                    CurrentCount = commonItems[entry.Key].Count,
                    ShowTotalCount = true,
                    Type = filterType,
                    ItemType = entry.Value.FirstOrDefault().Type
                });
            }

            InitializeFilter(collection, filters);
        }

        /// <summary>
        /// Replaces the collection's contents with the given entries. The first entry whose Content
        /// equals the "no tag" or "no region" resource is then moved to index 0, so that
        /// placeholder group is always listed first.
        /// </summary>
        private void InitializeFilter(ObservableCollection<FilterItem> collection, List<FilterItem> filtersList)
        {
            collection.Clear();
            collection.AddRange(filtersList);

            FilterItem noTag = collection.Where(item => item.Content.Equals(Resources.NoTag) || item.Content.Equals(Resources.NoRegion)).FirstOrDefault();
            if (noTag != null)
            {
                collection.Move(collection.IndexOf(noTag), 0);
            }
        }

        /// <summary>
        /// Matches entries by Content against the given names, using case-sensitive List.Contains.
        /// Matched entries are selected and keep their counts. Every other entry is deselected and
        /// its CurrentCount is set to 0, so deselected groups show no items.
        /// </summary>
        private void UpdateFilterSelection(ObservableCollection<FilterItem> collection, List<String> selectionList)
        {
            foreach (FilterItem filteritem in collection)
            {
                if (selectionList.Contains(filteritem.Content))
                {
                    filteritem.IsSelected = true;
                }
                else
                {
                    filteritem.IsSelected = false;
                    filteritem.CurrentCount = 0;
                }
            }
        }

        /// <summary>
        /// Sets each entry's CurrentCount to the size of the group keyed by its Content, or 0 when
        /// there is no such group. For example, a group "Civil" with 5 items gives 5. TotalCount
        /// and selection are not touched, and any exception is logged rather than rethrown.
        /// </summary>
        public void UpdateFilterCount(ObservableCollection<FilterItem> collection, Dictionary<string, List<CommonItem>> commonItems)
        {
            try
            {
                foreach (FilterItem item in collection)
                {
                    int count = 0;
                    if (commonItems.ContainsKey(item.Content))
                    {
                        count = commonItems[item.Content].Count;
                    }
                    item.CurrentCount = count;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("UpdateFilterCount", ex);
            }
        }

        #endregion
    }
}
