/*
 * Holds the bindable state of the advisor view model: HTML text and script objects for each tab's
 * browser, busy and visibility flags, feature lists and selections, search text and counters. Most
 * setters skip equal values and then raise PropertyChanged. Several setters also start work:
 * choosing a tab or a feature records it in the session list through SaveTabState, sets the
 * toolbar buttons and asks for the current UI to be rebuilt. Changing the search text starts a
 * cancellable re-render and an autocomplete lookup on background threads. Work that runs off the
 * UI thread reaches the UI through the application dispatcher, and the filter getters merge the
 * cached items of each selected filter tag for the current feature.
 */
using Bentley.Connect.Advisor.UI.Common;
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Advisor.Business.FeatureTracking;
using Bentley.Connect.Advisor.Business.Services;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity.Session;
using Bentley.Connect.Advisor.UI;
using Bentley.Connect.Advisor.UI.Cache;
using Bentley.Connect.Advisor.UI.ConnectAdvisorReader;
using Bentley.Connect.Advisor.UI.HtmlProviders;
using Bentley.Connect.Advisor.UI.Models;
using Bentley.Connect.Advisor.UI.Spinner;
using Common.Logging;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Bentley.Connect.Advisor.UI.ViewModels
{
    using Properties = Bentley.Connect.SmartAdvisor.UI.Properties;

    /// <summary>
    /// Represents ConnectAdvisorViewModel class 
    /// </summary>
    public partial class ConnectAdvisorViewModel : ViewModelBase
    {
        #region Properties/Fields


        /// <summary>
        /// Gets or sets the property to set html text in learn personal tab
        /// </summary>
        public string LearnPersonalTextToRender
        {
            get
            {
                return m_learnPersonalTextToRender;
            }
            set
            {
                // Strings compare by value here, so assigning the same HTML again raises no
                // PropertyChanged and the bound browser does not reload.
                if (m_learnPersonalTextToRender == value)
                    return;

                m_learnPersonalTextToRender = value;
                RaisePropertyChanged("LearnPersonalTextToRender");
            }
        }


        /// <summary>
        /// Gets or sets the property to set html text in favorites tab
        /// </summary>
        public string FavoritesTextToRender
        {
            get
            {
                return m_FavoritesTextToRender;
            }
            set
            {
                if (m_FavoritesTextToRender == value)
                    return;

                m_FavoritesTextToRender = value;
                RaisePropertyChanged("FavoritesTextToRender");
            }
        }


        /// <summary>
        /// Gets or sets the property to set scriptingObject from Js
        /// </summary>
        public object ScriptingObject
        {
            get
            {
                return m_scriptingObject;
            }
            set
            {
                // For object the == operator compares references, so only a different script
                // object instance raises a change; an equal but separate object still counts as
                // new.
                if (m_scriptingObject == value)
                    return;

                m_scriptingObject = value;
                RaisePropertyChanged("ScriptingObject");
            }
        }


        /// <summary>
        /// Gets or sets the property for learn personal scripting object
        /// </summary>
        public object LearnPersonalScriptingObject
        {
            get
            {
                return m_learnPersonalScriptingObject;
            }
            set
            {
                if (m_learnPersonalScriptingObject == value)
                    return;

                m_learnPersonalScriptingObject = value;
                RaisePropertyChanged("LearnPersonalScriptingObject");
            }
        }


        /// <summary>
        /// Gets or sets the property for favorites scripting object
        /// </summary>
        public object FavoritesScriptingObject
        {
            get
            {
                return m_FavoritesScriptingObject;
            }
            set
            {
                if (m_FavoritesScriptingObject == value)
                    return;

                m_FavoritesScriptingObject = value;
                RaisePropertyChanged("FavoritesScriptingObject");
            }
        }

        /// <summary>
        /// Gets or sets the visibility property for loading bar
        /// </summary>
        public System.Windows.Visibility LoadingBarVisibility
        {
            get
            {
                return m_visibility;
            }
            set
            {
                if (m_visibility == value)
                    return;
                m_visibility = value;
                RaisePropertyChanged("LoadingBarVisibility");
            }
        }


        /// <summary>
        /// Gets or sets the visibility property for text block
        /// </summary>
        public System.Windows.Visibility TextBlockVisiblity
        {
            get
            {
                return text_visibility;
            }
            set
            {
                if (text_visibility == value)
                    return;
                text_visibility = value;
                RaisePropertyChanged("TextBlockVisiblity");
            }
        }

        /// <summary>
        /// Gets or sets the Spinner Text property
        /// </summary>
        public string SpinnerText
        {
            get
            {
                return m_spinnerText;
            }
            set
            {
                if (m_spinnerText == value)
                    return;
                m_spinnerText = value;
                RaisePropertyChanged("SpinnerText");
            }
        }


        public System.Collections.ObjectModel.ObservableCollection<string> AutoCompleteList
        {
            get
            {
                return m_autoCompleteList;
            }
            set
            {
                // The static object.Equals accepts null on either side, and for a collection it
                // compares references, so assigning the same list instance is ignored while a new
                // list with the same strings still notifies.
                if (Equals(m_autoCompleteList, value))
                    return;

                m_autoCompleteList = value;
                RaisePropertyChanged("AutoCompleteList");
            }
        }

        public bool IsEnabledTabItem
        {
            get
            {
                return _mIsEnabledTabItem;
            }
            set
            {
                // The early return keeps the mirror step below from running when nothing changes.
                if (_mIsEnabledTabItem == value)
                    return;
                // While isEnabledContextualTPFeature is set (CheckTpFeatures sets it), enabling or
                // disabling the tab items also sets the contextual tab to the same value, and that
                // change is raised before this property's own notification.
                if (isEnabledContextualTPFeature)
                   IsEnabledContextualTabItem = value;
                _mIsEnabledTabItem = value;
                RaisePropertyChanged("IsEnabledTabItem");
            }
        }

        public bool IsEnabledContextualTabItem
        {
            get
            {
                return _mIsEnabledContextualTabItem;
            }
            set
            {
                if (_mIsEnabledContextualTabItem == value)
                    return;
                _mIsEnabledContextualTabItem = value;
                RaisePropertyChanged("IsEnabledContextualTabItem");
            }
        }

        public ObservableCollection<Feature> GeneralFeatures
        {
            get
            {
                // Lazy load: the first read fills the list from GetAllGeneralFeatures, and later
                // reads return that same collection until the setter replaces it. Assigning null
                // makes the next read load it again.
                if (m_generalFeatures == null)
                    m_generalFeatures = GetAllGeneralFeatures();

                return m_generalFeatures;
            }
            set
            {
                // There is no equality check here, so every assignment raises PropertyChanged,
                // even with the same collection.
                m_generalFeatures = value;
                RaisePropertyChanged("GeneralFeatures");
            }
        }

        public ObservableCollection<Feature> LearnPersonalFeatures
        {
            get
            {
                // Same lazy pattern as GeneralFeatures, filled by GetAllLearnPersonalFeatures on
                // first read.
                if (m_LearnPersonalFeatures == null)
                    m_LearnPersonalFeatures = GetAllLearnPersonalFeatures();

                return m_LearnPersonalFeatures;
            }
            set
            {
                m_LearnPersonalFeatures = value;
                RaisePropertyChanged("LearnPersonalFeatures");
            }
        }


        public Feature LearnPersonalSelectedFeature
        {
            get
            {
                return m_learnPersonalSelectedFeature;
            }
            set
            {
                try
                {
                    // The value is stored and announced before anything else. If a later step
                    // throws, for example on a null value when its Tag is read, the catch below
                    // logs it and the selection stays as stored.
                    m_learnPersonalSelectedFeature = value;
                    RaisePropertyChanged("LearnPersonalSelectedFeature");

                    string selected2ndCmbbxFeature = m_learnPersonalSelectedFeature.Tag;
                    // The feature tracker records the combobox click under the chosen feature's
                    // tag before the session and UI are updated.
                    FeatureTrackingAPIWrapper.MarkFeature(Properties.Constants.Combobox_features, selected2ndCmbbxFeature, FeatureTrackingAPIWrapper.FeaturesComboboxClicked);
                    //For updating FeatureName value to current selected feature turing refresh
                    SaveTabState((int)TabName.LearnPersonal, m_learnPersonalSelectedFeature.Tag);
                    // UpdateCurrentUI runs after SaveTabState, so by the time the view is rebuilt
                    // the session list already marks the new feature as shown for the Learn
                    // Personal tab.
                    UpdateCurrentUI(selected2ndCmbbxFeature);
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and not rethrown, so a failing selection never reaches
                    // the WPF binding that set it.
                    Logger.Error("ConnectAdvisorViewModel LearnPersonalSelectedFeature", ex);
                }
            }
        }
        /// <summary>
        /// Moves the "shown" marker of a tab from its current feature to the given feature, so a
        /// refresh reopens the tab on the feature the user last picked. It needs a currently shown
        /// entry for that tab; if none is found, nothing changes. If no entry matches the new
        /// feature, the old marker is kept.
        /// </summary>
        private void SaveTabState(int tabIndex, string feature)
        {
            //For updating FeatureName value to current selected feature turing refresh
            SessionData sessionData = sdcobj.SessionDataList.Find(x => x.ShowSmartTab == true && (int)x.TabName == tabIndex);
            // List.Find returns only the first match, so if the session list held two entries for
            // the same feature and tab, only the first one would be marked.
            SessionData newSessionData = sdcobj.SessionDataList.Find(x => x.SmartTab == feature && (int)x.TabName == tabIndex);
            if (sessionData != null && newSessionData != null)
            {
                // The old marker is cleared before the new one is set, so when the same feature
                // is chosen again its entry stays marked.
                sessionData.ShowSmartTab = false;
                // Both entries must exist; if either lookup returns null, neither flag changes.
                newSessionData.ShowSmartTab = true;
            }
        }


        public Feature GeneralSelectedFeature
        {
            get
            {
                return m_generalSelectedFeature;
            }
            set
            {
                try
                {
                    // Replacing null with a freshly built "Recent" feature means the rest of this
                    // setter always has a Tag to work with.
                    if (value == null)
                    {
                        // After the did enter search ivent, the feature comobobox selection is changed to null.
                        // It causes the unwanted side effect. In ordet to avoid such issue, choose the recent 
                        // feature if no valid feature is selected.
                        m_generalSelectedFeature = new Feature { FeatureName = Properties.Resources.Feature_Recent, Tag = Properties.Constants.Feature_Recent };
                    }
                    else
                    {
                        m_generalSelectedFeature = value;
                    }
                    RaisePropertyChanged("GeneralSelectedFeature");
                    // The tracking call uses the feature actually stored, so a null selection is
                    // recorded as the Recent feature.
                    FeatureTrackingAPIWrapper.MarkFeature(Properties.Constants.Combobox_features, m_generalSelectedFeature.Tag, FeatureTrackingAPIWrapper.FeaturesComboboxClicked);

                    // The saved search keyword is put back only when the General tab is active and
                    // its feature is the search-results view; any other feature, or any other tab,
                    // clears the search box.
                    if (m_selectedTabItem.Name.Equals(Properties.Constants.General) && m_generalSelectedFeature.Tag.Equals(Properties.Constants.Feature_SearchResults))
                    {
                        // Assigning SearchText runs its own setter, which starts a highlight
                        // re-render and an autocomplete lookup, so this line triggers background
                        // work before the UI update below.
                        SearchText = Globals.CASessionInformation.SearchKeyword;
                    }
                    else
                    {
                        SearchText = string.Empty;
                    }

                    //For updating FeatureName value to current selected feature turing refresh
                    SaveTabState((int)TabName.General, m_generalSelectedFeature.Tag);

                    // The refresh button state and the rebuilt view both follow the new General
                    // feature, and they run after the session entry has been moved to it.
                    UpdateRefreshButton(m_generalSelectedFeature.Tag);
                    UpdateCurrentUI(m_generalSelectedFeature.Tag);
                }
                catch (Exception ex)
                {
                    // As in the Learn Personal selection, failures are only logged, so the
                    // combobox keeps whatever value was stored before the failure.
                    Logger.Error("GeneralSelectedFeature Set", ex);
                }
            }
        }

        public Dictionary<string, List<CommonItem>> RecommendationList
        {
            get
            {
                return this.recommendationList;
            }
            set
            {
                // No PropertyChanged is raised, so bindings to this dictionary do not see a
                // replacement; it is read by code rather than by the view.
                this.recommendationList = value;
            }
        }

        public int UpdatedCount
        {
            get
            {
                return this.updatedCount;
            }
            set
            {
                // Also silent: changing the count raises no notification.
                this.updatedCount = value;
            }
        }

        public string UnReadCount
        {
            get
            {
                return this.unReadCount;
            }
            set
            {
                // There is no equality check, so every assignment notifies, even with the same
                // text.
                this.unReadCount = value;
                this.RaisePropertyChanged("UnReadCount");
            }
        }

        public Visibility RedDotEnable
        {
            get
            {
                return redDotEnable;
            }
            set
            {
                // Raises on every assignment, even if the visibility is unchanged.
                redDotEnable = value;
                this.RaisePropertyChanged("RedDotEnable");
            }
        }

        public TabItem SelectedTabItem
        {
            get
            { return m_selectedTabItem; }

            set
            {
                // The comparison uses Name only, so reselecting a tab, or a different TabItem with
                // the same name, does nothing. Both the current and the new item must have a Name.
                if (m_selectedTabItem.Name.Equals(value.Name))
                    return;

                // For updating FeatureName value to current selected tab & feature turing refresh
                if (!m_selectedTabItem.Name.Equals(""))
                {
                    // Enum.Parse maps the tab's Name onto TabName, so every tab that can be
                    // selected must be named exactly after a TabName member.
                    int prevSelectedTab = (int)Enum.Parse(typeof(TabName), m_selectedTabItem.Name);
                    SaveTabState(prevSelectedTab, GetSelectedFeature);
                }

                m_selectedTabItem = value;
                // Called after the field is assigned, so the zoom controls follow the new tab
                // rather than the old one.
                SetSliderZooomVisibility();
                RaisePropertyChanged("SelectedTabItem");

                //For update tabname and feature for load triming
                SessionData sessionData = sdcobj.SessionDataList.Find(x => x.ShowSmartTab == true && (int)x.TabName == m_SelectedTabIndex);
                string selectedFeature = sessionData.SmartTab;

                if (m_selectedTabItem.Name.Equals(Properties.Constants.LearnPersonal))
                {
                    IsEnabledButtonSearch = false;
                    IsEnabledSearchTextBox = true;
                    IsEnabledRefreshButton = false;
                    IsEnabledButtonFilter = false;
                    IsEnabledButtonSort = true;
                    IsEnabledContentType = true;
                    SearchText = string.Empty;

                    sdcobj.SelectedTab = TabName.LearnPersonal;
                    //Fixing issue of html spinner loading is missing - when time taken to fetch feature items is more
                    if (!selectedFeature.Equals(Properties.Constants.Feature_ContextualSuggestions))
                    {
                        // In online mode the user-based cache must be built before the feature
                        // list can be shown. Until then the browser gets a spinner page, and the
                        // combobox is filled later. Offline, or when the cache is ready, the
                        // combobox is filled at once.
                        if (m_isOnline && (!UserBasedSuggestion.IsCCDependentCacheCreated)) //Run this only in online mode
                        {
                            // BeginInvoke queues the spinner assignment on the UI thread and
                            // returns without waiting, so the rest of this setter goes on first.
                            Application.Current.Dispatcher.BeginInvoke(
                                     new Action(() =>
                                     {
                                         LearnPersonalTextToRender = LearnPersonalTabSpinner.GetSpinnerDocument();
                                     }), new object[] { });
                        }
                        else
                            UpdateLearnPersonalFeaturesComboBox(selectedFeature);
                    }
                    else
                        UpdateLearnPersonalFeaturesComboBox(selectedFeature);
                }
                else if (m_selectedTabItem.Name.Equals(Properties.Constants.General))
                {
                    IsEnabledButtonSearch = true;
                    IsEnabledSearchTextBox = true;
                    IsEnabledButtonFilter = false;
                    IsEnabledContentType = true;
                    IsEnabledButtonSort = true;

                    //Enable refresh button while all dependendant cache ready
                    if ((UserBasedSuggestion.IsCCDependentCacheCreated) && (UserBasedSuggestion.IsCcDependentKnowlegeMapCacheCreated) && (UserBasedSuggestion.IsCcDependentLearningPathKMapCacheCreated))
                    {
                        if ((Globals.CASessionInformation.IsSharepoint) && (Globals.CASessionInformation.SessionComData.ShowSharepointChannel) && (Globals.CASessionInformation.IsSharePointLoginSuccessful))
                        {
                            if (UserBasedSuggestion.IsCCDependentSharePointCacheCreated)
                                IsEnabledRefreshButton = true;
                        }
                        else
                            IsEnabledRefreshButton = true;
                    }
                    // The box is cleared first and then refilled only for the search-results
                    // feature, so every other feature opens with an empty search.
                    SearchText = string.Empty;
                    if (selectedFeature.Equals(Properties.Constants.Feature_SearchResults))
                    {
                        SearchText = Globals.CASessionInformation.SearchKeyword;
                    }
                    sdcobj.SelectedTab = TabName.General;

                    // While the main cache is still being built online, or the startup caching
                    // thread is still running, the tab shows a spinner instead of the feature
                    // list.
                    if ((m_isOnline && !CacheProvider.cacheBuildCompleted) || StartupCaching.CacheBuilderThread.IsAlive)
                    {
                        Application.Current.Dispatcher.BeginInvoke(
                                 new Action(() =>
                                 {
                                     GeneralTextToRender = GeneralTabSpinner.GetSpinnerDocument();
                                     // The slider visibility is set again inside the queued
                                     // action, after the spinner page has been assigned.
                                     SetSliderZooomVisibility();//fixing issue - to slider after sharepoint tenant selection changing
                                 }), new object[] { });

                    }
                    else
                    {
                        // The null and true arguments go to UpdateFeaturesComboBox along with the
                        // feature restored from the session entry.
                        UpdateFeaturesComboBox(selectedFeature, null, true);
                    }
                }
                else if (m_selectedTabItem.Name.Equals(Properties.Constants.FavoritesTab))
                {
                    IsEnabledButtonSearch = false;
                    IsEnabledSearchTextBox = true;
                    IsEnabledButtonFilter = false;
                    IsEnabledButtonSort = true;
                    IsEnabledContentType = true;

                    //Enable refresh button while all dependendant cache ready
                    if ((UserBasedSuggestion.IsCCDependentCacheCreated) && (UserBasedSuggestion.IsCcDependentKnowlegeMapCacheCreated) && (UserBasedSuggestion.IsCcDependentLearningPathKMapCacheCreated))
                    {
                        if ((Globals.CASessionInformation.IsSharepoint) && (Globals.CASessionInformation.SessionComData.ShowSharepointChannel) && (Globals.CASessionInformation.IsSharePointLoginSuccessful))
                        {
                            if (UserBasedSuggestion.IsCCDependentSharePointCacheCreated)
                                IsEnabledRefreshButton = true;
                        }
                        else
                            IsEnabledRefreshButton = true;
                    }
                    SearchText = string.Empty;
                    sdcobj.SelectedTab = TabName.Favorites;

                    // Same as General but against the recommendation cache: while it is being
                    // built, a descriptive page is shown in place of the favorites list.
                    if ((m_isOnline && !CacheProviderRecommendation.cacheBuildCompleted) || StartupCachingRecommendation.CacheBuilderThread.IsAlive)
                    {
                        FavoritesTextToRender = BaseHtmlProvider.GetFavoritesTabDesciptionDocument();
                    }
                    else
                    {
                        // Once the recommendation cache is ready, the favorites view is built
                        // straight from the Favorite feature.
                        UpdateCurrentUI(Properties.Constants.Feature_Favorite);
                    }

                    //When user clicks on favourite tab - call active user update api
                    //Post only, if the active user, if not posted already.
                    //If already posted by other feature - dont post again.
                    Task.Run(() =>
                    {
                        // The interval is read from the organisation settings as hours. The post
                        // happens only when the last recorded post is at least that old. For
                        // example, with 24 hours, a post 30 hours ago triggers a new one, while a
                        // post 10 hours ago does not.
                        double intervalInHrs = double.Parse(Globals.CASessionInformation.CA_OrgSettings["PostActiveUserIntervalInHrs"]);
                        // The time of the last post is read from the local cache table, so a post
                        // made from another feature also counts and is not repeated.
                        DateTime TimeOfLastActiveUserPost = LocalCacheDatabase.GetLastUpdatedTimeForTable("LocalCacheData", "LastUpdatedActiveUserTime");
                        if (TimeOfLastActiveUserPost <= System.DateTime.Now.AddHours(-intervalInHrs))
                        {
                            // This runs in Task.Run, so the tab switch never waits for the network
                            // post.
                            CASuggestionsService.PostActiveUser();
                        }
                    });
                }
                else if (m_selectedTabItem.Name.Equals(Properties.Constants.ContextualTab))
                {
                    IsEnabledButtonSearch = false;
                    IsEnabledSearchTextBox = true;
                    IsEnabledRefreshButton = false;
                    IsEnabledButtonFilter = false;
                    IsEnabledButtonSort = true;
                    IsEnabledContentType = true;
                    SearchText = string.Empty;

                    sdcobj.SelectedTab = TabName.Contextual;
                    // The contextual tab has no feature combobox step; it always renders the
                    // contextual-advices feature.
                    UpdateCurrentUI(Properties.Constants.Feature_ContextualAdvices);
                }
                else
                {
                    // Any tab name not handled above is only logged. The buttons, the search text
                    // and sdcobj.SelectedTab keep the values they had for the earlier tab.
                    Logger.Error("Unexpected selected Tab:[" + m_selectedTabItem.Name.ToString() + "]");
                }
            }
        }

        private void SetSliderZooomVisibility()
        {
            // Before the main window exists there is nothing to show or hide, so the call does
            // nothing.
            if (UIController.ConnectAdvisorMainWindow != null)
            {
                // Only the expert advisor tab hides the zoom slider and its label; every other tab
                // shows them.
                if (m_selectedTabItem.Name.Equals(Properties.Constants.ExpertAdvisorTab))
                {
                    UIController.ConnectAdvisorMainWindow.ZoomSliderWithButtons.Visibility = Visibility.Collapsed;
                    UIController.ConnectAdvisorMainWindow.ZoomLabel.Visibility = Visibility.Collapsed;
                }
                else
                {
                    UIController.ConnectAdvisorMainWindow.ZoomSliderWithButtons.Visibility = Visibility.Visible;
                    UIController.ConnectAdvisorMainWindow.ZoomLabel.Visibility = Visibility.Visible;
                }
            }
        }

        public string SearchText
        {
            get
            {
                return m_searchText;
            }
            set
            {
                // m_searchText must never be null, since Equals is called on it. Equal text
                // returns early, so no re-render or lookup is started.
                if (m_searchText.Equals(value))
                    return;

                m_searchText = value;
                // The highlight re-render starts before the autocomplete task and before
                // PropertyChanged is raised.
                HightlightSearchedText();

                Task.Run(() =>
                {
                    // For any threshold n, text shorter than n clears the suggestions, and text of
                    // n or more characters starts a lookup. The task reads the field when it runs,
                    // not when it was queued.
                    if (m_searchText.Length < threshold)
                    {
                        AutoCompleteList = null;
                    }
                    if (!string.IsNullOrEmpty(m_searchText) && m_searchText.Length >= threshold)
                    {
                        // The following statement is need to avoid adding the event handler multiple times
                        AutoCompleteManager.SearchCompleted -= AutoCompleteManager_SearchCompleted;
                        AutoCompleteManager.SearchCompleted += AutoCompleteManager_SearchCompleted;
                        // The text is trimmed before lookup, but the length test above counts the
                        // untrimmed text, including spaces at either end.
                        AutoCompleteManager.HandleIncomingString(m_searchText.Trim(), threshold);
                    }
                }
                );

                RaisePropertyChanged("SearchText");
            }
        }

        void HightlightSearchedText()
        {
            CancellationTokenSource cts;
            // The lock makes sure that concurrent calls never swap the stored request and its
            // token source in between each other's steps.
            lock (m_searchStrHighlightLock)
            {
                cts = new CancellationTokenSource();
                // When an earlier request was recorded, the stored token source is cancelled so
                // that a render still in progress can stop. The new source then becomes the one
                // stored for the next call.
                if (m_previousSearchReaquest != null)
                {
                    if (m_ctSource != null)
                        m_ctSource.Cancel();

                    m_previousSearchReaquest = null;
                    m_ctSource = cts;
                }
                var task = Task.Run(() =>
                {
                    // The token is checked before and after the render. A cancelled request throws
                    // OperationCanceledException, so its task ends as cancelled rather than
                    // finishing its work.
                    if (cts.Token.IsCancellationRequested)
                        cts.Token.ThrowIfCancellationRequested();

                    // ProcessCurrentUI receives the token source, so it can stop midway when a
                    // newer search cancels this one.
                    ProcessCurrentUI(GetSelectedFeature, cts);

                    if (cts.Token.IsCancellationRequested)
                        cts.Token.ThrowIfCancellationRequested();
                }, cts.Token);
                // The task is recorded under the lock, so the next call sees a pending request.
                m_previousSearchReaquest = task;
            }
        }

        private List<CommonItem> GetCurrentLanguageFilterItems
        {
            get
            {
                List<CommonItem> currentsFilterItems = new List<CommonItem>();

                // With no filter selected, an empty list is returned. Tags missing from the
                // current feature's language dictionary are skipped.
                foreach (var filterItem in LanguageFilterItems.Where(item => item.IsSelected))
                {
                    if (CAFeedReaderInstances.Instances[selectedFeature].LanguageCommonItems.ContainsKey(filterItem.Tag))
                        currentsFilterItems = currentsFilterItems.Union(CAFeedReaderInstances.Instances[selectedFeature].LanguageCommonItems[filterItem.Tag]).ToList();
                }

                return currentsFilterItems;
            }
        }

        private List<CommonItem> GetCurrentBrandFilterItems
        {
            get
            {
                List<CommonItem> currentsFilterItems = new List<CommonItem>();

                // Same merge as the language filter, drawn from the feature's brand dictionary.
                foreach (var filterItem in BrandFilterItems.Where(item => item.IsSelected))
                {
                    if (CAFeedReaderInstances.Instances[selectedFeature].BrandCommonItems.ContainsKey(filterItem.Tag))
                        currentsFilterItems = currentsFilterItems.Union(CAFeedReaderInstances.Instances[selectedFeature].BrandCommonItems[filterItem.Tag]).ToList();
                }

                return currentsFilterItems;
            }
        }

        private List<CommonItem> GetCurrentRegionFilterItems
        {
            get
            {
                List<CommonItem> currentsFilterItems = new List<CommonItem>();

                // Same merge, drawn from the region dictionary.
                foreach (var filterItem in RegionFilterItems.Where(item => item.IsSelected))
                {
                    if (CAFeedReaderInstances.Instances[selectedFeature].RegionCommonItems.ContainsKey(filterItem.Tag))
                        currentsFilterItems = currentsFilterItems.Union(CAFeedReaderInstances.Instances[selectedFeature].RegionCommonItems[filterItem.Tag]).ToList();
                }

                return currentsFilterItems;
            }
        }

        private List<CommonItem> GetCurrentCategoryFilterItems
        {
            get
            {
                List<CommonItem> currentsFilterItems = new List<CommonItem>();

                // Same merge, drawn from the category dictionary.
                foreach (var filterItem in CategoryFilterItems.Where(item => item.IsSelected))
                {
                    if (CAFeedReaderInstances.Instances[selectedFeature].CategoryCommonItems.ContainsKey(filterItem.Tag))
                        currentsFilterItems = currentsFilterItems.Union(CAFeedReaderInstances.Instances[selectedFeature].CategoryCommonItems[filterItem.Tag]).ToList();
                }

                return currentsFilterItems;
            }
        }


        private List<CommonItem> GetCurrentCourseLevelFilterItems
        {
            get
            {
                List<CommonItem> currentsFilterItems = new List<CommonItem>();

                // Same merge, drawn from the course-level dictionary. Like the others, it is keyed
                // by the selectedFeature field, so it reflects whichever feature is current when
                // read.
                foreach (var filterItem in CourseLevelFilterItems.Where(item => item.IsSelected))
                {
                    if (CAFeedReaderInstances.Instances[selectedFeature].CourseLevelCommonItems.ContainsKey(filterItem.Tag))
                        currentsFilterItems = currentsFilterItems.Union(CAFeedReaderInstances.Instances[selectedFeature].CourseLevelCommonItems[filterItem.Tag]).ToList();
                }

                return currentsFilterItems;
            }
        }

        #endregion

        #region Methods

        private void UserControl_Unloaded(object sender)
        {
            try
            {
                // Events are unsubscribed first, so no handler runs while the settings are saved
                // and the timer and events are disposed.
                UnsubscribeEvents();
                // Settings are saved before the timer and events are disposed. If an earlier step
                // throws, the later ones are skipped and the error is only logged.
                SaveUserSettingsToDb(true);

                AutoRefreshManager.DisposeTimer();
                // The null-conditional call lets unloading work even if either event was never
                // created.
                m_GlobalSearchLaunchedEvent?.Dispose();
                m_RefreshLaunchedEvent?.Dispose();
            }
            catch (Exception ex)
            {
                Logger.Error("Error in UserControl_Unloaded", ex);
            }
        }

        private void SendStatusBarMessage(string message)
        {
            // With no subscriber the message is dropped. Otherwise it is queued to the UI thread
            // with a null sender, and this method does not wait for delivery.
            if (this.StatusBarMessage != null)
            {
                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        StatusBarMessage(null, message);
                    }), new object[] { });
            }
        }

        void CheckTpFeatures(ObservableCollection<Feature> features)
        {
            // Both features are looked up by tag once, before the loop. A list without them leaves
            // null, and the visibility steps for that feature are then skipped.
            Feature sharepointFeaturE = features.FirstOrDefault(f => f.Tag.Equals(Properties.Constants.Feature_UserData));
            Feature youtubeFeature = features.FirstOrDefault(f => f.Tag.Equals(Properties.Constants.Feature_YammerData));
            // The contextual tab and the flag that ties it to IsEnabledTabItem are both turned on
            // for every call, before the setting is read.
            IsEnabledContextualTabItem = true;
            isEnabledContextualTPFeature = true;
            try
            {
                if (!String.IsNullOrEmpty(Globals.CASessionInformation.ShowTPFeatures))
                {

                    // The setting is a comma-separated list. Each item is trimmed before
                    // comparison, so "a, b" matches both "a" and "b".
                    string[] IsMultipleTPcase = Globals.CASessionInformation.ShowTPFeatures.Split(',');

                    foreach (var item in IsMultipleTPcase)
                    {
                        // A feature whose constant is listed becomes visible. This method never
                        // hides a feature, so one shown by an earlier call stays shown.
                        if (item.Trim().Equals(Properties.Constants.EnableSharePoint))
                        {
                            if (sharepointFeaturE != null)
                                sharepointFeaturE.IsVisible = Visibility.Visible;
                        }

                        if (item.Trim().Equals(Properties.Constants.EnableYammer))
                        {
                            if (youtubeFeature != null)
                                youtubeFeature.IsVisible = Visibility.Visible;
                        }

                    }

                }
            }
            catch (Exception ex)
            {
                // Only errors inside the try are logged; the tag lookups above it sit outside the
                // try.
                Logger.Error("Error in setting TP Features", ex);
            }
        }

        #endregion
    }
}
