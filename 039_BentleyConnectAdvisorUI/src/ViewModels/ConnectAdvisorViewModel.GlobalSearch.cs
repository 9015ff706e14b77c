/*
 * Runs a global search over the content channels the session has enabled, shows its progress in
 * the main window, and gathers the results into a dedicated search-results feed reader.
 * ProcessGlobalSearch waits for any feed refresh to finish and builds a list of channel labels for
 * the status text. It then checks the network, replaces the search-results reader and starts the
 * search engine's tasks. As each task finishes, its results are merged on the dispatcher, while
 * static completion flags on GlobalSearchEngine are polled to shrink the label list until it is
 * empty. After all tasks end, the method resets sorting to date and redraws, signals
 * m_GlobalSearchLaunchedEvent, records feature tracking and posts the search string.
 * HighlightSearch returns highlighted deep copies of result items, so the stored results are left
 * unchanged.
 */
using Bentley.Connect.Advisor.UI.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.FeatureTracking;
using Bentley.Connect.Advisor.Business.Plugin;
using Bentley.Connect.Advisor.Business.Services;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.UI.ConnectAdvisorReader;
using Bentley.Connect.Advisor.UI.HtmlProviders;
using Bentley.Connect.Advisor.UI.Spinner;
using Bentley.Connect.Advisor.Entity.Session;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Common.Logging;

namespace Bentley.Connect.Advisor.UI.ViewModels
{
    /// <summary>
    /// View model for the main window 
    /// </summary>
    public partial class ConnectAdvisorViewModel : ViewModelBase
    {
        #region Public API

        /// <summary>
        /// To process the global search
        /// </summary>
        /// <param name="criteria">Search word</param>
        /// <param name="updateUI">Whether to refresh UI</param>
        /// <param name="waitForRefresh">Search to wait while refreshing the feed</param>
        /// <param name="doFT"> Flag to enable or disable feature tarcking</param>
        public async void ProcessGlobalSearch(string criteria, bool updateUI = true, bool waitForRefresh = true, bool doFT = true)
        {
            // Cleared for the whole run and set back to true only in the outer finally block, so
            // it reads false while a search is in progress.
            m_isSearchCompleted = false;
            var searchFeature = Constants.Feature_SearchResults;
            try
            {
                if (waitForRefresh)
                {
                    Logger.Info("ProcessGlobalSearch is waiting for refresh to get completed ");
                    // No await has run yet at this point, so WaitOne blocks the calling thread
                    // synchronously until the refresh signals the event.
                    m_RefreshLaunchedEvent.WaitOne();
                }

                // From here until the outer finally calls Set, anything waiting on this event
                // blocks. The early returns below still pass through finally, so the event is
                // always set again.
                m_GlobalSearchLaunchedEvent.Reset();

                if (string.IsNullOrEmpty(criteria))
                {
                    return;
                }

                // A criteria made only of whitespace, such as "   ", trims to length 0 and returns
                // here. Returning from inside try skips the spinner reset and search-history post
                // after the finally block.
                criteria = criteria.Trim();
                if (criteria.Length <= 0)
                {
                    return;
                }                 

                // Holds the display label of every channel that has not finished yet. The removal
                // loop below must use exactly the same strings, or a label is never removed.
                var listOfTask = new List<string>();
                // Awaiting the DispatcherOperation resumes this method only after the delegate has
                // run on the UI thread, so the status text is in place before the search starts.
                await
              Application.Current.Dispatcher.BeginInvoke(
                  new Action(
                      () =>
                      {
                          if (CASessionInformation.IsEnabledCommunities && CASessionInformation.SessionComData.ShowCommunitiesChannel)
                          {
                              listOfTask.Add(Bentley.Connect.Advisor.Entity.Enums.ContentType.communities.ToString());
                          }
                          if (CASessionInformation.IsEnabledLearn && CASessionInformation.SessionComData.ShowLearnChannel)
                          {
                              listOfTask.Add(Bentley.Connect.Advisor.Entity.Enums.ContentType.learn.ToString());
                          }
                          if (CASessionInformation.IsEnabledYoutube && CASessionInformation.SessionComData.ShowYoutubeChannel)
                          {
                              listOfTask.Add(Bentley.Connect.Advisor.Entity.Enums.ContentType.youtube.ToString());
                          }
                          if (CASessionInformation.IsEnabledNews && CASessionInformation.SessionComData.ShowNewsChannel)
                          {
                              // The news label depends on whether the session's BuddiName equals
                              // "Autodesk". The same test is repeated when the label is removed,
                              // so both places must stay in step.
                              if (!string.IsNullOrEmpty(CASessionInformation.BuddiName) && CASessionInformation.BuddiName.Equals("Autodesk"))
                              {
                                  listOfTask.Add(Bentley.Connect.SmartAdvisor.UI.Properties.Resources.TextAutodeskNews);
                              }
                              else
                              {
                                  listOfTask.Add(Bentley.Connect.SmartAdvisor.UI.Properties.Resources.TextBentleyNews);
                              }
                          }
                          if (CASessionInformation.IsEnabledEvents && CASessionInformation.SessionComData.ShowEventsChannel)
                          {
                              listOfTask.Add(Bentley.Connect.Advisor.Entity.Enums.ContentType.events.ToString());
                          }
                          if (CASessionInformation.IsSharepoint && CASessionInformation.SessionComData.ShowSharepointChannel)
                          {
                              // The organisation label falls back to the TextOrgLearn resource
                              // when PluginHostProviderCA.OrgData is null. The removal further
                              // down uses the same expression.
                              listOfTask.Add(PluginHostProviderCA.OrgData == null
                                  ? Bentley.Connect.SmartAdvisor.UI.Properties.Resources.TextOrgLearn : PluginHostProviderCA.OrgData);
                          }
                          if (CASessionInformation.IsYammer && CASessionInformation.SessionComData.ShowYammerChannel)
                          {
                              listOfTask.Add(Bentley.Connect.Advisor.Entity.Enums.ContentType.yammer.ToString());
                          }
                          if (CASessionInformation.IsEnabledProjects && CASessionInformation.SessionComData.ShowProjectsChannel)
                          {
                              listOfTask.Add(Bentley.Connect.SmartAdvisor.UI.Properties.Resources.TextConnectedProject);
                          }
                          if (CASessionInformation.IsEnabledAssets && CASessionInformation.SessionComData.ShowAssetsChannel)
                          {
                            listOfTask.Add(Bentley.Connect.SmartAdvisor.UI.Properties.Resources.TextConnectedAsset);
                          }
                          // The product documentation label is added unconditionally, so the list
                          // is never empty and the polling loop below runs at least once.
                          listOfTask.Add(Bentley.Connect.SmartAdvisor.UI.Properties.Resources.TextProductDocumentation);                                

                          // The status text is the search-status resource, the criteria in quotes,
                          // then the search-in resource followed by the pending labels joined with
                          // ", ". For example, the labels learn and youtube give "learn, youtube".
                          var search = Bentley.Connect.SmartAdvisor.UI.Properties.Resources.Search_StatusBar_Text + " \"" + criteria + "\"";
                          var channellist = string.Join(", ", listOfTask.ToList());
                          // listOfTask is never null here, so the channel list is always appended.
                          if (listOfTask != null)
                          {
                              search = search + " " + Bentley.Connect.SmartAdvisor.UI.Properties.Resources.Search_In_Text + channellist;
                          }
                          SearchingTextBlock = search;
                          if (updateUI)
                          {
                              LearnPersonalTextToRender = string.Empty;
                              SpinnerText = GlobalSearchSpinner.GetSpinnerDocument();
                              LoadingBarVisibility = System.Windows.Visibility.Visible;
                              TextBlockVisiblity = System.Windows.Visibility.Visible;
                          }
                      }));

                // Without a network the window shows the no-network document and a status-bar
                // message, and the method returns; the finally block still runs.
                if (!Utilities.IsNetworkAvailable(true))
                {
                    await Application.Current.Dispatcher.BeginInvoke(
                        new Action(
                            () =>
                            {
                                LoadingBarVisibility = System.Windows.Visibility.Hidden;
                                TextBlockVisiblity = System.Windows.Visibility.Collapsed;
                                SpinnerText = string.Empty;
                                GeneralTextToRender = BaseHtmlProvider.GetNoNetworkDocument();

                                SendStatusBarMessage(Bentley.Connect.SmartAdvisor.UI.Properties.Resources.Internet_Not_Available);

                            }));
                    return;
                }

                // Stored before the search starts and stored again when all tasks complete.
                CASessionInformation.SearchKeyword = criteria;

                await Application.Current.Dispatcher.BeginInvoke(
                    new Action(
                        () =>
                        {
                            // Adds or selects the search-results feature in the combo box,
                            // labelled with the quoted criteria.
                            UpdateFeaturesComboBox(searchFeature, " \"" + criteria + "\"", updateUI);
                        }));

                // Each search gets a fresh CAFeedReader, so results from an earlier search are not
                // mixed in. Continuations look the reader up by key when they run, so they always
                // write into whichever reader is registered at that moment.
                if (CAFeedReaderInstances.Instances.ContainsKey(searchFeature))
                {
                    CAFeedReaderInstances.Instances.Remove(searchFeature);
                }

                CAFeedReaderInstances.Instances.Add(searchFeature, new CAFeedReader());
                var globalSearchEngine = new GlobalSearchEngine();
                // Returns one task per source. A null or empty list takes the else branch, which
                // only redraws the empty results.
                var searchTasks = globalSearchEngine.ProcessGlobalSearch(criteria);

                if (searchTasks != null && searchTasks.Count > 0)            
                {
                    searchTasks.ForEach(
                        globalSearchTask =>
                        {
                            // Continuations are attached without awaiting, so each task's results
                            // are merged as soon as that task ends, in completion order.
                            globalSearchTask.ContinueWith(
                                commonItemsSearcher =>
                                {
                                    // IsCompleted is also true for canceled tasks, so this check
                                    // excludes only faulted ones. Any exception from reading
                                    // Result is raised inside the try below and logged.
                                    if (commonItemsSearcher.IsCompleted && commonItemsSearcher.Status != TaskStatus.Faulted)
                                    {
                                        // Not awaited: the merge and redraw are queued on the UI
                                        // thread while the polling loop continues.
                                        Application.Current.Dispatcher.BeginInvoke(
                                           new Action(
                                                () =>
                                                {
                                                    try
                                                    {
                                                        if (CAFeedReaderInstances.Instances.ContainsKey(searchFeature))
                                                        {
                                                            // here we need to operate ONLY on the SearchResults
                                                            var feedReader = CAFeedReaderInstances.Instances[searchFeature];
                                                            // Hands this task's results to the reader together
                                                            // with the reader's own region, category, language,
                                                            // brand, course-level, category and item
                                                            // collections, so successive tasks load into the
                                                            // same reader.
                                                            feedReader.LoadCommonUrlDirectly(commonItemsSearcher.Result, feedReader.RegionCommonItems, feedReader.CategoryCommonItems, feedReader.LanguageCommonItems, feedReader.BrandCommonItems, feedReader.CourseLevelCommonItems, feedReader.ItemsCategory, feedReader.CommonItemList);
                                                            
                                                            // Redraws only when UI updates are requested and the
                                                            // search-results feature is the one currently
                                                            // selected; otherwise the results are stored
                                                            // silently.
                                                            if (updateUI && GetSelectedFeature.Equals(Constants.Feature_SearchResults))
                                                            {
                                                                if (feedReader.CommonItemList != null && feedReader.CommonItemList.Count > 0)
                                                                {
                                                                    // Takes the distinct content types present. For
                                                                    // example, items typed youtube, learn, youtube give
                                                                    // [youtube, learn]; the enforced order then decides
                                                                    // which type comes first and is expanded.
                                                                    var contentCollection = feedReader.CommonItemList.Select((item) => item.Type).Distinct().ToList();
                                                                    if (contentCollection != null && contentCollection.Count > 0)
                                                                    {
                                                                        contentCollection = BaseHtmlProvider.GetEnforcedContentOrder(contentCollection);
                                                                        CASessionInformation.ExpandContentType_Search = contentCollection[0];
                                                                    }
                                                                }
                                                                UpdateCurrentUI(searchFeature);
                                                            }
                                                        }
                                                    }
                                                    catch (Exception exc)
                                                    {
                                                        Logger.Error("Error while updating the UI during global search" + exc);
                                                    }

                                                }));

                                    }
                                });
                        });

                    //while search not complete,
                    while (listOfTask.Count > 0)
                    {
                      // This loop spins without any delay, depending entirely on the engine
                      // setting its static flags. A channel whose flag never becomes true keeps it
                      // running. Removing a label that is not in the list does nothing, so flags
                      // for disabled channels are harmless.
                      if (GlobalSearchEngine.IsCommunitySearchCompleted)
                      {
                        listOfTask.Remove(Bentley.Connect.Advisor.Entity.Enums.ContentType.communities.ToString());
                      }
                      if (GlobalSearchEngine.IsLearnSearchCompleted)
                      {
                        listOfTask.Remove(Bentley.Connect.Advisor.Entity.Enums.ContentType.learn.ToString());
                      }
                      if (GlobalSearchEngine.IsEventsSearchCompleted)
                      {
                        listOfTask.Remove(Bentley.Connect.Advisor.Entity.Enums.ContentType.events.ToString());
                      }
                      if (GlobalSearchEngine.IsNewsSearchCompleted)
                      {
                        if (!string.IsNullOrEmpty(CASessionInformation.BuddiName) && CASessionInformation.BuddiName.Equals("Autodesk"))
                        {
                          listOfTask.Remove(Bentley.Connect.SmartAdvisor.UI.Properties.Resources.TextAutodeskNews);
                        }
                        else
                        {
                          listOfTask.Remove(Bentley.Connect.SmartAdvisor.UI.Properties.Resources.TextBentleyNews);
                        }
                      }
                      if (GlobalSearchEngine.IsSharepointSearchCompleted)
                      {
                        listOfTask.Remove(PluginHostProviderCA.OrgData == null
                            ? Bentley.Connect.SmartAdvisor.UI.Properties.Resources.TextOrgLearn : PluginHostProviderCA.OrgData);
                      }
                      if (GlobalSearchEngine.IsYammerSearchCompleted)
                      {
                        listOfTask.Remove(Bentley.Connect.Advisor.Entity.Enums.ContentType.yammer.ToString());
                      }
                      if (GlobalSearchEngine.IsYouTubeSearchCompleted)
                      {
                        listOfTask.Remove(Bentley.Connect.Advisor.Entity.Enums.ContentType.youtube.ToString());
                      }
                      if (GlobalSearchEngine.IsCHMAndPDFSearchCompleted)
                      {

                        // The documentation label is removed only after the CHM/PDF search and,
                        // when SDL search is enabled, the SDL search have both completed.
                        if (CASessionInformation.IsEnabledSDLSearch ? GlobalSearchEngine.IsSDLSearchCompleted : true)
                        {
                          listOfTask.Remove(Bentley.Connect.SmartAdvisor.UI.Properties.Resources.TextProductDocumentation);
                        }
                      }
                      if (GlobalSearchEngine.IsProjectSearchCompleted)
                      {
                        listOfTask.Remove(Bentley.Connect.SmartAdvisor.UI.Properties.Resources.TextConnectedProject);
                      }
                      if (GlobalSearchEngine.IsAssetSearchCompleted)
                      {
                        listOfTask.Remove(Bentley.Connect.SmartAdvisor.UI.Properties.Resources.TextConnectedAsset);
                      }

                      // Rebuilt on every pass, so the status text lists fewer channels as each one
                      // finishes.
                      var search = Bentley.Connect.SmartAdvisor.UI.Properties.Resources.Search_StatusBar_Text + " \"" + criteria + "\"";
                      var channellist = string.Join(", ", listOfTask.ToList());
                      if (listOfTask != null)
                      {
                        search = search + " " + Bentley.Connect.SmartAdvisor.UI.Properties.Resources.Search_In_Text + channellist;
                      }
                      SearchingTextBlock = search;
                      if (updateUI)
                      {
                        LearnPersonalTextToRender = string.Empty;
                        SpinnerText = GlobalSearchSpinner.GetSpinnerDocument();
                        LoadingBarVisibility = System.Windows.Visibility.Visible;
                        TextBlockVisiblity = System.Windows.Visibility.Visible;
                      }
                    }

                    // The loop exits only when the list is empty, so this branch always runs. The
                    // spinner stays visible until the dispatcher call after the finally block
                    // hides it.
                    if (listOfTask.Count == 0)
                    {
                        SearchingTextBlock = Bentley.Connect.SmartAdvisor.UI.Properties.Resources.Search_Finished_Text;
                        if (updateUI)
                        {
                            LearnPersonalTextToRender = string.Empty;
                            SpinnerText = GlobalSearchSpinner.GetSpinnerDocument();
                            LoadingBarVisibility = System.Windows.Visibility.Visible;
                            TextBlockVisiblity = System.Windows.Visibility.Visible;
                        }
                    }
                    // The flags are static and shared across searches, so they are reset here for
                    // the next run. This happens once polling ends, possibly before every merge
                    // continuation has executed.
                    GlobalSearchEngine.IsCommunitySearchCompleted = false;
                    GlobalSearchEngine.IsLearnSearchCompleted = false;
                    GlobalSearchEngine.IsEventsSearchCompleted = false;
                    GlobalSearchEngine.IsNewsSearchCompleted = false;
                    GlobalSearchEngine.IsSharepointSearchCompleted = false;
                    GlobalSearchEngine.IsYammerSearchCompleted = false;
                    GlobalSearchEngine.IsYouTubeSearchCompleted = false;
                    GlobalSearchEngine.IsCHMAndPDFSearchCompleted = false;
                    GlobalSearchEngine.IsSDLSearchCompleted = false;
                    GlobalSearchEngine.IsProjectSearchCompleted = false;
                    GlobalSearchEngine.IsAssetSearchCompleted = false;

                    // ContinueWhenAll fires once every task has ended, faulted ones included. The
                    // dispatcher call inside it is not awaited, so the method can move on before
                    // the final redraw runs.
                    await Task.Factory.ContinueWhenAll(
                        searchTasks.ToArray(),
                        (allTasks) =>
                        {

                            Logger.Debug("ProcessGlobalSearch Finished");
                            // Reports the elapsed time of the shared CacheProvider timer, which is
                            // not started in this method.
                            Logger.Debug("ProcessGlobalSearch took" + Math.Round((CacheProvider.timer.Elapsed).TotalSeconds, 5).ToString() + " sec");
                            Application.Current.Dispatcher.BeginInvoke(
                              new Action(
                                  () =>
                                      {
                                        if (updateUI)
                                        {
                                          try
                                          {
                                            CASessionInformation.SearchKeyword = criteria;

                                            // On the General tab the search box text is
                                            // synchronised with the criteria that was searched.
                                            string tabname = m_selectedTabItem.Name;
                                            if (tabname.Equals(Constants.General))
                                            {
                                              SearchText = criteria;
                                            }
                                            m_sortByType = SortType.Date;
                                            if (GetSelectedFeature.Equals(Constants.Feature_SearchResults))
                                            {
                                              // Find yields null when no session entry matches the
                                              // selected feature. The next line then throws, and
                                              // the exception is caught and logged below.
                                              var obj = sdcobj.SessionDataList.Find(x => x.SmartTab.Equals(GetSelectedFeature));
                                              obj.Sort = m_sortByType;
                                              // Forces every per-content sort value to Date,
                                              // matching the overall sort just set. Each ElementAt
                                              // call enumerates the keys again.
                                              for (int i = 0; i < obj.SortValue.Keys.Count; i++)
                                              {
                                                obj.SortValue[obj.SortValue.Keys.ElementAt(i)] = SortType.Date;
                                              }
                                            }
                                            // Redraws the selected feature from the freshly merged
                                            // and re-sorted results.
                                            ProcessCurrentUI(GetSelectedFeature, null);                    
                                          }
                                          catch (Exception exc)
                                          {
                                            Logger.Error("ConnectAdvisorViewModel ProcessGlobalSearch", exc);
                                          }
                                        }
                                      }));
                        });
                }
                else
                {
                    // With no tasks, the empty reader registered above is drawn so that old
                    // results do not remain on screen.
                    await Application.Current.Dispatcher.BeginInvoke(
                        new Action(
                            () =>
                            {
                                if (updateUI && GetSelectedFeature.Equals(Constants.Feature_SearchResults))
                                {
                                    UpdateCurrentUI(searchFeature);
                                }
                            }));
                }
            }
            catch (Exception exc)
            {
                Logger.Error("ConnectAdvisorViewModel ProcessGlobalSearch", exc);
            }
            finally
            {
                // Runs on every path, including the early returns, so waiters on the event are
                // always released and the completion flag is always restored.
                m_isSearchCompleted = true;
                m_GlobalSearchLaunchedEvent.Set();
                // Do the feature tracking for global search
                var keyValues = new List<KeyValuePair<string, string>>();
                try
                {
                    if (doFT)
                    {
                        // Counts come from the search-results reader. If no reader has been
                        // registered under that key yet, the indexer throws and the catch logs it.
                        // On an early return, any counts come from the previous search's reader.
                        keyValues.Add(new KeyValuePair<string, string>(Constants.CommunitiesSearchCount,
                                CAFeedReaderInstances.Instances[searchFeature].CommonItemList.Where(a => a.Type == ContentType.communities).Count().ToString()));
                        keyValues.Add(new KeyValuePair<string, string>(Constants.LearnSeachCount,
                                CAFeedReaderInstances.Instances[searchFeature].CommonItemList.Where(a => a.Type == ContentType.learn).Count().ToString()));
                        keyValues.Add(new KeyValuePair<string, string>(Constants.YoutubeSearchCount,
                                CAFeedReaderInstances.Instances[searchFeature].CommonItemList.Where(a => a.Type == ContentType.youtube).Count().ToString()));
                        keyValues.Add(new KeyValuePair<string, string>(Constants.ProductDocumentationSearchCount,
                        CAFeedReaderInstances.Instances[searchFeature].CommonItemList.Where(a => a.Type == ContentType.productinfo).Count().ToString()));
                        // SharePoint results are counted as ContentType.oribis, and only when that
                        // channel is enabled and shown; Yammer follows the same rule.
                        if (CASessionInformation.IsSharepoint && CASessionInformation.SessionComData.ShowSharepointChannel)
                        {
                            keyValues.Add(new KeyValuePair<string, string>(Constants.SharePointSearchCount,
                                    CAFeedReaderInstances.Instances[searchFeature].CommonItemList.Where(a => a.Type == ContentType.oribis).Count().ToString()));
                        }
                        if (CASessionInformation.IsYammer && CASessionInformation.SessionComData.ShowYammerChannel)
                        {
                            keyValues.Add(new KeyValuePair<string, string>(Constants.YammerSearchCount,
                                    CAFeedReaderInstances.Instances[searchFeature].CommonItemList.Where(a => a.Type == ContentType.yammer).Count().ToString()));
                        }
                    }
                }
                catch (Exception exc)
                {
                    Logger.Error("Error while recording FT for ProcessGlobalSearch", exc);
                }
                finally
                {
                    // The flag chooses between the enter-key and search-icon tracking events. It
                    // is cleared only in the enter branch, so the next search defaults to the icon
                    // event unless the flag is set again. The trimmed criteria is recorded, or
                    // "NULL" when it is empty.
                    if (isSearchEnterPresssed)
                    {
                        keyValues.Add(new KeyValuePair<string, string>(Constants.Search_enter_pressed, string.IsNullOrEmpty(criteria) ? "NULL" : criteria));
                        FeatureTrackingAPIWrapper.MarkFeature(keyValues, FeatureTrackingAPIWrapper.SearchEnterPressed);
                        isSearchEnterPresssed = false;
                    }
                    else
                    {
                        keyValues.Add(new KeyValuePair<string, string>(Constants.Search_Icon_Pressed, string.IsNullOrEmpty(criteria) ? "NULL" : criteria));
                        FeatureTrackingAPIWrapper.MarkFeature(keyValues, FeatureTrackingAPIWrapper.SearchIconClicked);
                    }
                }
            }

            // Reached only when the try block completes without returning. The early returns leave
            // the spinner as it was and post no search history.
            await Application.Current.Dispatcher.BeginInvoke(
                    new Action(
                        () =>
                        {
                            LoadingBarVisibility = System.Windows.Visibility.Hidden;
                            TextBlockVisiblity = System.Windows.Visibility.Collapsed;
                            SpinnerText = string.Empty;
                        }));

            // The criteria is mapped into the form used for the search-history database before
            // being posted.
            var searchProvider = new BooleanSearchProvider(criteria);
            await Utilities.PostSearchString(searchProvider.GetDatabaseSearchHistoryMappedCriteria());

        }

        /// <summary>
        /// Highlight found in search
        /// </summary>
        /// <param name="criteria">Search word</param>
        /// <param name="commonItems">search result</param>
        /// <returns>Return the list of search items</returns>
        private List<CommonItem> HighlightSearch(string criteria, List<CommonItem> commonItems)
        {
            // Returns an empty list rather than null, so callers can enumerate the result without
            // a check.
            if (commonItems == null || commonItems.Count == 0)
            {
                return new List<CommonItem>();
            }

            var itemsToShow = new List<CommonItem>();

            foreach (var item in commonItems)
            {
                // Highlighting is applied to a deep clone, so the items held by the feed reader
                // keep their plain text.
                var itemToShow = item.DeepClone();
                // Both branches truncate the title to RestrictedTitleLength and then highlight the
                // criteria in it. A null truncation result leaves RestrictedTitle null.
                if (itemToShow.Type == ContentType.learn || itemToShow.Type == ContentType.youtube)
                {
                    itemToShow.RestrictedTitle = (StringHelper.GetRestrictedString(item.Title, CASessionInformation.RestrictedTitleLength) == null) ? null : SetHighlightFoundText(criteria, StringHelper.GetRestrictedString(item.Title, CASessionInformation.RestrictedTitleLength));
                }
                else
                {
                    itemToShow.RestrictedTitle = (StringHelper.GetRestrictedString(item.Title, CASessionInformation.RestrictedTitleLength) == null) ? null : SetHighlightFoundText(criteria, StringHelper.GetRestrictedString(item.Title, CASessionInformation.RestrictedTitleLength));
                }
                itemToShow.Author = (item.Author == null) ? null : SetHighlightFoundText(criteria, item.Author);
                // In display-entire mode the full description is highlighted; otherwise only the
                // description truncated to RestrictedDescriptionLength is. The other field keeps
                // its cloned value.
                if (CASessionInformation.IsDisplayEntire)
                {
                    itemToShow.Description = (item.Description == null) ? null : SetHighlightFoundText(criteria, item.Description);
                }
                else
                {
                    itemToShow.RestrictedDescription = (StringHelper.GetRestrictedString(item.Description, CASessionInformation.RestrictedDescriptionLength) == null) ? null : SetHighlightFoundText(criteria, StringHelper.GetRestrictedString(item.Description, CASessionInformation.RestrictedDescriptionLength));
                }
                itemsToShow.Add(itemToShow);
            }

            return itemsToShow;
        }
        #endregion
    }
}
