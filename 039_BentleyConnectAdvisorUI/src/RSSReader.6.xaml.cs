/*
 * Lets the RssReader control serve requests from its embedded web pages and react to tab switches.
 * The nested COM-visible ScriptingHelper works through the shared UIController.RSSReaderUI
 * instance. GetVideo opens a single video window and loads the clicked item from the selected
 * feature's feed reader. RemoveFavorite deletes an item from the cached favorites list, rebuilds
 * the favorites feed reader, queues a UI refresh and then removes the item from the favorite
 * database. The tab handler picks which feature to show, sets up the search and refresh controls,
 * shows a spinner while caches are still building, and finally redraws the feature's content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Bentley.Connect.Advisor.UI.Controls;
using Bentley.Connect.Advisor.UI.Enums;
using Bentley.Connect.Advisor.UI.HtmlProviders;
using Bentley.Connect.Advisor.UI.Model;
using Bentley.Connect.Advisor.UI.Model.LearnModel;
using Bentley.Connect.Client.API;

namespace Bentley.Connect.Advisor.UI
{
    /// <summary>
    /// Interaction logic for RssReader.xaml
    /// </summary>
    public partial class RssReader : UserControl
    {
        #region Scripting Implementation

        [System.Runtime.InteropServices.ComVisible(true)]
        public partial class ScriptingHelper
        {
            /// <summary>
            /// Holds the last window opened by GetVideo, so the next request can close it and at
            /// most one video window from this helper stays open.
            /// </summary>
            private VideoWindow videoWindow;

            public void GetVideo(String videoUrlOrId, String type)
            {
                try
                {
                    // When offline, only a stop message box appears and no window is created.
                    if (!Utilities.IsNetworkAvailable(false))
                    {
                        System.Windows.MessageBox.Show(Bentley.Connect.Advisor.UI.Properties.Resources.NoConnectInfoMessage, Bentley.Connect.Advisor.UI.Properties.Resources.BentleySmartAdvisorWindowTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Stop);
                        return;
                    }

                    // Closing the previous window first keeps a second video from playing
                    // alongside the first.
                    if (videoWindow != null)
                    {
                        videoWindow.Close();
                        videoWindow = null;
                    }

                    // The window is owned by the reader window and kept off the taskbar. Its
                    // height is 60% of the work area and its width is 1.3 times that height; for a
                    // 1000-pixel work area that gives 600 by 780.
                    videoWindow = new VideoWindow();

                    Utilities.InteropKeyboardFix(videoWindow);
                    videoWindow.ShowInTaskbar = false;
                    videoWindow.Owner = UIController.RSSReaderUI;
                    videoWindow.Height = System.Windows.SystemParameters.WorkArea.Height * 0.6;
                    videoWindow.Width = videoWindow.Height * 1.3;

                    videoWindow.Show();
                    Utilities.StartFeature(string.Empty, string.Empty, FeatureTracking.ShowDialog);
                    var rssReader = UIController.RSSReaderUI.rssReader;
                    // With no selected feature the empty window stays open and no video is loaded
                    // into it.
                    if (!string.IsNullOrEmpty(rssReader.GetSelectedFeature))
                    {
                        // type is compared with the enum names as strings, so the page must pass
                        // "LEARN" or "YouTube" exactly as those enum names print.
                        if (type == ContentType.LEARN.ToString())
                        {
                            Utilities.MarkFeature(Properties.Constants.LearnItem, videoUrlOrId, FeatureTracking.LearnItemClicked);
                            // The Type comparison runs before the cast, so every item whose
                            // CourseID is read is a learn item. If nothing matches, FirstOrDefault
                            // yields null and that null is what gets passed on.
                            var learnItem = rssReader.FeedReaderInstances[rssReader.GetSelectedFeature].CommonItemList.Where(item => item.Type.ToString().Equals(type) && !String.IsNullOrEmpty((item as LearnItem).CourseID) && (item as LearnItem).CourseID.Equals(videoUrlOrId)).FirstOrDefault();
                            videoWindow.LoadLearnVideo(learnItem as LearnItem);
                        }
                        else if (type == ContentType.YouTube.ToString())
                        {
                            // The id is appended to a fixed YouTube path only so the full URL can
                            // be recorded with the click; the video is looked up by id, not by
                            // this URL.
                            var videoUrl = "https://www.youtube.com/v/" + videoUrlOrId;
                            Utilities.MarkFeature(new List<KeyValuePair<String, String>>()
                            {
                                new KeyValuePair<String, string>(Properties.Constants.YoutubeItem_VideoId, videoUrlOrId),
                                new KeyValuePair<String, String>(Properties.Constants.YoutubeItem_VideoUrl, videoUrl)
                            }, FeatureTracking.YoutubeItemClicked);
                            // As in the learn branch, the Type check guards the cast to
                            // YouTubeItem.
                            var youTubeItem = rssReader.FeedReaderInstances[rssReader.GetSelectedFeature].CommonItemList.Where(item => item.Type.ToString().Equals(type) && !String.IsNullOrEmpty((item as YouTubeItem).VideoId) && (item as YouTubeItem).VideoId.Equals(videoUrlOrId)).FirstOrDefault();
                            videoWindow.LoadYouTubeVideo(youTubeItem as YouTubeItem);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Every failure, including a missing feature key in FeedReaderInstances, is
                    // logged here and not passed back to the page.
                    Logging.CALogger.Instance.Error("rssReader ScriptingHelper GetVideo", ex);
                }
            }

            public void RemoveFavorite(String itemType, String itemID)
            {
                try
                {
                    Logging.CALogger.Instance.Info("In RemoveFavorite");
                    Logging.CALogger.Instance.Info("Item Type: " + itemType);
                    Logging.CALogger.Instance.Info("Item ID: " + itemID);
                    // The click is recorded only when a type is given; the removal below runs
                    // either way.
                    if (!string.IsNullOrEmpty(itemType))
                    {
                        Utilities.MarkFeature(new List<KeyValuePair<string, string>>()
                        {
                            new KeyValuePair<string, string>("ItemType", itemType),
                            new KeyValuePair<string, string>("ItemId", itemID)
                        }, FeatureTracking.RemovedFromFavoritesClicked);
                    }
                    var rssReader = UIController.RSSReaderUI.rssReader;
                    var favoriteFeature = Properties.Resources.Feature_Favorite;
                    bool removed = false;
                    // ToList makes a working copy, so items are removed from the copy and from the
                    // cached favorites list, not from the current reader's own list.
                    List<CommonItem> commons = rssReader.FeedReaderInstances[favoriteFeature].CommonItemList.ToList();

                    if (itemType == ContentType.LEARN.ToString())
                    {
                        // Each branch matches on a different identifying field: course id, link,
                        // video id, event link or documentation URL.
                        var favoriteItem = commons.Where(item => item.Type.ToString().Equals(itemType) && !String.IsNullOrEmpty((item as Model.LearnModel.LearnItem).CourseID) && (item as Model.LearnModel.LearnItem).CourseID.Equals(itemID)).FirstOrDefault();
                        // When no item matches, favoriteItem is null, Remove returns false, and
                        // neither the cache nor the removed flag changes.
                        if (commons.Remove(favoriteItem))
                        {
                            RssItemListManager.GetCommonItemsLists(RssItemListManager.DataSource.CacheOrWeb)[favoriteFeature].Remove(favoriteItem);
                            removed = true;
                        }
                    }
                    else if (itemType == ContentType.Communities.ToString() || itemType == ContentType.RapidFeeds.ToString() || itemType == ContentType.News.ToString())
                    {
                        // Only the part of the link before the first '#' is compared, so a stored
                        // link "page#section" matches the id "page".
                        var favoriteItem = commons.Where(item => item.Type.ToString().Equals(itemType) && !String.IsNullOrEmpty((item as RSSItem).Link) && (item as RSSItem).Link.Split('#').FirstOrDefault().Equals(itemID)).FirstOrDefault();
                        if (commons.Remove(favoriteItem))
                        {
                            RssItemListManager.GetCommonItemsLists(RssItemListManager.DataSource.CacheOrWeb)[favoriteFeature].Remove(favoriteItem);
                            removed = true;
                        }
                    }
                    else if (itemType == ContentType.YouTube.ToString())
                    {
                        var favoriteItem = commons.Where(item => item.Type.ToString().Equals(itemType) && !String.IsNullOrEmpty((item as Model.YouTubeModel.YouTubeItem).VideoId) && (item as Model.YouTubeModel.YouTubeItem).VideoId.Equals(itemID)).FirstOrDefault();
                        if (commons.Remove(favoriteItem))
                        {
                            RssItemListManager.GetCommonItemsLists(RssItemListManager.DataSource.CacheOrWeb)[favoriteFeature].Remove(favoriteItem);
                            removed = true;
                        }
                    }
                    else if (itemType == ContentType.Events.ToString())
                    {
                        var favoriteItem = commons.Where(item => item.Type.ToString().Equals(itemType) && !String.IsNullOrEmpty((item as Model.EventItem).EventLink) && (item as Model.EventItem).EventLink.Equals(itemID)).FirstOrDefault();
                        if (commons.Remove(favoriteItem))
                        {
                            RssItemListManager.GetCommonItemsLists(RssItemListManager.DataSource.CacheOrWeb)[favoriteFeature].Remove(favoriteItem);
                            removed = true;
                        }
                    }

                    else if (itemType == ContentType.ProductDocumentation.ToString())
                    {
                        var favoriteItem = commons.Where(item => item.Type.ToString().Equals(itemType) && !String.IsNullOrEmpty((item as Model.CHMItem).URL) && (item as Model.CHMItem).URL.Equals(itemID)).FirstOrDefault();
                        if (commons.Remove(favoriteItem))
                        {
                            RssItemListManager.GetCommonItemsLists(RssItemListManager.DataSource.CacheOrWeb)[favoriteFeature].Remove(favoriteItem);
                            removed = true;
                        }
                    }
                    else
                    {
                        // An unknown type is only logged; the database removal at the end still
                        // runs with the same type and id.
                        Logging.CALogger.Instance.Error("WriteToFavorite: Unknown Content Type");
                    }

                    if (removed)
                    {
                        // The old favorites reader is dropped and a new one added, so the rebuilt
                        // list replaces the earlier content under the same key.
                        if (rssReader.FeedReaderInstances.ContainsKey(favoriteFeature))
                        {
                            rssReader.FeedReaderInstances.Remove(favoriteFeature);
                        }
                        rssReader.FeedReaderInstances.Add(favoriteFeature, new RssFeedReader());

                        // The new reader receives the trimmed copy together with its own region,
                        // category, language and item collections.
                        rssReader.FeedReaderInstances[favoriteFeature].LoadCommonUrlDirectly(commons,
                            rssReader.FeedReaderInstances[favoriteFeature].RegionCommonItems,
                            rssReader.FeedReaderInstances[favoriteFeature].CategoryCommonItems,
                            rssReader.FeedReaderInstances[favoriteFeature].LanguageCommonItems,
                            rssReader.FeedReaderInstances[favoriteFeature].ItemsCategory,
                            rssReader.FeedReaderInstances[favoriteFeature].CommonItemList);

                        // BeginInvoke queues the refresh on the control's dispatcher, so it runs
                        // after this method has returned and after the database removal below.
                        rssReader.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            // Connectivity is checked again when the refresh runs; offline, the
                            // no-network page replaces the favorites view.
                            if (!Utilities.IsNetworkAvailable(false))
                            {
                                rssReader.webBrowser_Content.NavigateToString(BaseHtmlProvider.GetNoNetworkDocument());
                                hc(Properties.Resources.Internet_Not_Available);
                                return;
                            }

                            rssReader.UpdateCurrentUI(rssReader.FeedReaderInstances[favoriteFeature], favoriteFeature);
                        }));
                    }
                    // Runs whether or not an in-memory item was removed, keyed by the current
                    // user's GUID and the product id.
                    MyFavoriteDatabase.RemoveFavoriteItem(itemType, itemID, ConnectAPI.getUserGuid().ToString(), SmartAdvisorInformation.ProductId.ToString());
                }
                catch (Exception ex)
                {
                    Logging.CALogger.Instance.Error("rssReader ScriptingHelper RemovFavorite", ex);
                }
            }

        }

        #endregion

        #region Event Handling

        void ConnectAdvisorTabControl_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectionChanged also bubbles up from nested selectors such as combo boxes; only
                // changes whose source is a TabControl are handled.
                if (e.Source is TabControl)
                {
                    string tabHeader = ((TabItem)ConnectAdvisorTabControl.SelectedItem).Name;

                    // The selected index is cast to TabName, so tab order must match the enum
                    // order. If no visible session entry matches, smartTab is null and the
                    // exception is caught below.
                    var smartTab = sdcobj.SessionDataList.Find(x => x.ShowSmartTab == true && x.TabName == (TabName)ConnectAdvisorTabControl.SelectedIndex);
                    string currentFeature = smartTab.SmartTab;

                    // Resolves the favorites setting. A stored favorites feature falls back to the
                    // currently selected feature when favorites are off. Any other feature is
                    // replaced by favorites when they are on.
                    if (currentFeature.Equals(Bentley.Connect.Advisor.UI.Properties.Resources.Feature_Favorite))
                    {
                        if (!m_enableFavorite)
                        {
                            currentFeature = GetSelectedFeature;
                        }
                    }
                    else
                    {
                        if (m_enableFavorite)
                        {
                            currentFeature = Bentley.Connect.Advisor.UI.Properties.Resources.ResourceManager.GetString("Feature_Favorite");
                        }
                    }

                    if (tabHeader.Equals(Properties.Constants.LearnPersonal))
                    {
                        // The learn-personal tab shows a spinner while user-dependent caching is
                        // pending online or the cache builder thread is still running. Search and
                        // refresh stay disabled on this tab and the search text is cleared.
                        UpdateLearnPersonalFeaturesComboBox(currentFeature, null, true);
                        if ((m_isOnline && !UserBasedSuggestion.IsCCDependentCacheCreated) || StartupCaching.CacheBuilderThread.IsAlive)
                        {
                            // Queued at application level; the general browser is blanked so only
                            // the learn-personal browser shows the spinner.
                            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                webBrowser_Content.NavigateToString("");
                                LearnPersonalWebBrowserContent.NavigateToString(BaseHtmlProvider.GetSpinnerDocument());
                            }));
                        }

                        textBox_Search.IsEnabled = false;
                        button_Search.IsEnabled = false;
                        button_Refresh.IsEnabled = false;

                        textBox_Search.Text = string.Empty;
                        sdcobj.SelectedTab = TabName.LearnPersonal;
                    }
                    else if (tabHeader.Equals(Properties.Constants.General))
                    {

                        // The general tab waits on the RSS cache build, not the user-dependent
                        // cache, before dropping the spinner.
                        if ((m_isOnline && !RssItemListManager.cacheBuildCompleted) || StartupCaching.CacheBuilderThread.IsAlive)
                        {
                            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                LearnPersonalWebBrowserContent.NavigateToString("");
                                webBrowser_Content.NavigateToString(BaseHtmlProvider.GetSpinnerDocument());

                            }));
                        }

                        textBox_Search.IsEnabled = true;
                        button_Search.IsEnabled = true;
                        // Refresh is only switched on here; if the user-dependent cache is not yet
                        // built, the button keeps whatever state it already had.
                        if (UserBasedSuggestion.IsCCDependentCacheCreated)
                        {
                            button_Refresh.IsEnabled = true;
                        }

                        // Returning to search results restores the last keyword and puts the caret
                        // after its last character.
                        if (currentFeature.Equals(Bentley.Connect.Advisor.UI.Properties.Resources.Feature_SearchResults))
                        {
                            textBox_Search.Text = SmartAdvisorInformation.SearchKeyword;
                            textBox_Search.CaretIndex = SmartAdvisorInformation.SearchKeyword.Length;
                        }
                        else
                        {
                            textBox_Search.Text = string.Empty;
                        }

                        sdcobj.SelectedTab = TabName.General;
                    }

                    // Content is redrawn only when a reader exists for the resolved feature;
                    // otherwise the spinner or earlier content stays.
                    if (FeedReaderInstances.ContainsKey(currentFeature))
                    {
                        UpdateCurrentUI(FeedReaderInstances[currentFeature], currentFeature);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors in this handler are logged and do not undo the control changes made
                // before the failure.
                Logging.CALogger.Instance.Error("ConnectAdvisorTabControl_OnSelectionChanged", ex);
            }
        }

        #endregion
    }
}
