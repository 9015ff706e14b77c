/*
 * Provides handlers that take plain string and number arguments and act on the reader control,
 * plus one control method that feeds contextual recommendations. The favorite handler finds the
 * clicked item in the selected feed's item list by a key that depends on its content type. It
 * skips the item when the favorites feed already holds a match, and otherwise adds it to the
 * favorites feed's collections, the cached item lists and the favorites database as JSON. The link
 * handlers check the network, rewrite links on the communities host, and start only absolute http
 * or https addresses. Each public method logs any exception instead of rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Newtonsoft.Json;
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.Advisor.UI.Model;
using Bentley.Connect.Advisor.UI.Model.LearnModel;
using Bentley.Connect.Advisor.UI.HtmlProviders;
using MessageBox = System.Windows.MessageBox;

namespace Bentley.Connect.Advisor.UI
{
    /// <summary>
    /// Interaction logic for RssReader.xaml
    /// </summary>
    public partial class RssReader : UserControl
    {
        public partial class ScriptingHelper
        {
            /// <summary>
            /// Writes to favorite.
            /// </summary>
            /// <param name="itemType">Type of the item.</param>
            /// <param name="itemID">The item identifier.</param>
            public void WriteToFavorite(string itemType, string itemID)
            {
                // Finds the item in the currently selected feed and copies it into the favorites
                // feed, the cached lists and the database. The content type decides which field is
                // compared with itemID. A duplicate ends the method early, before the image-count
                // callback at the end runs.
                try
                {
                    CALogger.Instance.Info("In WriteToFavorite");
                    CALogger.Instance.Info("Item Type: " + itemType);
                    CALogger.Instance.Info("Item ID: " + itemID);

                    // Usage is only tracked when a type is given. itemID is recorded as passed,
                    // even when it is null.
                    if (!string.IsNullOrEmpty(itemType))
                    {
                        Utilities.MarkFeature(new List<KeyValuePair<string, string>>()
                        {
                            new KeyValuePair<string, string>("ItemType", itemType),
                            new KeyValuePair<string, string>("ItemId", itemID)
                        }, FeatureTracking.AddToFavoritesClicked);
                    }

                    // The favorites resource string serves as the key into FeedReaderInstances and
                    // into the cached lists, so every branch below reads and writes the same
                    // favorites entry.
                    string currentFavorite = UI.Properties.Resources.Feature_Favorite;

                    // The running control is reached through the static UI controller rather than
                    // through an enclosing instance, so the helper acts on whichever reader that
                    // controller holds.
                    RssReader rssReader = UIController.RSSReaderUI.rssReader;

                    // With no selected feature there is no list to search, so no item is added.
                    // The image-count step further down still runs.
                    if (!string.IsNullOrEmpty(rssReader.GetSelectedFeature))
                    {
                        // Each branch compares the type names as strings, so itemType must match
                        // the enum member name exactly, with the same case.
                        if (itemType == ContentType.LEARN.ToString())
                        {
                            var hashTable = rssReader.FeedReaderInstances[rssReader.GetSelectedFeature].CommonItemList;

                            // Learn items are matched on CourseID. Items without a CourseID are
                            // never matched. FirstOrDefault picks the first hit, so if two items
                            // share a CourseID only the earlier one is used.
                            CommonItem commonItem = hashTable.Where(item => item.Type.ToString().Equals(itemType) && (!string.IsNullOrEmpty(((LearnItem)item).CourseID) && ((LearnItem)item).CourseID.Equals(itemID))).FirstOrDefault();

                            // check wether the item is already added. it can be added. do  not do anything in this case
                            CommonItem learnItemAdded = rssReader.FeedReaderInstances[currentFavorite].CommonItemList.Where(item => item.Type == commonItem.Type && string.Equals(((LearnItem)item).CourseID, ((LearnItem)commonItem).CourseID)).FirstOrDefault();

                            // Duplicates are detected by type plus CourseID in the favorites list,
                            // so clicking the same course twice stores it once.
                            if (learnItemAdded != null)
                            {
                                //already added
                                return;
                            }

                            // The favorites feed reader receives the item together with its own
                            // region, category, language and category-index collections. Those
                            // collections are then updated alongside its main item list.
                            rssReader.FeedReaderInstances[currentFavorite].AddCommonItem(commonItem,
                               rssReader.FeedReaderInstances[currentFavorite].RegionCommonItems,
                               rssReader.FeedReaderInstances[currentFavorite].CategoryCommonItems,
                               rssReader.FeedReaderInstances[currentFavorite].LanguageCommonItems,
                                   rssReader.FeedReaderInstances[currentFavorite].ItemsCategory,
                               rssReader.FeedReaderInstances[currentFavorite].CommonItemList);

                            // The cached lists keyed by feature are updated too, so later reads
                            // through RssItemListManager also include the new favorite without a
                            // reload.
                            RssItemListManager.GetCommonItemsLists(RssItemListManager.DataSource.CacheOrWeb)[currentFavorite].Add(commonItem);
                            
                            string learnItemJsonString = JsonConvert.SerializeObject((LearnItem)commonItem);
                            // The whole item is stored as JSON next to its type, its id, the
                            // current user's guid and the product id. The product id is converted
                            // by formatting it as text and parsing that text back to an int.
                            MyFavoriteDatabase.InsertIntoFavorite(itemType, itemID, ConnectAPI.getUserGuid().ToString(), int.Parse(SmartAdvisorInformation.ProductId.ToString()), learnItemJsonString);
                            
                        }
                        else if (itemType == ContentType.Communities.ToString() || itemType == ContentType.RapidFeeds.ToString() || itemType == ContentType.News.ToString())
                        {
                            var hashTable = rssReader.FeedReaderInstances[rssReader.GetSelectedFeature].CommonItemList;

                            // Feed items are matched on the part of Link before the first '#'. For
                            // example, itemID "page" matches the link "page#comments", and items
                            // with an empty Link are skipped.
                            CommonItem commonItem = hashTable.Where(item => item.Type.ToString().Equals(itemType) && (!string.IsNullOrEmpty(((RSSItem)item).Link) && (((RSSItem)item).Link.Split('#').FirstOrDefault().Equals(itemID)))).FirstOrDefault();

                            // The duplicate check also ignores anything after '#' on both sides. A
                            // favorite stored as "page#a" therefore blocks adding "page#b" of the
                            // same type.
                            CommonItem rssItemAdded = rssReader.FeedReaderInstances[currentFavorite].CommonItemList.Where(item =>
                            {
                                {
                                    if (item.Type == commonItem.Type)
                                    {
                                        // Split('#') always yields at least one element, so
                                        // FirstOrDefault here returns the whole link when it
                                        // contains no '#'.
                                        string itemLinkWithoutCommentIndication = ((RSSItem)item).Link.Split('#').FirstOrDefault();
                                        if (string.Equals(itemLinkWithoutCommentIndication, ((RSSItem)commonItem).Link.Split('#').FirstOrDefault()))
                                        {
                                            return true;
                                        }
                                    }

                                    return false;
                                }
                               
                            }).FirstOrDefault();

                            // Returning here leaves the favorites collections, cache and database
                            // untouched.
                            if (rssItemAdded != null)
                            {
                                //already added
                                return;
                            }

                            // These steps follow the same order as the learn branch: in-memory
                            // feed collections first, then the cache, then the database row.
                            rssReader.FeedReaderInstances[currentFavorite].AddCommonItem(commonItem,
                                rssReader.FeedReaderInstances[currentFavorite].RegionCommonItems,
                                rssReader.FeedReaderInstances[currentFavorite].CategoryCommonItems,
                                rssReader.FeedReaderInstances[currentFavorite].LanguageCommonItems,
                                rssReader.FeedReaderInstances[currentFavorite].ItemsCategory,
                                rssReader.FeedReaderInstances[currentFavorite].CommonItemList);

                            RssItemListManager.GetCommonItemsLists(RssItemListManager.DataSource.CacheOrWeb)[currentFavorite].Add(commonItem);
                            
                            string rssItemJsonString = JsonConvert.SerializeObject((RSSItem)commonItem);
                            // The JSON is produced from the RSSItem cast, so it holds the feed
                            // item's own fields as well as the shared ones.
                            MyFavoriteDatabase.InsertIntoFavorite(itemType, itemID, ConnectAPI.getUserGuid().ToString(), int.Parse(SmartAdvisorInformation.ProductId.ToString()), rssItemJsonString);
                           
                                               
                        }
                       
                        else if (itemType == ContentType.YouTube.ToString())
                        {
                            var hashTable = rssReader.FeedReaderInstances[rssReader.GetSelectedFeature].CommonItemList;

                            // Video items are keyed by VideoId. An exact, case-sensitive match
                            // with itemID is required.
                            CommonItem commonItem = hashTable.Where(item => item.Type.ToString().Equals(itemType) && (!string.IsNullOrEmpty(((YouTubeItem)item).VideoId) && ((YouTubeItem)item).VideoId.Equals(itemID))).FirstOrDefault();
                            
                            // check wether the item is already added. it can be added. do  not do anything in this case
                            CommonItem youTubeitemAdded = rssReader.FeedReaderInstances[currentFavorite].CommonItemList.Where(item => item.Type == commonItem.Type && string.Equals(((YouTubeItem)item).VideoId, ((YouTubeItem)commonItem).VideoId)).FirstOrDefault();

                            // An existing favorite with the same type and VideoId stops the add.
                            if (youTubeitemAdded != null)
                            {
                                //already added
                                return;
                            }

                            rssReader.FeedReaderInstances[currentFavorite].AddCommonItem(commonItem,
                               rssReader.FeedReaderInstances[currentFavorite].RegionCommonItems,
                               rssReader.FeedReaderInstances[currentFavorite].CategoryCommonItems,
                               rssReader.FeedReaderInstances[currentFavorite].LanguageCommonItems,
                               rssReader.FeedReaderInstances[currentFavorite].ItemsCategory,
                               rssReader.FeedReaderInstances[currentFavorite].CommonItemList);

                            RssItemListManager.GetCommonItemsLists(RssItemListManager.DataSource.CacheOrWeb)[currentFavorite].Add(commonItem);

                            
                            string youTubeItemJsonString = JsonConvert.SerializeObject((YouTubeItem)commonItem);
                            // The stored row uses the caller's itemID, which matched VideoId
                            // exactly, as its key.
                            MyFavoriteDatabase.InsertIntoFavorite(itemType, itemID, ConnectAPI.getUserGuid().ToString(), int.Parse(SmartAdvisorInformation.ProductId.ToString()), youTubeItemJsonString);
                         
                            

                        }
                        else if (itemType == ContentType.Events.ToString())
                        {
                            var hashTable = rssReader.FeedReaderInstances[rssReader.GetSelectedFeature].CommonItemList;

                            // Event items are keyed by their EventLink, compared whole. Unlike the
                            // feed branch, no '#' suffix is removed.
                            CommonItem commonItem = hashTable.Where(item => item.Type.ToString().Equals(itemType) && (!string.IsNullOrEmpty(((EventItem)item).EventLink) && ((EventItem)item).EventLink.Equals(itemID))).FirstOrDefault();
                            
                            // check wether the item is already added. it can be added. do  not do anything in this case
                            CommonItem event_itemAdded = rssReader.FeedReaderInstances[currentFavorite].CommonItemList.Where(item => item.Type == commonItem.Type && string.Equals(((EventItem)item).EventLink, ((EventItem)commonItem).EventLink)).FirstOrDefault();

                            // An event already in favorites with the same EventLink is not added
                            // again.
                            if (event_itemAdded != null)
                            {
                               //already added
                                return;
                            }

                            rssReader.FeedReaderInstances[currentFavorite].AddCommonItem(commonItem,
                               rssReader.FeedReaderInstances[currentFavorite].RegionCommonItems,
                               rssReader.FeedReaderInstances[currentFavorite].CategoryCommonItems,
                               rssReader.FeedReaderInstances[currentFavorite].LanguageCommonItems,
                               rssReader.FeedReaderInstances[currentFavorite].ItemsCategory,
                               rssReader.FeedReaderInstances[currentFavorite].CommonItemList);

                            RssItemListManager.GetCommonItemsLists(RssItemListManager.DataSource.CacheOrWeb)[currentFavorite].Add(commonItem);


                            string eventItemJsonString = JsonConvert.SerializeObject((EventItem)commonItem);
                            // The event is stored with the same user and product fields as the
                            // other types.
                            MyFavoriteDatabase.InsertIntoFavorite(itemType, itemID, ConnectAPI.getUserGuid().ToString(), int.Parse(SmartAdvisorInformation.ProductId.ToString()), eventItemJsonString);
                           


                        }

                        else if (itemType == ContentType.ProductDocumentation.ToString())
                        {
                            var hashTable = rssReader.FeedReaderInstances[rssReader.GetSelectedFeature].CommonItemList;

                            // Documentation items are keyed by their URL, which must equal itemID
                            // exactly.
                            CommonItem commonItem = hashTable.Where(item => item.Type.ToString().Equals(itemType) && (!string.IsNullOrEmpty(((CHMItem)item).URL) && ((CHMItem)item).URL.Equals(itemID))).FirstOrDefault();

                            // check wether the item is already added. it can be added. do  not do anything in this case
                            CommonItem CHMitemAdded = rssReader.FeedReaderInstances[currentFavorite].CommonItemList.Where(item => item.Type == commonItem.Type && string.Equals(((CHMItem)item).URL, ((CHMItem)commonItem).URL)).FirstOrDefault();

                            // A documentation item with the same URL already in favorites ends the
                            // method here.
                            if (CHMitemAdded != null)
                            {
                                //already added
                                return;
                            }

                            rssReader.FeedReaderInstances[currentFavorite].AddCommonItem(commonItem,
                               rssReader.FeedReaderInstances[currentFavorite].RegionCommonItems,
                               rssReader.FeedReaderInstances[currentFavorite].CategoryCommonItems,
                               rssReader.FeedReaderInstances[currentFavorite].LanguageCommonItems,
                               rssReader.FeedReaderInstances[currentFavorite].ItemsCategory,
                               rssReader.FeedReaderInstances[currentFavorite].CommonItemList);

                            RssItemListManager.GetCommonItemsLists(RssItemListManager.DataSource.CacheOrWeb)[currentFavorite].Add(commonItem);
                           
                            string CHMItemJsonString = JsonConvert.SerializeObject((CHMItem)commonItem);
                            // The documentation item is stored as CHMItem JSON under the same user
                            // and product id.
                            MyFavoriteDatabase.InsertIntoFavorite(itemType, itemID, ConnectAPI.getUserGuid().ToString(), int.Parse(SmartAdvisorInformation.ProductId.ToString()), CHMItemJsonString);
                           

                        }


                        else
                        {
                            // Only an error is logged for other types. Execution still reaches the
                            // callback step below.
                            CALogger.Instance.Error("WriteToFavorite: Unknown Content Type");
                        }
                    }

                    // The delegate is copied to a local before the null check, so the check and
                    // the call use the same value.
                    var func = rssReader.OnImageCountChange;
                    if (func != null)
                    {
                        var contents = new List<ContentType>();
                        // Counts the favorites of the clicked type after the add. ToList takes a
                        // copy, so FindAll works on a snapshot.
                        var list = rssReader.FeedReaderInstances[currentFavorite].CommonItemList.ToList().FindAll(i => i.Type.ToString().Equals(itemType));
                        // The callback fires only when exactly one favorite of this type exists,
                        // meaning the add just made was the first of its type. With two or more,
                        // or none, contents stays empty and nothing is invoked.
                        if (list.Count == 1)
                        {
                            contents.Add(list[0].Type);
                        }

                        if (contents.Count > 0)
                        {
                            func.Invoke(contents);
                        }
                    }
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("rssReader ScriptingHelper WriteToFavorite", ex);
                }
            }
            /// <summary>
            /// Records the click under the news or communities category, then opens the link in the
            /// shell's default handler.
            /// </summary>
            public void GetRSSFeed(string url, string guid)
            {
                try
                {
                    // An empty url returns before any tracking or network check.
                    if (string.IsNullOrEmpty(url))
                    {
                        return;
                    }


                    // Without a network connection the user sees an error box and nothing is
                    // tracked or opened.
                    if (!Utilities.IsNetworkAvailable())
                    {
                        MessageBox.Show(UI.Properties.Resources.NoConnectInfoMessage, UI.Properties.Resources.BentleySmartAdvisorWindowTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    // The pattern is matched anywhere in the url. Urls that do not match are
                    // counted as news clicks, guid included.
                    if (Regex.IsMatch(url, "//communities.vendor.example/"))
                    {
                        Utilities.MarkFeature(UI.Properties.Constants.RSSItem, guid, FeatureTracking.RSSListItemClicked);
                    }
                    else
                    {
                        Utilities.MarkFeature(UI.Properties.Constants.NewsItem, guid, FeatureTracking.NewsandAnnouncementsClicked);
                    }

                    // Links on the communities host lose their '#' fragment, for example
                    // "thread#reply" becomes "thread", and are then converted by ConnectAPI before
                    // opening.
                    if (url.Contains(UI.Properties.Constants.communitiesHostUrl))
                    {
                        // Checking first avoids calling Substring with -1, which IndexOf returns
                        // when no '#' is present.
                        if (url.Contains('#'))
                        {
                            url = url.Substring(0, url.IndexOf("#"));
                        }
                        url = ConnectAPI.getActive2Passive(url);
                    }

                    CALogger.Instance.Debug("Opening url: " + url);

                    // Only absolute http and https urls get past this check. Anything else, such
                    // as a file path or another scheme, is logged and not started.
                    if (!IsWebUrl(url))
                    {
                        CALogger.Instance.Error("GetRSSFeed: url is not an http or https address: " + url);
                        return;
                    }

                    // Setting FileName to a url makes Process.Start open it with the shell's
                    // registered handler. The maximized style is passed to that handler.
                    ProcessStartInfo Info = new ProcessStartInfo();

                    Info.WindowStyle = ProcessWindowStyle.Maximized;
                    Info.FileName = url;
                    Process.Start(Info);

                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("rssReader ScriptingHelper GetRSSFeed", ex);
                }
            }
            /// <summary>
            /// Opens a local PDF, at the given page when the reader application registered in the
            /// registry is found. searchString is only logged.
            /// </summary>
            public void GetLocalFileContent(string filePath, int pageNumber, string searchString)
            {
                try
                {
                    CALogger.Instance.Debug("Trying to open PDF file :" + filePath);
                    CALogger.Instance.Debug("PDF file search string :" + searchString);
                    CALogger.Instance.Debug("PDF file page number :" + pageNumber);

                    // Paths containing a double quote are rejected because the path is wrapped in
                    // quotes below. A quote inside it would end the quoted argument early. Only
                    // names ending in .pdf, compared without regard to case, pass.
                    if (string.IsNullOrEmpty(filePath) || filePath.IndexOf('"') >= 0 || !filePath.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
                    {
                        return;
                    }

                    string regPath = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\AcroRd32.exe";
                    string regPath_64 = "";
                    // The App Paths entry holds the reader executable's path. When the key is
                    // absent, GetValue returns the null default passed in.
                    var reg_key = Registry.GetValue(regPath, regPath_64, null);
                    if (reg_key == null)
                    {
                        CALogger.Instance.Debug("Could not find Adobe Acrobat reader installation.");
                        // Without the reader, the quoted path is handed to the shell, which opens
                        // it with whatever program is associated with .pdf. The page number is not
                        // used.
                        Process.Start("\"" + filePath + "\"");
                    }
                    else
                    {
                        CALogger.Instance.Debug("Adobe Acrobat reader installed. Opening file.");

                        // The /A switch carries "page=N" so the file opens at that page. For
                        // example, page 5 of C:\a.pdf becomes /A "page=5" "C:\a.pdf".
                        Process.Start(String.Empty + "\"" + reg_key + "\"", " /A " + "\"page=" + pageNumber + "\" " + "\"" + filePath + "\"");

                        CALogger.Instance.Debug(String.Empty + "\"" + reg_key + "\"" + "     /A " + "\"page=" + pageNumber + "\" " + "\"" + filePath + "\"");
                    }

                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("Error during opening PDF file in function GetLocalFileContent: ", ex);
                }
            }
            /// <summary>
            /// Opens an event link after the same network, host rewrite and scheme checks used for
            /// feed links, but without usage tracking or '#' stripping.
            /// </summary>
            public void OpenEventsUrl(string url)
            {
                try
                {

                    // The network check comes before the empty check here, so an offline user sees
                    // the offline message even for an empty url.
                    if (!Utilities.IsNetworkAvailable())
                    {
                        MessageBox.Show(UI.Properties.Resources.NoConnectInfoMessage, UI.Properties.Resources.BentleySmartAdvisorWindowTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }

                    // An event with no link shows an information box pointing the user to support
                    // instead of opening anything.
                    if (string.IsNullOrEmpty(url))
                    {
                        MessageBox.Show(UI.Properties.Resources.ContactBentleySupportTeam, UI.Properties.Resources.BentleySmartAdvisorWindowTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                                        
                    // Communities links are passed through ConnectAPI before opening. Any fragment
                    // is kept.
                    if (url.Contains(UI.Properties.Constants.communitiesHostUrl))
                    {
                        url = ConnectAPI.getActive2Passive(url);
                    }
                    CALogger.Instance.Debug("Opening Events url: " + url);

                    // The scheme check runs after the rewrite, so it applies to the url that is
                    // actually started.
                    if (!IsWebUrl(url))
                    {
                        CALogger.Instance.Error("OpenEventsUrl: url is not an http or https address: " + url);
                        return;
                    }

                    ProcessStartInfo Info = new ProcessStartInfo();

                    Info.WindowStyle = ProcessWindowStyle.Maximized;
                    Info.FileName = url;
                    Process.Start(Info);
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("rssReader ScriptingHelper OpenEventsURL", ex);
                }
            }
            /// <summary>
            /// Stores a new events date, then redraws the current view so the events page uses it.
            /// </summary>
            public void EventsDateChanged(string newDate)
            {
                try
                {
                    CALogger.Instance.Info("EventsDataChanged Date: " + newDate);

                    // The date is parsed with the invariant culture, so text such as "03/04/2024"
                    // always reads month first. Unparseable text throws before anything is saved,
                    // and the catch logs it.
                    EventHtmlProvider.Instance.SelectedDate = DateTime.Parse(newDate, System.Globalization.CultureInfo.InvariantCulture);
                    // The provider's date is set before the redraw so ProcessCurrentUI renders
                    // with the new value. The raw string is saved as received.
                    UIController.RSSReaderUI.rssReader.SaveSelectedDate(newDate);
                    UIController.RSSReaderUI.rssReader.ProcessCurrentUI();
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("rssReader ScriptingHelper EventsDateChanged", ex);
                }
            }
            /// <summary>
            /// Opens a compiled help topic taken from a colon-separated url, after recording the
            /// click.
            /// </summary>
            public void GetCHMContent(string url, string topic)
            {
                try
                {
                    // Url and topic are logged only in developer mode.
                    if (SmartAdvisorInformation.IsDeveloperMode)
                    {
                        CALogger.Instance.Info("Chm URL : " + url);
                        CALogger.Instance.Info("Chm Topic : " + topic);
                    }

                    if (string.IsNullOrEmpty(url))
                    {
                        return;
                    }

                    // The help file id is rebuilt from the third and fourth colon-separated parts.
                    // For example, "a:b:C:\docs\x.chm" gives "C" and "\docs\x.chm", rejoined as
                    // "C:\docs\x.chm".
                    string[] inAppHelpId = url.Split(':');
                    // A url with fewer than four parts makes this indexing throw, which the catch
                    // logs, so no help opens and no click is recorded.
                    string helpId = inAppHelpId[2] + ":" + inAppHelpId[3];

                    Utilities.MarkFeature("Url", url, FeatureTracking.ChmItemClicked);
                    // HelpNavigator.Topic opens the named topic inside the help file. Passing null
                    // as the parent means no owner window is set.
                    System.Windows.Forms.Help.ShowHelp(null, helpId, System.Windows.Forms.HelpNavigator.Topic, topic);


                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("rssReader ScriptingHelper GetCHMContent", ex);
                }
            }

            /// <summary>
            /// Used by both link openers to limit Process.Start to web addresses.
            /// </summary>
            private static bool IsWebUrl(string url)
            {
                Uri uri;
                // TryCreate with Absolute rejects relative text. The scheme comparison then
                // excludes file, mailto and any other non-web scheme.
                return Uri.TryCreate(url, UriKind.Absolute, out uri)
                    && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
            }

            /// <summary>
            /// Remembers which content section is expanded for the recent, search and favorites
            /// views. Other views keep no such state.
            /// </summary>
            public void SaveExpandOrCollapse(int foundIndex, string contentType)
            {
                try
                {
                    if (SmartAdvisorInformation.IsDeveloperMode)
                    {
                        CALogger.Instance.Info("Collapsible Panel foundIndex : " + foundIndex);
                        CALogger.Instance.Info("Collapsible Panel contentType : " + contentType);
                    }

                    // Only one of the three views is updated, chosen by the selected feature's
                    // name.
                    if (UIController.RSSReaderUI.rssReader.GetSelectedFeature.Equals(UI.Properties.Resources.Feature_Recent))
                    {
                        // A foundIndex of -1 stores the parsed type, and any other index stores
                        // null. Parsing ignores case, so "youtube" gives ContentType.YouTube. An
                        // unknown name throws and is logged, leaving the old value.
                        SmartAdvisorInformation.ExpandContentType_Recent = foundIndex == -1 ? (ContentType?)Enum.Parse(typeof(ContentType), contentType, true) : null;
                    }
                    else if (UIController.RSSReaderUI.rssReader.GetSelectedFeature.Equals(UI.Properties.Resources.Feature_SearchResults))
                    {
                        SmartAdvisorInformation.ExpandContentType_Search = foundIndex == -1 ? (ContentType?)Enum.Parse(typeof(ContentType), contentType, true) : null;
                    }
                    else if (UIController.RSSReaderUI.rssReader.GetSelectedFeature.Equals(UI.Properties.Resources.Feature_Favorite))
                    {
                        SmartAdvisorInformation.ExpandContentType_Favorite = foundIndex == -1 ? (ContentType?)Enum.Parse(typeof(ContentType), contentType, true) : null;
                    }

                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("rssReader SaveExpandOrCollapse failed", ex);
                }

            }

        }

        #region Private Methods
        /// <summary>
        /// Passes comma-separated guids and help ids to the contextual recommender and shows a
        /// spinner, or an offline page when there is no network.
        /// </summary>
        public void DisplayLiveRecommendations(string GUIDS,string HelpTopic)
        {
            using (var l = new CAScopedLogger("DisplayLiveRecommendations with guids"))
            {
                try
                {
                    // The selected feature is read on the browser's dispatcher thread and waits
                    // for the result. The method stops unless the contextual advice view is
                    // showing.
                    if (!webBrowser_Content.Dispatcher.Invoke(() => (GetSelectedFeature.Equals(UI.Properties.Resources.Feature_ContextualAdvices))))
                    {
                        return;
                    }
                    CALogger.Instance.Debug("Entering DisplayLiveRecommendations with Guids List as: " + GUIDS);
                    CALogger.Instance.Debug("Entering DisplayLiveRecommendations with helpids List as: " + HelpTopic);

                    // Trailing commas are dropped before splitting, so "a,b," yields ["a","b"]
                    // instead of a final empty entry. Empty entries in the middle, as in "a,,b",
                    // remain.
                    GUIDS = GUIDS.TrimEnd(new char[] { ','});
                    string[] guidArray = GUIDS.Split(',');
                    List<string> guidsList = guidArray.ToList();
                    HelpTopic = HelpTopic.TrimEnd(new char[] { ','});
                    string[] helpIdArray = HelpTopic.Split(',');
                    List<string> helpIdsList = helpIdArray.ToList();
                    // The recommender gets both lists before any page change, including when the
                    // network turns out to be down.
                    ContextualRecommender contextualRecommender = ContextualRecommender.GetInstance();
                    contextualRecommender.HandleIncomingGuids(guidsList, helpIdsList);                  
                    // BeginInvoke queues the navigation without waiting, so this method can go on
                    // while the UI thread loads the spinner.
                    webBrowser_Content.Dispatcher.BeginInvoke(new Action(() => {
                        webBrowser_Content.NavigateToString(BaseHtmlProvider.GetSpinnerDocument());
                    }));

                    // Only the offline case navigates again here. Otherwise the spinner stays
                    // until something else replaces it.
                    if (!Utilities.IsNetworkAvailable())
                    {

                        // This navigation is queued after the spinner at the same priority, so the
                        // dispatcher runs it second and the offline page is what stays visible.
                        webBrowser_Content.Dispatcher.BeginInvoke(new Action(() => {
                            webBrowser_Content.NavigateToString(BaseHtmlProvider.GetNoNetworkDocument());
                        }));
                        SetStatus(UI.Properties.Resources.Internet_Not_Available);
                        return;
                    }                  
             
                    CALogger.Instance.Debug("Exiting DisplayLiveRecommendations.");
                }
                catch (Exception ex)
                {
                    CALogger.Instance.Error("rssReader ProcessGlobalSearch", ex);
                }
            }
        }
        #endregion
    }
}
