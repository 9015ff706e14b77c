using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Advisor.Business.Plugin;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.UI.ConnectAdvisorReader;
using Bentley.Connect.Advisor.UI.EventArguments;
using Bentley.Connect.Advisor.UI.Helpers;
using Bentley.Connect.Advisor.UI.Models;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows;

namespace Bentley.Connect.Advisor.UI.ViewModels
{
    /// <summary>
    /// The handlers that SubscribeEvents and the constructor attach, the background load and the sort icons: written
    /// from their callers. Each loads the channel's items from the business layer's cache into its feed reader and
    /// redraws the view when that channel is the one shown.
    /// </summary>
    public partial class ConnectAdvisorViewModel
    {
        /// <summary>
        /// The arrow shown beside the sort option in use; the others show none.
        /// </summary>
        private const string SortAscendingIcon = "\u25B2";
        private const string SortDescendingIcon = "\u25BC";

        /// <summary>
        /// Detaches every handler that SubscribeEvents and the constructor attached to the static events.
        /// </summary>
        public void UnsubscribeEvents()
        {
            ScriptingHelper.EventDateChanged -= ScriptingHelper_EventDateChanged;
            ScriptingHelper.FavoriteRemoved -= ScriptingHelper_FavoriteRemoved;
            ScriptingHelper.RecommendRemoved -= ScriptingHelper_RecommendRemoved;
            ScriptingHelper.RecommendUpdate -= ScriptingHelper_RecommendUpdate;
            ScriptingHelper.UpdateSharepointCourseStatus -= ScriptingHelper_UpdateSharepointCourseStatus;
            ScriptingHelper.DecrementOrDisableRedDotForRecommendation -= ScriptingHelper_DecrementOrDisableRedDot;
            ScriptingHelper.FavoriteAdded -= ScriptingHelper_FavoriteAdded;
            AutoRefreshManager.AutoRefreshTimeElasped -= AutoRefresh_TimeElapsed;
            Business.ContextualAdvisor.ContextualRecommender.OnDisplayRecommendation -= ContextualRecommender_OnDisplayRecommendation;
            NetworkChange.NetworkAddressChanged -= NetworkChange_NetworkAddressChanged;
            NetworkChange.NetworkAvailabilityChanged -= NetworkChange_NetworkAvailabilityChanged;
            UserBasedSuggestion.PersonalLearnCacheCreated -= UserBasedSuggestion_PersonalLearnCacheCreated;
            UserBasedSuggestion.KnowledgeMapCacheCreated -= UserBasedSuggestion_KnowledgeMapCacheCreated;
            UserBasedSuggestion.LearningPathKMapCacheCreated -= UserBasedSuggestion_LearningPathKMapCacheCreated;
            CacheProviderSharePoint.SharePointCacheCompleted -= SharePointCache_SharePointCacheComplete;
            CacheProviderYammer.YammerCacheCompleted -= YammerCache_YammerCacheCompleted;
            CacheProviderRecommendation.RecommendationCacheCompleted -= CacheProviderRecommendation_RecommendationCacheCompleted;
            PluginHostProviderCA.ApplyConfigurationCompleted -= PluginHostProviderCA_ApplyConfigurationComplete;
        }

        /// <summary>
        /// A feature's items go to the view only while that feature is the one selected in the current tab.
        /// </summary>
        private bool IsValidSelectedTabFeature(string feature)
        {
            return !string.IsNullOrEmpty(feature) && feature.Equals(GetSelectedFeature);
        }

        /// <summary>
        /// Loads the items of each feature into its feed reader (created when missing) and returns the features loaded.
        /// </summary>
        private List<string> LoadFeedReaders(Dictionary<string, List<CommonItem>> itemLists)
        {
            var loaded = new List<string>();
            if (itemLists == null)
            {
                return loaded;
            }
            lock (dictionaryAddLockForBackgroundWorker)
            {
                foreach (var pair in itemLists)
                {
                    if (pair.Value == null)
                    {
                        continue;
                    }
                    if (!CAFeedReaderInstances.Instances.ContainsKey(pair.Key))
                    {
                        CAFeedReaderInstances.Instances.Add(pair.Key, new CAFeedReader());
                    }
                    CAFeedReader reader = CAFeedReaderInstances.Instances[pair.Key];
                    reader.LoadCommonUrlDirectly(pair.Value, reader.RegionCommonItems, reader.CategoryCommonItems, reader.LanguageCommonItems, reader.BrandCommonItems, reader.CourseLevelCommonItems, reader.ItemsCategory, reader.CommonItemList);
                    loaded.Add(pair.Key);
                }
            }
            return loaded;
        }

        /// <summary>
        /// Loads the given channel lists and redraws the view when one of them is shown.
        /// </summary>
        private void LoadFeedReadersAndShow(Dictionary<string, List<CommonItem>> itemLists)
        {
            List<string> loaded = LoadFeedReaders(itemLists);
            Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
            {
                string selected = GetSelectedFeature;
                UpdateRefreshButton(selected);
                if (loaded.Contains(selected))
                {
                    UpdateCurrentUI(selected);
                }
            }));
        }

        /// <summary>
        /// Builds the feed readers from the caches and shows the selected feature. On the first load
        /// (UseCurrentSettings false) the saved session settings are read first.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var arguments = e.Argument as DoWorkEventArguments;
                if (arguments == null || !arguments.UseCurrentSettings)
                {
                    SetUserSettings();
                }
                var itemLists = new Dictionary<string, List<CommonItem>>(CacheProvider.GetCommonItemsLists() ?? new Dictionary<string, List<CommonItem>>());
                foreach (var pair in CacheProviderRecommendation.GetCommonItemsLists() ?? new Dictionary<string, List<CommonItem>>())
                {
                    itemLists[pair.Key] = pair.Value;
                }
                if (CASessionInformation.IsSharepoint && CASessionInformation.SessionComData.ShowSharepointChannel)
                {
                    foreach (var pair in CacheProviderSharePoint.GetCommonItemsLists(CASessionInformation.ProductId.ToString()) ?? new Dictionary<string, List<CommonItem>>())
                    {
                        itemLists[pair.Key] = pair.Value;
                    }
                }
                if (CASessionInformation.IsYammer && CASessionInformation.SessionComData.ShowYammerChannel)
                {
                    foreach (var pair in CacheProviderYammer.GetCommonItemsLists() ?? new Dictionary<string, List<CommonItem>>())
                    {
                        itemLists[pair.Key] = pair.Value;
                    }
                }
                if (UserBasedSuggestion.IsCCDependentCacheCreated)
                {
                    CreateFeedReaderInstances();
                }
                LoadFeedReadersAndShow(itemLists);
            }
            catch (Exception ex)
            {
                Logger.Error("ConnectAdvisorViewModel BackgroundWorker_DoWork", ex);
            }
        }

        private void UserBasedSuggestion_PersonalLearnCacheCreated(object sender, EventArgs e)
        {
            CreateFeedReaderInstances();
        }

        private void UserBasedSuggestion_KnowledgeMapCacheCreated(object sender, EventArgs e)
        {
            if (CASessionInformation.IsEnabledKnowledgeMap && CASessionInformation.SessionComData.ShowKnowledgeMapsChannel)
            {
                CreatedKnowledgeMapFeedReaderInstance();
            }
        }

        private void UserBasedSuggestion_LearningPathKMapCacheCreated(object sender, EventArgs e)
        {
            if (CASessionInformation.IsEnabledLearningPaths && CASessionInformation.SessionComData.ShowLearningPathsChannel)
            {
                CreatedLearningPathKMapFeedReaderInstance();
            }
        }

        /// <summary>
        /// Loads the knowledge maps of the user's cache into their feed reader.
        /// </summary>
        private void CreatedKnowledgeMapFeedReaderInstance()
        {
            CreateFeedReaderFromUserCache(Constants.Feature_KnowledgeMap);
        }

        /// <summary>
        /// Loads the learning paths of the user's cache into their feed reader.
        /// </summary>
        private void CreatedLearningPathKMapFeedReaderInstance()
        {
            CreateFeedReaderFromUserCache(Constants.Feature_LearningPathKMap);
        }

        private void CreateFeedReaderFromUserCache(string feature)
        {
            try
            {
                if (UserBasedSuggestion.CcDependentCache.TryGetValue(feature, out List<CommonItem> items))
                {
                    LoadFeedReadersAndShow(new Dictionary<string, List<CommonItem>> { { feature, items } });
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ConnectAdvisorViewModel CreateFeedReaderFromUserCache " + feature, ex);
            }
        }

        private void SharePointCache_SharePointCacheComplete(object sender, EventArgs e)
        {
            try
            {
                LoadFeedReadersAndShow(CacheProviderSharePoint.GetCommonItemsLists(CASessionInformation.ProductId.ToString()));
            }
            catch (Exception ex)
            {
                Logger.Error("ConnectAdvisorViewModel SharePointCache_SharePointCacheComplete", ex);
            }
        }

        private void YammerCache_YammerCacheCompleted(object sender, EventArgs e)
        {
            try
            {
                LoadFeedReadersAndShow(CacheProviderYammer.GetCommonItemsLists());
            }
            catch (Exception ex)
            {
                Logger.Error("ConnectAdvisorViewModel YammerCache_YammerCacheCompleted", ex);
            }
        }

        private void CacheProviderRecommendation_RecommendationCacheCompleted(object sender, EventArgs e)
        {
            try
            {
                LoadFeedReadersAndShow(CacheProviderRecommendation.GetCommonItemsLists());
            }
            catch (Exception ex)
            {
                Logger.Error("ConnectAdvisorViewModel CacheProviderRecommendation_RecommendationCacheCompleted", ex);
            }
        }

        /// <summary>
        /// The plug-in configuration decides which channels are enabled: the general features are shown or hidden again.
        /// </summary>
        private void PluginHostProviderCA_ApplyConfigurationComplete(object sender, EventArgs e)
        {
            Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    UpdateGeneralFeaturesVisibility();
                }
                catch (Exception ex)
                {
                    Logger.Error("ConnectAdvisorViewModel PluginHostProviderCA_ApplyConfigurationComplete", ex);
                }
            }));
        }

        /// <summary>
        /// The events page moved to another month: the date is kept in the session data.
        /// </summary>
        private void ScriptingHelper_EventDateChanged(object sender, string newDate)
        {
            SaveSelectedDate(newDate);
        }

        private void ScriptingHelper_FavoriteAdded(object sender, AddFavoriteEventArgs e)
        {
            try
            {
                FavoritesEventHandler.WriteToFavorite(e.ItemType, e.ItemID, GetSelectedFeature);
            }
            catch (Exception ex)
            {
                Logger.Error("ConnectAdvisorViewModel ScriptingHelper_FavoriteAdded", ex);
            }
        }

        private void ScriptingHelper_FavoriteRemoved(object sender, RemoveFavoriteEventArgs e)
        {
            try
            {
                FavoritesEventHandler.RemoveFavorite(e.ItemType, e.ItemID);
                if (Constants.Feature_Favorite.Equals(GetSelectedFeature))
                {
                    UpdateCurrentUI(Constants.Feature_Favorite);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ConnectAdvisorViewModel ScriptingHelper_FavoriteRemoved", ex);
            }
        }

        /// <summary>
        /// A SharePoint course opened from the recent or search list is marked viewed in the course status table.
        /// </summary>
        private void ScriptingHelper_UpdateSharepointCourseStatus(object sender, RemoveFavoriteEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(e.ItemID))
                {
                    SharepointCourseStatusDatabase.UpdateCourseStatus(e.ItemID, DateTime.Now);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ConnectAdvisorViewModel ScriptingHelper_UpdateSharepointCourseStatus", ex);
            }
        }

        /// <summary>
        /// An item recommended by others was opened: the red dot goes once no favourite is left "not viewed".
        /// </summary>
        private void ScriptingHelper_DecrementOrDisableRedDot(object sender, EventArgs e)
        {
            try
            {
                bool notViewedLeft = CAFeedReaderInstances.Instances.TryGetValue(Constants.Feature_Favorite, out CAFeedReader reader)
                    && reader.CommonItemList.Any(item => item.SubType == ContentSubType.Favorite && "not viewed".Equals(item.StatusForRecommend));
                if (!notViewedLeft)
                {
                    RedDotEnable = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                Logger.Error("ConnectAdvisorViewModel ScriptingHelper_DecrementOrDisableRedDot", ex);
            }
        }

        /// <summary>
        /// The auto-refresh timer fired: the advisor is refreshed off the UI thread, tracked as an automatic refresh.
        /// </summary>
        private void AutoRefresh_TimeElapsed(object sender, EventArgs e)
        {
            Task.Run(() => RefreshCA(false));
        }

        /// <summary>
        /// Shows an arrow beside the sort option in use, pointing the way it sorts.
        /// </summary>
        public void UpdateSortIcons()
        {
            string name = m_sortByType.ToString();
            string arrow = name.EndsWith("_Ascending") ? SortAscendingIcon : name.EndsWith("_Descending") ? SortDescendingIcon : null;
            SortByDateIcon = name.StartsWith("Date") ? arrow : null;
            SortByTitleIcon = name.StartsWith("Name_") ? arrow : null;
            SortByAuthorIcon = name.StartsWith("LastModifiedBy_") ? arrow : null;
            SortByRelevanceIcon = name.StartsWith("Relevance_") ? arrow : null;
            SortBySortOrderIcon = name.StartsWith("Order_") ? arrow : null;
            SortByCourseLevelIcon = name.StartsWith("CourseLevel_") ? arrow : null;
        }
    }
}
