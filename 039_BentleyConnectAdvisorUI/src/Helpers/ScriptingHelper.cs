/*
 * Turns clicks in the advisor's HTML view into desktop actions. Most public methods check network
 * availability, record a feature-tracking mark, and then either hand a link to the shell through
 * Process.Start or show content in a VideoWindow owned by the main window. Items are looked up in
 * CAFeedReaderInstances.Instances by the selected feature name, then matched on their Type plus an
 * item-specific identifier. Favorite, recommendation, red-dot and events-date actions are not
 * handled here; they are raised as static events with a null sender so that subscribers do the
 * work. The static videoWindow and recommendToOthers fields are shared by every instance, which
 * lets each new open close the previous window. Every public method except RemoveFavorite and
 * WriteToFavorite catches and logs all exceptions, so those failures never reach the caller.
 */
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.FeatureTracking;
using Bentley.Connect.Advisor.Business.Plugin;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity.LearnModel;
using Bentley.Connect.Advisor.Entity.YouTubeModel;
using Bentley.Connect.Advisor.UI.ConnectAdvisorReader;
using Bentley.Connect.Advisor.UI.EventArguments;
using Bentley.Connect.Advisor.UI.ViewModels;
using Bentley.Connect.Advisor.UI.Views;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Common.Logging;
using PluginContract;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using Constants = Bentley.Connect.SmartAdvisor.UI.Properties.Constants;
using Resources = Bentley.Connect.SmartAdvisor.UI.Properties.Resources;

namespace Bentley.Connect.Advisor.UI.Helpers
{
    /// <summary>
    /// ComVisible(true) exposes the public methods through COM, which is how the page script named
    /// in the doc comments can reach them. That is also why every parameter is a plain string or
    /// int.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public class ScriptingHelper
    {
        #region Private Members

        private static readonly ILog Logger = LogManager.GetLogger(typeof(ScriptingHelper));

        /// <summary>
        /// Static, so any instance can see and close the last VideoWindow. InitializeVideoWindow,
        /// GetYammerData and GetLocalFileContent all replace it. It is null before the first open
        /// and after each close.
        /// </summary>
        public static VideoWindow videoWindow = null;
        /// <summary>
        /// The last dialog opened by WriteToRecommendList. It is closed and cleared before a new
        /// one is created.
        /// </summary>
        public static RecommendToOthers recommendToOthers = null;
        /// <summary>
        /// Per-instance flag that starts false and is set after the first PDF is shown; nothing
        /// resets it. It decides whether ShowPDFFile receives false (first call on this instance)
        /// or true (every later call).
        /// </summary>
        private bool m_PDFOpenedEarlier = false;
        

        #endregion Private Members

        #region Public Event

        /// <summary>
        /// Raised only by EventsDateChanged, carrying the date string from the page unparsed.
        /// </summary>
        public static event EventHandler<string> EventDateChanged;

        /// <summary>
        /// Raised only by RemoveFavorite, with the page's item type and ID.
        /// </summary>
        public static event EventHandler<RemoveFavoriteEventArgs> FavoriteRemoved;

        /// <summary>
        /// Raised only by WriteToFavorite.
        /// </summary>
        public static event EventHandler<AddFavoriteEventArgs> FavoriteAdded;

        /// <summary>
        /// Raised only by RemoveRecommendedItem, whether or not tracking ran.
        /// </summary>
        public static event EventHandler<RemoveFavoriteEventArgs> RecommendRemoved;

        /// <summary>
        /// Raised by UpdateItemForRecommend only when the selected feature is neither Recent nor
        /// SearchResults and the subtype is guided.
        /// </summary>
        public static event EventHandler<RemoveFavoriteEventArgs> RecommendUpdate;

        /// <summary>
        /// Raised by DecrementOrDisableRedDot with an empty EventArgs, except while Recent or
        /// SearchResults is selected.
        /// </summary>
        public static event EventHandler<EventArgs> DecrementOrDisableRedDotForRecommendation;

        /// <summary>
        /// Raised by UpdateItemForRecommend when Recent or SearchResults is selected.
        /// RemoveFavoriteEventArgs is reused here only to carry the item type and ID.
        /// </summary>
        public static event EventHandler<RemoveFavoriteEventArgs> UpdateSharepointCourseStatus;
        #endregion Public Event

        #region Private Methods

        /// <summary>
        /// Replaces any open video window with a fresh one and returns its view model, or null if
        /// the DataContext is not a VideoWindowViewModel. The window is already visible when the
        /// caller receives the model, so content is loaded into a shown window.
        /// </summary>
        private VideoWindowViewModel InitializeVideoWindow()
        {
            // Close the window tracked by the static field first and drop the reference before any
            // new window is built.
            if (videoWindow != null)
            {
                videoWindow.Close();
                videoWindow = null;
            }

            // Iterate through all windows and close the VideoWindow if it is open
            foreach (Window window in Application.Current.Windows)
            {
                // The loop also closes video windows the field does not track, identified by Tag.
                // Windows with a null Tag are skipped, and the match is an exact, case-sensitive
                // comparison of Tag.ToString().
                if (window != null && window.Tag != null)
                {
                    if (window.Tag.ToString().Equals("ConnectAdvisor-VideoWindow"))
                    {
                        window.Close();
                    }
                }
            }

            //Mark feature for Video Playback
            Client.Framework.Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Video_DialogOpen);
            // Marked before construction, so the open is counted even if building the window then
            // fails.
            videoWindow = new VideoWindow();
            Utilities.InteropKeyboardFix(videoWindow);
            videoWindow.ShowInTaskbar = true;
            // Owned by the main window, which is why GetYammerData and GetLocalFileContent can
            // find these windows through its OwnedWindows.
            videoWindow.Owner = UIController.ConnectAdvisorMainWindow;
            // Height is 70% of the work area and width is 1.3 times that height. For example, a
            // 1000-pixel-high work area gives 700 × 910.
            videoWindow.Height = System.Windows.SystemParameters.WorkArea.Height * 0.7;
            videoWindow.Width = videoWindow.Height * 1.3;
            // The DataContext is read before Show. With `as`, a DataContext of another type yields
            // null instead of throwing here.
            VideoWindowViewModel viewModel = videoWindow.DataContext as VideoWindowViewModel;
            videoWindow.Show();

            return viewModel;
        }

        private static bool IsWebLink(string link)
        {
            Uri uri;
            return !string.IsNullOrEmpty(link)
                && Uri.TryCreate(link, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Opens a learn video, a YouTube video or a SharepointItem chosen by the page. The item is
        /// found in the selected feature's CommonItemList by comparing type with a ContentType
        /// member name and the ID field with videoUrlOrId. itemSubType is passed but not read.
        /// </summary>
        public void GetVideo(string videoUrlOrId, string type, string itemSubType, string selectedFeature, string selectedTab,
            string filetype  = "")
        {
            try
            {
                // Offline: an error box is shown and the method returns before any window is
                // opened or any tracking is recorded.
                if (!Utilities.IsNetworkAvailable(true))
                {
                    MessageBox.Show(Resources.NoConnectInfoMessage, Resources.BentleyConnectAdvisorWindowTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                VideoWindowViewModel viewModel = null;

                // The comparison with "url" is exact and case-sensitive. Only that value skips the
                // video window, because such content is expected to go to the shell instead.
                if (filetype != "url") // for HTML content
                {
                    viewModel = InitializeVideoWindow();
                }

                string featureName = selectedFeature;               
                
                // Started before the feature check, so it is recorded even when selectedFeature is
                // empty.
                FeatureTrackingAPIWrapper.StartFeature(string.Empty, string.Empty, FeatureTrackingAPIWrapper.ShowVideoDialog);

                // With an empty feature name nothing is loaded, and any window opened above is
                // left without content.
                if (!String.IsNullOrEmpty(featureName))
                {
                    // type must be exactly the enum member's name, since it is compared with
                    // ToString() of the ContentType value.
                    if (type == (ContentType.BentleyLearnVideo).ToString())
                    {
                        // Tracking source is feature, underscore, then tab. For example, feature
                        // "Recent" with an empty tab gives "Recent_NoTab".
                        string featureNameForTracking = selectedFeature + "_" + (!String.IsNullOrEmpty(selectedTab) ? selectedTab : "NoTab");

                        var trackingEntries = new List<KeyValuePair<string, string>>();
                        trackingEntries.Add(new KeyValuePair<string, string>(Constants.LearnItem, videoUrlOrId));
                        trackingEntries.Add(new KeyValuePair<string, string>(Constants.LearnItem_source, featureNameForTracking));
                        FeatureTrackingAPIWrapper.MarkFeature(trackingEntries, FeatureTrackingAPIWrapper.LearnItemClicked);

                        // && short-circuits, so the cast to LearnItem runs only on items whose
                        // Type already matches. FirstOrDefault yields null when no CourseID equals
                        // the ID, and that null is passed on to LoadLearnVideo.
                        var learnItem = CAFeedReaderInstances.Instances[featureName].CommonItemList.Where(
                            item => item.Type.ToString().Equals(type) &&
                            !string.IsNullOrEmpty(((LearnItem)item).CourseID) && ((LearnItem)item).CourseID.Equals(videoUrlOrId)).FirstOrDefault();
                        viewModel.LoadLearnVideo((LearnItem)learnItem);
                    }
                    else if (type == (ContentType.YouTubeVideo).ToString())
                    {
                        // This URL is built only for the tracking entry; playback uses the
                        // looked-up item.
                        string urlForRecommend = "https://www.youtube.com/v/" + videoUrlOrId;

                        var trackingEntries = new List<KeyValuePair<string, string>>();
                        trackingEntries.Add(new KeyValuePair<string, string>(Constants.YoutubeItem_VideoId, videoUrlOrId));
                        trackingEntries.Add(new KeyValuePair<string, string>(Constants.YoutubeItem_VideoUrl, urlForRecommend));
                        FeatureTrackingAPIWrapper.MarkFeature(trackingEntries, FeatureTrackingAPIWrapper.YoutubeItemClicked);

                        // The same pattern as the learn branch, matched on VideoId instead of
                        // CourseID.
                        var youTubeItem = CAFeedReaderInstances.Instances[featureName].CommonItemList.Where(
                            item => item.Type.ToString().Equals(type) &&
                            !string.IsNullOrEmpty(((YouTubeItem)item).VideoId) && ((YouTubeItem)item).VideoId.Equals(videoUrlOrId)).FirstOrDefault();
                        viewModel.LoadYouTubeVideo((YouTubeItem)youTubeItem);
                    }
                    else if (type == (ContentType.SharepointFile).ToString())
                    {
                        // Uses the single key/value overload of MarkFeature rather than a list of
                        // entries.
                        FeatureTrackingAPIWrapper.MarkFeature(Constants.SharePointItem, videoUrlOrId, FeatureTrackingAPIWrapper.SharePointItemClicked);
                        var sharepointItem = CAFeedReaderInstances.Instances[featureName].CommonItemList.Where(
                            item => item.Type.ToString().Equals(type) &&
                            !string.IsNullOrEmpty(((SharepointItem)item).UniqueId) && ((SharepointItem)item).UniqueId.Equals(videoUrlOrId)).FirstOrDefault();
                        // FileType is null-checked and lower-cased, so "URL" and "Url" both take
                        // the shell path, while any other file type goes to the viewer.
                        if (sharepointItem != null && ((SharepointItem)sharepointItem).FileType != null && ((SharepointItem)sharepointItem).FileType.ToLower().Equals("url"))
                        {
                            // This mark goes through the client framework manager, separately from
                            // FeatureTrackingAPIWrapper.
                            Manager.GetManager().MarkFeature(ClientFeatureTracking.ID_Account_ContentLinkClick);
                            // Only absolute http or https links reach Process.Start. Anything else
                            // is logged at debug level and dropped without telling the user.
                            if (!IsWebLink(((SharepointItem)sharepointItem).Link))
                            {
                                Logger.Debug("Incorrect url: " + ((SharepointItem)sharepointItem).Link);
                                return;
                            }
                            Logger.Info("[CA-PC]: Starting Internet explorer for link from main window: "+((SharepointItem)sharepointItem).Link);
                            // Process.Start with a bare URL lets the shell pick the handler for
                            // the link.
                            Process.Start(((SharepointItem)sharepointItem).Link);
                            Logger.Info("[CA-PC]: Started Internet explorer from main window");
                        }
                        else
                        {
                            viewModel.LoadSharePointVideo((SharepointItem)sharepointItem);
                        }
                        
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and not rethrown, so the calling script sees a normal
                // return.
                Logger.Error("rssReader ScriptingHelper GetVideo", e);
            }
        }

        /// <summary>
        /// Reads the selected feature from the main window's view model and raises the red-dot
        /// event for every feature except Recent and SearchResults. A wrong DataContext type or a
        /// null feature name throws inside the try and is only logged.
        /// </summary>
        public void DecrementOrDisableRedDot()
        {
            try
            {
                string selectedFeature = ((ConnectAdvisorViewModel)UIController.ConnectAdvisorMainWindow.connectAdvisor.DataContext).GetSelectedFeature;

                if (selectedFeature.Equals(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_Recent) || selectedFeature.Equals(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_SearchResults))
                {
                    return;
                }

                EventArgs eventArgs = new EventArgs();
                // The null check skips raising when nothing has subscribed.
                if (null != DecrementOrDisableRedDotForRecommendation)
                {
                    DecrementOrDisableRedDotForRecommendation(null, eventArgs);
                }
            }
            catch (Exception e)
            {
                Logger.Error("Failed in DisableRedDot", e);
            }
        }
        /// <summary>
        /// Routes a recommendation update by context. With Recent or SearchResults selected it
        /// always raises UpdateSharepointCourseStatus and returns. Otherwise it raises
        /// RecommendUpdate only for the guided subtype; other subtypes do nothing. GetYammerData,
        /// GetLiveContent, OpenProjectUrl and OpenAssetUrl also call it, and because it catches its
        /// own errors, their work continues if it fails.
        /// </summary>
        public void UpdateItemForRecommend(string itemID, string itemType, string itemSubType)
        {
            try
            {
                string selectedFeature = ((ConnectAdvisorViewModel)UIController.ConnectAdvisorMainWindow.connectAdvisor.DataContext).GetSelectedFeature;

                if (selectedFeature.Equals(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_Recent) || selectedFeature.Equals(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_SearchResults))
                {
                    var eventArguments = new RemoveFavoriteEventArgs
                    {
                        ItemType = itemType,
                        ItemID = itemID
                    };
                    if (null != UpdateSharepointCourseStatus)
                    {
                        UpdateSharepointCourseStatus(null, eventArguments);
                    }
                    return;
                }

                // Both sides are lower-cased, so "Guided" or "GUIDED" match. A null itemSubType
                // throws here and is logged.
                if (itemSubType.ToLower().Equals((ContentSubType.guided).ToString().ToLower()))
                {
                    var eventArguments = new RemoveFavoriteEventArgs
                    {
                        ItemType = itemType,
                        ItemID = itemID
                    };
                    if (null != RecommendUpdate)
                    {
                        RecommendUpdate(null, eventArguments);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error("Failed in UpdateItemForRecommend", e);
            }
        }

        /// <summary>
        /// Has no try/catch, unlike most methods here, so an exception from a FavoriteRemoved
        /// handler reaches the caller.
        /// </summary>
        public void RemoveFavorite(string itemType, string itemID)
        {
            var eventArguments = new RemoveFavoriteEventArgs
            {
                ItemType = itemType,
                ItemID = itemID
            };
            if (null != FavoriteRemoved)
            {
                FavoriteRemoved(null, eventArguments);
            }
        }

        /// <summary>
        /// Raises FavoriteAdded with the given type and ID. Like RemoveFavorite, it lets handler
        /// exceptions propagate.
        /// </summary>
        public void WriteToFavorite(string itemType, string itemID)
        {
            var eventArguments = new AddFavoriteEventArgs
            {
                ItemID = itemID,
                ItemType = itemType
            };
            if (null != FavoriteAdded)
            {
                FavoriteAdded(null, eventArguments);
            }
        }

        /// <summary>
        ///  This function is called from Html (when javascript function is called from index.html).
        /// This functions handles the recommend to others
        /// </summary>
        /// <param name="itemType">item type</param>
        /// <param name="itemID">item id</param>
        public void WriteToRecommendList(string itemType, string itemID)
        {
            try
            {
                Logger.Info("In WriteToRecommendList of ScriptingHelper");
                Logger.Info("Item Type: " + itemType);
                Logger.Info("Item ID: " + itemID);

                // Close any dialog left from an earlier call before opening a new one.
                if (recommendToOthers != null)
                {
                    recommendToOthers.Close();
                    recommendToOthers = null;
                }

                // Tracking the Recommend to Others button clicked event
                if (!string.IsNullOrEmpty(itemType))
                {
                    // Literal keys "ItemType" and "ItemId" are used here rather than Constants
                    // entries. Tracking is skipped when itemType is empty, but the dialog still
                    // opens.
                    var featureEntries = new List<KeyValuePair<string, string>>();
                    featureEntries.Add(new KeyValuePair<string, string>("ItemType", itemType));
                    featureEntries.Add(new KeyValuePair<string, string>("ItemId", itemID));
                    FeatureTrackingAPIWrapper.MarkFeature(featureEntries, FeatureTrackingAPIWrapper.RecommendToOthersClicked);
                }

                // Update the static fields used in Recommend to others dialog
                RecommendToOthersViewModel.ItemType = itemType;
                RecommendToOthersViewModel.ItemID = itemID;

                // ShowDialog is modal, so this method returns only after the user closes the
                // dialog.
                recommendToOthers = new RecommendToOthers();
                recommendToOthers.ShowInTaskbar = true;
                recommendToOthers.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                recommendToOthers.Owner = UIController.ConnectAdvisorMainWindow;
                recommendToOthers.ShowDialog();
            }
            catch (Exception e)
            {
                Logger.Error("Failed in WriteToRecommendList of ScriptingHelper.cs", e);
            }
        }

        /// <summary>
        /// Removed Recommended Items for You list by Ignore button
        /// This function is called from Html (when javascript function is called from index.html)
        /// </summary>
        /// <param name="itemType">item type</param>
        /// <param name="itemID">item id</param>
        public void RemoveRecommendedItem(string itemType, string itemID)
        {
            try
            {
                Logger.Info("In RemoveRecommendedItem of ScriptingHelper");
                Logger.Info("Item Type: " + itemType);
                Logger.Info("Item ID: " + itemID);

                // Tracking the Remove Recommended For You Item by Ignore button event
                if (!string.IsNullOrEmpty(itemType))
                {
                    var featureEntries = new List<KeyValuePair<string, string>>();
                    featureEntries.Add(new KeyValuePair<string, string>("ItemType", itemType));
                    featureEntries.Add(new KeyValuePair<string, string>("ItemId", itemID));
                    // Tracking depends on a non-empty itemType, but RecommendRemoved below is
                    // raised regardless.
                    FeatureTrackingAPIWrapper.MarkFeature(featureEntries, FeatureTrackingAPIWrapper.RemoveRecommendedItemClicked);
                }

                var eventArguments = new RemoveFavoriteEventArgs
                {
                    ItemType = itemType,
                    ItemID = itemID
                };
                if (null != RecommendRemoved)
                {
                    RecommendRemoved(null, eventArguments);
                }
            }
            catch (Exception e)
            {
                Logger.Error("Failed in RemoveRecommendedItem of ScriptingHelper.cs", e);
            }
        }

        /// <summary>
        /// Opens a feed item's link in the shell. Validation runs before the network check, so a
        /// malformed URL is dropped silently without an offline message. guid is used only for
        /// tracking.
        /// </summary>
        public void GetRSSFeed(string url, string guid, string itemID, string type, string itemSubType)
        {
            try
            {
                if (!Validations.ValidateUrl(url))
                {
                    Logger.Debug("Incorrect url: " + url);
                    return;
                }

                if (!Utilities.IsNetworkAvailable(true))
                {
                    MessageBox.Show(Resources.NoConnectInfoMessage, Resources.BentleyConnectAdvisorWindowTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // Tracking the RSS item click event
                if (Regex.IsMatch(url, @"//communities.vendor.example/"))
                {
                    FeatureTrackingAPIWrapper.MarkFeature(Constants.RSSItem, guid, FeatureTrackingAPIWrapper.RSSListItemClicked);
                }
                else
                {
                    FeatureTrackingAPIWrapper.MarkFeature(Constants.NewsItem, guid, FeatureTrackingAPIWrapper.NewsandAnnouncementsClicked);
                }

                // Communities_Entity requirement
                // need to open the Communities Item in a browser with no focus node selected. 
                // it is difficult in case of Rss item as the url text contains both the entity details and focus item details
                // so we have to remove the focus item details ( ie., 'Blog_Post~1226') 

                if (url.Contains(Constants.communitiesHostUrl) && url.Contains('#'))
                {
                    // Keeps everything before the first '#'. For example, "a/b#c#d" becomes "a/b".
                    // This runs only when the URL contains communitiesHostUrl.
                    url = url.Substring(0, url.IndexOf("#"));
                }

                Logger.Debug("Opening url: " + url);

                // The URL is handed to the shell with a maximized window style.
                ProcessStartInfo sInfo = new ProcessStartInfo(url);
                sInfo.WindowStyle = ProcessWindowStyle.Maximized;
                Process.Start(sInfo);
            }
            catch (Exception e)
            {
                Logger.Error("rssReader ScriptingHelper GetRSSFeed", e);
            }
        }

        /// <summary>
        /// Opens a SharepointItem found by uniqueId in the given feature's list. A link-type item
        /// goes to the shell; any other item gets a new video window filled with the folder tree
        /// from PluginHostProviderCA.getFolderData. When no item matches, nothing happens.
        /// </summary>
        public void GetUserData(string uniqueId, string type, string itemSubType, string selectedFeature,
            string filetype = "")
        {
            try
            {
            
                Logger.Info("[CA-PC]: In GetUserData method");

                if (!Utilities.IsNetworkAvailable(true))
                {
                    MessageBox.Show(Resources.NoConnectInfoMessage, Resources.BentleyConnectAdvisorWindowTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                string fName = selectedFeature;

                if (!String.IsNullOrEmpty(fName))
                {
                    // The cast to SharepointItem runs only after the Type check, so other item
                    // kinds in the list are skipped rather than cast.
                    var foundItem = CAFeedReaderInstances.Instances[fName].CommonItemList.Where(
                        item => item.Type.ToString().Equals(type) &&
                        !string.IsNullOrEmpty(((SharepointItem)item).UniqueId) && ((SharepointItem)item).UniqueId.Equals(uniqueId)).FirstOrDefault();

                    if (foundItem != null)
                    {
                        SharepointItem sharepointItem = (SharepointItem) foundItem;
                        // File type "url" is matched case-insensitively, and the link must also
                        // pass IsWebLink before Process.Start.
                        if (sharepointItem.FileType != null && sharepointItem.FileType.ToLower().Equals("url"))
                        {
                            if (!IsWebLink(sharepointItem.Link))
                            {
                                Logger.Debug("Incorrect url: " + sharepointItem.Link);
                                return;
                            }
                            Logger.Info("[CA-PC]: Opening Internet Explorer to load link from sharepoint: "+sharepointItem.Link);
                            Process.Start(sharepointItem.Link);
                        }
                        else
                        {
                            // The video window is created only on this branch, so a link item
                            // never closes an open viewer.
                            VideoWindowViewModel viewModel = InitializeVideoWindow();
                            FeatureTrackingAPIWrapper.StartFeature(string.Empty, string.Empty, FeatureTrackingAPIWrapper.ShowVideoDialog);

                            Logger.Info("[CA-PC]: Calling getFolderData to load treeItems from sharepoint");
                            // getFolderData is called synchronously with the main window, the
                            // library name, the type, the item link and the unique ID. Its result
                            // and the item title are handed to the view model as is.
                            List<TreeItem> lstTreeItems = PluginHostProviderCA.getFolderData(UIController.ConnectAdvisorMainWindow, sharepointItem.LibraryName, type, sharepointItem.Link, uniqueId);
                            viewModel.LoadSharePointTreeStructure(lstTreeItems, sharepointItem.Title);
                        }
                    } 
                }
            }
            catch (Exception e)
            {
                Logger.Error("[CA-PC]: rssReader ScriptingHelper GetUserData", e);
            }
        }

        /// <summary>
        /// Shows a Yammer post in a new video window. The feature comes from the main window's view
        /// model, and the item is matched by MessageID with a fixed YammerConversation type, so the
        /// type parameter is only forwarded to UpdateItemForRecommend.
        /// </summary>
        public void GetYammerData(string messageId, string itemID, string type, string itemSubType)
        {
            try
            {
                Logger.Info("[CA-PC]: In GetYammerData method");

                // Started before the network check, so it is recorded even when the method then
                // stops offline.
                FeatureTrackingAPIWrapper.StartFeature(Constants.YammerItem, messageId, FeatureTrackingAPIWrapper.ShowVideoDialog);

                // Offline: an error box is shown and the method returns before any window is
                // closed or opened.
                if (!Utilities.IsNetworkAvailable(true))
                {
                    MessageBox.Show(Resources.NoConnectInfoMessage, Resources.BentleyConnectAdvisorWindowTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // Close the window tracked by the static field and drop the reference before the
                // owned-window sweep below.
                if (videoWindow != null)
                {
                    videoWindow.Close();
                    videoWindow = null;
                }

                // Iterate through all windows and close the VideoWindow if it is open
                foreach (Window window in UIController.ConnectAdvisorMainWindow.OwnedWindows.Cast<Window>())
                {
                    // Unlike InitializeVideoWindow, this sweep covers only the main window's owned
                    // windows, matched by the same exact Tag string.
                    if (window != null && window.Tag != null)
                    {
                        if (window.Tag.ToString().Equals("ConnectAdvisor-VideoWindow"))
                        {
                            window.Close();
                        }
                    }
                }

                // The window is built inline rather than through InitializeVideoWindow, so no
                // client-framework video mark is recorded here.
                videoWindow = new VideoWindow();
                Utilities.InteropKeyboardFix(videoWindow);
                videoWindow.ShowInTaskbar = true;
                videoWindow.Owner = UIController.ConnectAdvisorMainWindow;
                // The same 70% height and 1.3 aspect as InitializeVideoWindow.
                videoWindow.Height = System.Windows.SystemParameters.WorkArea.Height * 0.7;
                videoWindow.Width = videoWindow.Height * 1.3;
                // Minimum size is set only on this path.
                videoWindow.MinHeight = 344.8;
                videoWindow.MinWidth = 670.8;
                VideoWindowViewModel viewModel = videoWindow.DataContext as VideoWindowViewModel;
                videoWindow.Show();

                string featureName = ((ConnectAdvisorViewModel)UIController.ConnectAdvisorMainWindow.connectAdvisor.DataContext).GetSelectedFeature;

                if (!String.IsNullOrEmpty(featureName))
                {
                    // Called when Yammer message is clicked from main window
                    UpdateItemForRecommend(itemID, type, itemSubType);

                    var yammerItem = CAFeedReaderInstances.Instances[featureName].CommonItemList.Where(
                    item => item.Type.ToString().Equals((ContentType.YammerConversation).ToString()) &&
                    !string.IsNullOrEmpty(((YammerItem)item).MessageID) && ((YammerItem)item).MessageID.Equals(messageId)).FirstOrDefault();
                    // yammerItem is null when no MessageID matches, and is passed on as is.
                    viewModel.LoadYammerPost((YammerItem)yammerItem);
                    
                }
            }
            catch (Exception e)
            {
                Logger.Error("[CA-PC]: rssReader ScriptingHelper GetYammerData", e);
            }
        }

        /// <summary>
        /// Opens a live-content URL in the shell after validation and a network check. The URL
        /// itself is used as the item ID for the recommendation update.
        /// </summary>
        public void GetLiveContent(string url, string type, string itemSubType)
        {
            try
            {
                if (!Validations.ValidateUrl(url))
                {
                    Logger.Debug("Incorrect url: " + url);
                    return;
                }

                if (!Utilities.IsNetworkAvailable(true))
                {
                    MessageBox.Show(Resources.NoConnectInfoMessage, Resources.BentleyConnectAdvisorWindowTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // Recorded before the recommendation update and before the process is started.
                FeatureTrackingAPIWrapper.MarkFeature(Constants.LiveContentItemClicked, url, FeatureTrackingAPIWrapper.LiveContentItemClicked);

                UpdateItemForRecommend(url, type, itemSubType);

                ProcessStartInfo sInfo = new ProcessStartInfo(url);
                sInfo.WindowStyle = ProcessWindowStyle.Maximized;

                Logger.Debug("Opening url: " + url);

                Process.Start(sInfo);
            }
            catch (Exception e)
            {
                Logger.Error("rssReader ScriptingHelper GetLiveContent", e);
            }
        }

        /// <summary>
        /// Shows a local PDF in a video window at the given page. It has no network check, and an
        /// empty path returns before any window is closed.
        /// </summary>
        public void GetLocalFileContent(string filePath, int pageNumber, string searchString)
        {
            try
            {
                Logger.Debug("Trying to open PDF file :" + filePath);
                Logger.Debug("PDF file search string :" + searchString);
                Logger.Debug("PDF file page number :" + pageNumber.ToString());

                if (string.IsNullOrEmpty(filePath))
                    return;

                if (videoWindow != null)
                {
                    videoWindow.Close();
                    videoWindow = null;
                }

                // Iterate through all windows and close the VideoWindow if it is open
                foreach (Window window in UIController.ConnectAdvisorMainWindow.OwnedWindows.Cast<Window>())
                {
                    if (window != null && window.Tag != null)
                    {
                        if (window.Tag.ToString().Equals("ConnectAdvisor-VideoWindow"))
                        {
                            window.Close();
                        }
                    }
                }

                if (videoWindow == null)
                {
                    videoWindow = new VideoWindow();
                }

                Utilities.InteropKeyboardFix(videoWindow);
                // Unlike the other video windows, this one is kept out of the taskbar.
                videoWindow.ShowInTaskbar = false;
                videoWindow.Owner = UIController.ConnectAdvisorMainWindow;
                // Both sides are 70% of the work area. For example, a 1920 × 1040 work area gives
                // 1344 × 728.
                videoWindow.Height = System.Windows.SystemParameters.WorkArea.Height * 0.7;
                videoWindow.Width = System.Windows.SystemParameters.WorkArea.Width * 0.7;
                videoWindow.Show();

                // Recorded after Show, so a failure while building the window skips it.
                FeatureTrackingAPIWrapper.StartFeature(string.Empty, string.Empty, FeatureTrackingAPIWrapper.ShowVideoDialog);
                // The first PDF shown by this instance passes false, and every later one passes
                // true. A direct cast is used, so a DataContext of another type throws and is
                // logged.
                if (!m_PDFOpenedEarlier)
                {
                    ((VideoWindowViewModel)videoWindow.DataContext).ShowPDFFile(filePath, pageNumber, false);
                    m_PDFOpenedEarlier = true;
                }
                else
                {
                    ((VideoWindowViewModel)videoWindow.DataContext).ShowPDFFile(filePath, pageNumber, true);
                }

                // Marked only after ShowPDFFile returns without throwing.
                FeatureTrackingAPIWrapper.MarkFeature(Constants.PDFitemClicked, filePath, FeatureTrackingAPIWrapper.PDFItemClicked);
            }
            catch (Exception e)
            {
                Logger.Error("Error during opening PDF file in function GetLocalFileContent: ", e);
            }
        }

        /// <summary>
        /// To be called when Project item is clicked in Index.html
        /// </summary>
        public void OpenProjectUrl(string projectID, string type, string itemSubType)
        {
            try
            {
                // Here the network check comes before URL validation, the reverse order from
                // GetRSSFeed and GetLiveContent.
                if (!Utilities.IsNetworkAvailable(true))
                {
                    MessageBox.Show(Resources.NoConnectInfoMessage, Resources.BentleyConnectAdvisorWindowTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // projectID is appended with no separator or encoding, so ProjectIndexUrl has to
                // end exactly where the ID begins.
                string projectURL = Business.Common.Utilities.ProjectIndexUrl + projectID;

                if (!Validations.ValidateUrl(projectURL))
                {
                    Logger.Debug("Incorrect Project url: " + projectURL);

                    // Unlike GetRSSFeed, an invalid URL here shows an information box instead of
                    // failing silently.
                    MessageBox.Show(Resources.ContactBentleySupportTeam, Resources.BentleyConnectAdvisorWindowTitle, MessageBoxButton.OK, MessageBoxImage.Information);

                    return;
                }

                FeatureTrackingAPIWrapper.MarkFeature(Constants.ProjectItemClicked, projectURL, FeatureTrackingAPIWrapper.ProjectItemClicked);

                // The project ID, not the built URL, is passed as the item ID.
                UpdateItemForRecommend(projectID, type, itemSubType);

                Logger.Debug("Opening Project url: " + projectURL);

                ProcessStartInfo sInfo = new ProcessStartInfo(projectURL);
                sInfo.WindowStyle = ProcessWindowStyle.Maximized;
                Process.Start(sInfo);
            }
            catch (Exception e)
            {
                Logger.Error("rssReader ScriptingHelper OpenProjectURL", e);
            }
        }

        /// <summary>
        /// To be called when Asset item is clicked in Index.html
        /// </summary>
        public void OpenAssetUrl(string assetID, string type, string itemSubType)
        {
            try
            {
                if (!Utilities.IsNetworkAvailable(true))
                {
                    MessageBox.Show(Resources.NoConnectInfoMessage, Resources.BentleyConnectAdvisorWindowTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // Retrieve the Asset URL first using the encrypted asset ID
                // CSS call in CSService to return the assetURL given the assetID
                string assetURL = Business.Services.CASearchProxyService.DeserializeAssetURL(assetID);
                // A null or empty lookup result falls back to AssetIndexUrl. The result is not
                // passed through ValidateUrl before it reaches the shell.
                if (string.IsNullOrEmpty(assetURL))
                {
                    assetURL = Business.Common.Utilities.AssetIndexUrl;
                }

                FeatureTrackingAPIWrapper.MarkFeature(Constants.AssetItemClicked, assetURL, FeatureTrackingAPIWrapper.AssetItemClicked);

                // The asset ID, not the resolved URL, is passed as the item ID.
                UpdateItemForRecommend(assetID, type, itemSubType);

                Logger.Debug("Opening Asset url: " + assetURL);

                ProcessStartInfo sInfo = new ProcessStartInfo(assetURL);
                sInfo.WindowStyle = ProcessWindowStyle.Maximized;
                Process.Start(sInfo);
            }
            catch (Exception e)
            {
                Logger.Error("rssReader ScriptingHelper OpenAssetURL", e);
            }
        }

        /// <summary>
        /// To be called when Events item is clicked in Index.html
        /// </summary>
        public void OpenEventsUrl(string url, string itemID, string type, string itemSubType)
        {
            try
            {
                if (!Utilities.IsNetworkAvailable(true))
                {
                    MessageBox.Show(Resources.NoConnectInfoMessage, Resources.BentleyConnectAdvisorWindowTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // Validation failure shows the same information box as OpenProjectUrl.
                if (!Validations.ValidateUrl(url))
                {
                    Logger.Debug("Incorrect Events url: " + url);

                    MessageBox.Show(Resources.ContactBentleySupportTeam, Resources.BentleyConnectAdvisorWindowTitle, MessageBoxButton.OK, MessageBoxImage.Information);

                    return;
                }

                // Unlike project and asset clicks, no recommendation update is raised here.
                FeatureTrackingAPIWrapper.MarkFeature(Constants.EventsItemClicked, url, FeatureTrackingAPIWrapper.EventsItemClicked);

                Logger.Debug("Opening Events url: " + url);

                ProcessStartInfo sInfo = new ProcessStartInfo(url);
                sInfo.WindowStyle = ProcessWindowStyle.Maximized;
                Process.Start(sInfo);
            }
            catch (Exception e)
            {
                Logger.Error("rssReader ScriptingHelper OpenEventsURL", e);
            }
        }

        /// <summary>
        /// Called from Events html when next or previous button is used to change month/year
        /// </summary>
        public void EventsDateChanged(string newDate)
        {
            try
            {
                if (null != EventDateChanged)
                {
                    // The new date is forwarded unparsed, with a null sender.
                    EventDateChanged(null, newDate);
                }
            }
            catch (Exception e)
            {
                Logger.Error("rssReader ScriptingHelper EventsDateChanged", e);
            }
        }

        /// <summary>
        /// Opens a topic in a compiled help file. The file path is rebuilt from the third and
        /// fourth colon-separated parts of url, and topic is passed to Help.ShowHelp. An empty url
        /// returns before any tracking.
        /// </summary>
        public void GetCHMContent(string url, string topic)
        {
            try
            {
                // Logging of the raw inputs happens only in developer mode.
                if (Globals.CASessionInformation.IsDeveloperMode)
                {
                    Logger.Debug("Chm URL : " + url);
                    Logger.Debug("Chm Topic : " + topic);
                }

                if (String.IsNullOrEmpty(url))
                    return;

                // For example, "x:y:C:\help\a.chm" splits into [x, y, C, \help\a.chm] and becomes
                // "C:\help\a.chm". A url with fewer than four parts throws IndexOutOfRange, which
                // is logged. Any parts after the fourth are dropped.
                var urlParts = url.Split(':');
                string accessibleURL = urlParts[2] + ":" + urlParts[3];

                FeatureTrackingAPIWrapper.MarkFeature(Constants.CHMItemClicked, topic, FeatureTrackingAPIWrapper.ChmItemClicked);

                // A null parent is passed, and HelpNavigator.Topic opens the named topic in the
                // file.
                System.Windows.Forms.Help.ShowHelp(null, accessibleURL, System.Windows.Forms.HelpNavigator.Topic, topic);
            }
            catch (Exception e)
            {
                Logger.Error("rssReader ScriptingHelper GetCHMContent", e);
            }
        }


        /// <summary>
        /// Stores which content group is expanded for the selected feature, then refreshes sorting
        /// and filtering. foundIndex -1 stores the parsed content type; any other value stores
        /// null.
        /// </summary>
        public void SaveExpandOrCollapse(int foundIndex, string contentType)
        {
            try
            {
                string featureName = ((ConnectAdvisorViewModel)UIController.ConnectAdvisorMainWindow.connectAdvisor.DataContext).GetSelectedFeature;
                // The instance is fetched before any state is stored, and its CommonItemList is
                // what UpdateSortFilter re-sorts below.
                CAFeedReader instance = CAFeedReaderInstances.Instances[featureName];

                if (Globals.CASessionInformation.IsDeveloperMode)
                {
                    Logger.Debug("Collapsable Panel foundIndex : " + foundIndex.ToString());
                    Logger.Debug("Collapsable Panel contentType : " + contentType);
                }

                if (featureName.Equals(Constants.Feature_Recent))
                {
                    // The parse ignores case. For example, foundIndex -1 with "youtubevideo"
                    // stores ContentType.YouTubeVideo, while foundIndex 3 stores null. An unknown
                    // name throws, so nothing is stored and the refresh below is skipped.
                    Globals.CASessionInformation.ExpandContentType_Recent = foundIndex == -1 ? (ContentType)Enum.Parse(typeof(ContentType), contentType, true) : (ContentType?)null;
                }
                else if (featureName.Equals(Constants.Feature_SearchResults))
                {
                    Globals.CASessionInformation.ExpandContentType_Search = foundIndex == -1 ? (ContentType)Enum.Parse(typeof(ContentType), contentType, true) : (ContentType?)null;
                }
                else if (featureName.Equals(Constants.Feature_Favorite))
                {
                    // Favorite stores a ContentSubType rather than a ContentType, so contentType
                    // must name a subtype on this branch.
                    Globals.CASessionInformation.ExpandSubContentType_Favorite = foundIndex == -1 ? (ContentSubType)Enum.Parse(typeof(ContentSubType), contentType, true) : (ContentSubType?)null;
                }
                else if (featureName.Equals(Constants.Feature_OngoingTraining) )
                {
                    Globals.CASessionInformation.ExpandContentType_OngoingTraining = foundIndex == -1 ? (ContentType)Enum.Parse(typeof(ContentType), contentType, true) : (ContentType?)null;
                }
                else if (featureName.Equals(Constants.Feature_RecommendedByOthers))
                {
                    Globals.CASessionInformation.ExpandContentType_RecommendedByOthers = foundIndex == -1 ? (ContentType)Enum.Parse(typeof(ContentType), contentType, true) : (ContentType?)null;
                }


                ((ConnectAdvisorViewModel)UIController.ConnectAdvisorMainWindow.connectAdvisor.DataContext).UpdateSortFilter(instance.CommonItemList);
                ((ConnectAdvisorViewModel)UIController.ConnectAdvisorMainWindow.connectAdvisor.DataContext).UpdateSortIcons();
                ((ConnectAdvisorViewModel)UIController.ConnectAdvisorMainWindow.connectAdvisor.DataContext).UpdateFilter();

            }
            catch (Exception e)
            {
                Logger.Error("rssReader SaveExpandOrCollapse failed", e);
            }
        }

        #endregion Public Methods
    }
}
