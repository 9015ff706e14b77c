/*
 * Runs two kinds of search for the reader control: learn search and global search. Network work
 * runs on a pool thread, and every change to a control is passed back through the WPF dispatcher.
 * NavigateToLearnGlobalSearch downloads JSON for a help topic and maps each entry to an
 * RssFeedItem of type LEARN. If the list is not empty, it is stored in
 * RssItemListManager.LearnSearch. GlobalSearch works alongside a refresh through two wait handles:
 * it can block on m_RefreshLaunchedEvent, it resets m_GlobalSearchLaunchedEvent on entry and it
 * sets that event again in its finally block. Its source tasks load their results into a new
 * RssFeedReader registered under the search-results feature, and once all tasks end it re-sorts
 * the view, records usage counts and posts the criteria as search history.
 */
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.Advisor.UI.HtmlProviders;
using Bentley.Connect.Advisor.UI.Model;
using Bentley.Connect.Advisor.UI.Properties;
using Bentley.Connect.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.TreeView;
using Telerik.Windows.Data;
using DataTable = System.Data.DataTable;
using System.Web;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using Newtonsoft.Json;
using Bentley.Connect.Advisor.UI;

namespace Bentley.Connect.Advisor.UI
{
    public partial class RssReader : UserControl
    {
        /// <summary>
        /// The work runs inside Task.Run, and each UI step uses the blocking Dispatcher.Invoke, so
        /// every control update finishes before the next background step starts.
        /// </summary>
        public async void NavigateToLearnGlobalSearch(string GUIDS, string HelpTopic)
        {
            await Task.Run(() =>
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    webBrowser_Content.NavigateToString(BaseHtmlProvider.GetSpinnerDocument());
                }));
                // With no network, the no-network page and status message replace the spinner and
                // nothing is fetched.
                if (Utilities.IsNetworkAvailable(false) == false)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        webBrowser_Content.NavigateToString(BaseHtmlProvider.GetNoNetworkDocument());
                        m_msgDisplayText(Properties.Resources.Internet_Not_Available);
                    }));
                }
                else
                {
                    // If either argument is null, the spinner shown above stays and nothing is
                    // loaded.
                    if (GUIDS != null && HelpTopic != null)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            webBrowser_Content.NavigateToString(string.Empty);
                            loadingBar.InitializeLoadingBar();
                            loadingBar.Visibility = Visibility.Visible;
                        }));

                        // HelpTopic is appended as-is to the fixed prefix, so the topic "bridges"
                        // gives prefix + "bridges".
                        string url = BaseHtmlProvider.LearnSearchContentsConnectregion + HelpTopic;
                        string content = "";

                        JsonLearnSearchInfo jsonsearchContents = null;
                        // A download or parse failure is only logged; jsonsearchContents stays
                        // null, so lstItems stays empty.
                        try
                        {
                            content = Utilities.GetStringFromUrl(url);
                            jsonsearchContents = JsonConvert.DeserializeObject<JsonLearnSearchInfo>(content);
                        }
                        catch (Exception ex)
                        {
                            CALogger.Instance.Error("Error while loading learn search contents" + ex);
                        }

                        List<RssFeedItem> lstItems = new List<RssFeedItem>();
                        if (jsonsearchContents != null && jsonsearchContents.contents != null && jsonsearchContents.contents.Count > 0)
                        {
                            foreach (GetMatchingContents item in jsonsearchContents.contents)
                            {
                                // Each matching entry becomes a LEARN feed item with its share URL
                                // as the link and IsFavorite set to false.
                                RssFeedItem feedItem = new RssFeedItem()
                                {
                                    Id = item.content_id,
                                    Title = item.title,
                                    Content = item.short_desc,
                                    PubDate = item.publish_date,
                                    Link = new Uri(item.share_url),
                                    IsFavorite = false,

                                    Type = ContentType.LEARN
                                };
                                lstItems.Add(feedItem);
                            }
                        }

                        // This runs whether or not items were found: the loading bar is hidden and
                        // reset, and the personal browser shows the spinner.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            LearnPersonalWebBrowserContent.NavigateToString(BaseHtmlProvider.GetSpinnerDocument());
                            loadingBar.Visibility = Visibility.Collapsed;
                            loadingBar.InitializeLoadingBarWithBlank();
                        }));

                        // An empty result leaves the previous LearnSearch list in place instead of
                        // clearing it.
                        if (lstItems.Count > 0)
                        {
                            RssItemListManager.LearnSearch = lstItems;
                        }
                    }
                }
            });
        }

        #region Global Search

        /// <summary>
        /// Returns a Task, so a caller can await the whole search, including telemetry and the
        /// history post at the end.
        /// </summary>
        public async Task GlobalSearch(string criteria, bool updateUI, bool waitForRefresh = false)
        {
            await Task.Run(async () =>
            {
                try
                {
                    // When waitForRefresh is true, the pool thread blocks until the refresh event
                    // is signalled.
                    if (waitForRefresh)
                        m_RefreshLaunchedEvent.WaitOne();

                    // The event is reset before any work, so code waiting on it stays blocked
                    // until the finally block sets it.
                    m_GlobalSearchLaunchedEvent.Reset();
                    if (Utilities.IsNetworkAvailable(false) == false)
                    {
                        await Dispatcher.BeginInvoke(new Action(() =>
                            {
                                webBrowser_Content.NavigateToString(BaseHtmlProvider.GetNoNetworkDocument());
                                m_msgDisplayText(Properties.Resources.Internet_Not_Available);
                            }));
                        // This return leaves the lambda: finally still runs, but the loading-bar
                        // reset and the history post after the try block are skipped. An empty
                        // criteria string does the same.
                        return;
                    }

                    if (string.IsNullOrEmpty(criteria))
                        return;

                    // Trimming happens after the empty check, so criteria of only spaces becomes
                    // "" and the search goes on with that.
                    criteria = criteria.Trim();
                    SmartAdvisorInformation.SearchKeyword = criteria;
                    string searchFeature = Properties.Resources.Feature_SearchResults;
                    await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // For criteria bridge, the combo box suffix is " \"bridge\"".
                        UpdateFeaturesComboBox(searchFeature, " \"" + criteria + "\"", updateUI);
                    }));

                    // Each search gets a new reader, which replaces any reader already registered
                    // under the search-results feature key. The replacement is done on the
                    // dispatcher thread.
                    RssFeedReader searchFeedReader = new RssFeedReader();
                    await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Clear the Search Feature if Already Exist.
                        if (FeedReaderInstances.ContainsKey(searchFeature))
                            FeedReaderInstances.Remove(searchFeature);

                        FeedReaderInstances.Add(searchFeature, searchFeedReader);
                    }));
                    GlobalSearchEngine searchEngine = new GlobalSearchEngine();
                    // Each task in the list yields a list of CommonItem for one part of the
                    // search.
                    List<Task<List<CommonItem>>> searchTasks = searchEngine.ProcessGlobalSearch(criteria);

                    #region To load the Task Result in respective thread
                    searchTasks.ForEach(task =>
                    {
                        // Each task gets its own continuation, so results appear as each source
                        // finishes rather than all at once.
                        task.ContinueWith(commonItemsSearcher =>
                        {
                            // Faulted tasks are skipped. A canceled task passes this check, but
                            // reading its Result throws, and the try block below catches and logs
                            // that.
                            if (commonItemsSearcher.IsCompleted && commonItemsSearcher.Status != TaskStatus.Faulted)
                            {
                                if (Application.Current != null)
                                {
                                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        try
                                        {
                                            // Continuations load into the reader created for this
                                            // search, and only while it is still registered under
                                            // the search feature.
                                            if (FeedReaderInstances.ContainsKey(searchFeature) && FeedReaderInstances[searchFeature] == searchFeedReader)
                                            {
                                                RssFeedReader searchReader = searchFeedReader;
                                                searchReader.LoadCommonUrlDirectly(commonItemsSearcher.Result, searchReader.RegionCommonItems, searchReader.CategoryCommonItems, searchReader.LanguageCommonItems, searchReader.ItemsCategory, searchReader.CommonItemList);
                                                // The view is rebuilt after every task only when
                                                // updateUI is true and the search-results feature is
                                                // selected.
                                                if (updateUI)
                                                {
                                                    if (GetSelectedFeature.Equals(Properties.Resources.Feature_SearchResults))
                                                    {
                                                        UpdateCurrentUI(FeedReaderInstances[searchFeature], searchFeature);
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            CALogger.Instance.Error("Error while updating the UI during global search" + ex);
                                        }
                                    }));
                                }
                            }

                        });
                    });
                    #endregion

                    await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // With criteria bridge, the status bar shows the search text followed by
                        // "bridge" in quotes and three dots.
                        m_msgDisplayText(Properties.Resources.Search_StatusBar_Text + " \"" + criteria + "\"...");
                        if (updateUI)
                        {
                            LearnPersonalWebBrowserContent.NavigateToString(string.Empty);
                            loadingBar.InitializeLoadingBar();
                            loadingBar.Visibility = Visibility.Visible;
                        }
                    }));

                    // ContinueWhenAll runs once every task has finished, whether faulted or not.
                    // Awaiting it keeps the finally block from running until then.
                    await Task.Factory.ContinueWhenAll(searchTasks.ToArray(), result =>
                    {
                        CALogger.Instance.Debug("ProcessGlobalSearch Finished");
                        CALogger.Instance.Debug("ProcessGlobalSearch took" + Math.Round(RssItemListManager.timer.Elapsed.TotalSeconds, 5) + " sec");
                        if (Application.Current != null)
                        {
                            System.Windows.Threading.Dispatcher dispatcher = System.Windows.Application.Current.Dispatcher;
                            Action toRun = () =>
                            {
                                if (updateUI)
                                {
                                    SmartAdvisorInformation.SearchKeyword = criteria;
                                    // The selected tab is cast to TabItem. The search box is
                                    // filled only on the General tab, with the caret placed after
                                    // the last character.
                                    string selectedTabHeader = ((TabItem)ConnectAdvisorTabControl.SelectedItem).Name;
                                    if (selectedTabHeader.Equals(Constants.General))
                                    {
                                        textBox_Search.Text = criteria;
                                        textBox_Search.CaretIndex = criteria.Length;
                                    }
                                    m_sortByType = SortType.ByRelevanceAscending;
                                    // Raising Click on the relevance menu item runs its handler as
                                    // if the user had clicked it, right after m_sortByType is set.
                                    menuItem_SortByRelevance.RaiseEvent(new RoutedEventArgs(MenuItem.ClickEvent, textBox_Search));
                                }
                            };
                            dispatcher.BeginInvoke(toRun);
                        }

                        // The flag picks which telemetry event to send. Both events carry the
                        // criteria plus counts of Communities, LEARN and YouTube items in the
                        // reader registered under the search feature.
                        if (isSearchEnterPresssed)
                        {
                            Utilities.MarkFeature(new List<KeyValuePair<string, string>>()
                            {
                                new KeyValuePair<string, string>(Constants.Search_enter_pressed, criteria),
                                new KeyValuePair<string, string>(Constants.CommunitiesSearchCount, FeedReaderInstances[searchFeature].CommonItemList.Where(a=>a.Type ==  ContentType.Communities).Count().ToString()),
                                new KeyValuePair<string, string>(Constants.LearnSeachCount,FeedReaderInstances[searchFeature].CommonItemList.Where(a=>a.Type ==  ContentType.LEARN).Count().ToString()),
                                new KeyValuePair<string, string>(Constants.YoutubeSearchCount,FeedReaderInstances[searchFeature].CommonItemList.Where(a=>a.Type ==  ContentType.YouTube).Count().ToString())
                            }, FeatureTracking.SearchEnterPressed);
                            // Clearing the flag means the next search reports as an icon click
                            // unless the flag is set again.
                            isSearchEnterPresssed = false;
                        }
                        else
                        {
                            Utilities.MarkFeature(new List<KeyValuePair<string, string>>()
                            {
                                new KeyValuePair<string, string>(Constants.Search_Icon_Pressed, criteria),
                                new KeyValuePair<string, string>(Constants.CommunitiesSearchCount, FeedReaderInstances[searchFeature].CommonItemList.Where(a=>a.Type ==  ContentType.Communities).Count().ToString()),
                                new KeyValuePair<string, string>(Constants.LearnSeachCount,FeedReaderInstances[searchFeature].CommonItemList.Where(a=>a.Type ==  ContentType.LEARN).Count().ToString()),
                                new KeyValuePair<string, string>(Constants.YoutubeSearchCount,FeedReaderInstances[searchFeature].CommonItemList.Where(a=>a.Type ==  ContentType.YouTube).Count().ToString())
                            }, FeatureTracking.SearchIconClicked);
                        }
                    });
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("rssReader ProcessGlobalSearch", ex);
                }
                finally
                {
                    // The completion flag and the event are set even when an exception was caught
                    // above.
                    m_isSearchCompleted = true;
                    m_GlobalSearchLaunchedEvent.Set();
                }

                // This runs only after the ContinueWhenAll step has been awaited, so the loading
                // bar is hidden once all sources are done.
                await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    loadingBar.Visibility = Visibility.Hidden;
                    loadingBar.InitializeLoadingBarWithBlank();
                }));

                // The provider maps the trimmed criteria into the form used for search history,
                // and that string is posted.
                BooleanSearchProvider booleanSearchProvider = new BooleanSearchProvider(criteria);
                await Utilities.PostSearchString(booleanSearchProvider.GetDatabaseSearchHistoryMappedCriteria());
            });
        }

        #endregion
    }
}
