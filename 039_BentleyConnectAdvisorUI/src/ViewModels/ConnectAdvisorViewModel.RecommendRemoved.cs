/*
 * Handles a request to drop one item from the favorites tab. It finds the item in a copy of the
 * favorites reader's list, using a key that depends on the content type. It removes the item from
 * that copy and from the recommendation cache, then rebuilds the favorites reader from the
 * shortened copy. The session expand state and the red-dot visibility are reset when no favorite,
 * or no unviewed favorite, remains. The removal is then sent to the recommendation database on a
 * pool thread, while the favorites tab is refreshed, or replaced by a no-network page, on the UI
 * dispatcher.
 */
using Bentley.Connect.Advisor.UI.Common;
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity.LearnModel;
using Bentley.Connect.Advisor.Entity.YouTubeModel;
using Bentley.Connect.Advisor.UI.ConnectAdvisorReader;
using Bentley.Connect.Advisor.UI.EventArguments;
using Bentley.Connect.Advisor.UI.Models;
using Bentley.Connect.Advisor.UI.Views;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Common.Logging;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Bentley.Connect.Advisor.UI.HtmlProviders;
namespace Bentley.Connect.Advisor.UI.ViewModels
{
    /// <summary>
    /// Provides all the relevant data to the connect advisor user controls UI.
    /// </summary>
    public partial class ConnectAdvisorViewModel : ViewModelBase
    {        
        /// <summary>
        /// Method to remove an item from the favorites.
        /// </summary>
        /// <param name="sender">Represents the sender object.</param>
        /// <param name="e">It is of type RemoveFavoriteEventArgs. It represents the event argurments which has item type and item Id.</param>
        private void ScriptingHelper_RecommendRemoved(object sender, RemoveFavoriteEventArgs e)
        {
            // The whole handler runs inside one try block, so any exception thrown synchronously
            // ends in the log entry at the bottom instead of reaching whoever raised the event.
            // That covers a lookup, a cast, a date parse or the reader rebuild. Work queued on the
            // pool thread or the dispatcher runs later and is outside this block.
            try
            {
                // ItemType is compared with ContentType member names as strings, so it must spell
                // a member name exactly; string.Equals here is ordinal and case-sensitive.
                string itemType = e.ItemType;
                // What ItemID holds depends on the type: a course id, a link, a video id, a URL or
                // a title, a unique id, a project or asset id, or for events a link and a date
                // joined by '|'. The same variable is later handed to the database call.
                string itemID = e.ItemID;
                // Filled from the matched item's SettingType and forwarded to the database
                // removal; when no branch finds an item it keeps this initial value.
                string settingType = string.Empty;
                // The inputs are logged before any lookup, so the log shows them even when a later
                // step throws.
                Logger.Info("In RemoveRecommendedItem");
                Logger.Info("Item Type: " + itemType);
                Logger.Info("Item ID: " + itemID);
                // Every lookup, cache removal and reader rebuild below acts on this favorites tab
                // key.
                string tab = Constants.Feature_Favorite;
                // Set only when an item was actually removed from the copy; it decides whether the
                // reader is rebuilt and the red dot reconsidered.
                bool isResetRequired = false;
                // ToList makes a separate list, so items are removed from this copy while the
                // reader's own list stays as it was until the reader is replaced at the end.
                List<CommonItem> tempItemList = CAFeedReaderInstances.Instances[tab].CommonItemList.ToList();
                // Each branch below finds the item with the same three checks, Type name, then
                // Favorite sub type, then a non-empty key equal to itemID. The branches differ in
                // which key field is read and in the class it is read from.
                if (itemType == ContentType.Learn.ToString())
                {

                    // The cast to LearnItem runs only after the Type name matched, so it relies on
                    // every item of type Learn being a LearnItem; items with an empty CourseID
                    // never match.
                    CommonItem itemToRemove = tempItemList.FirstOrDefault(item =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                            {
                                if (!string.IsNullOrEmpty(((LearnItem)item).CourseID))
                                    return ((LearnItem)item).CourseID.Equals(itemID);
                            }
                        }
                        return false;
                    });
                    // SettingType is read before removal so it can still go to the database call
                    // after the item has left the list.
                    settingType = itemToRemove.SettingType.ToString();
                    // Remove returns false if the item is not in the copy; in that case the cache
                    // is not touched and no rebuild is flagged.
                    if (tempItemList.Remove(itemToRemove))
                    {
                        // The same item is also taken out of the recommendation cache's favorites
                        // list for the current data provider, keeping the cache in step with the
                        // copy.
                        CacheProviderRecommendation.GetCommonItemsLists(DataSource.DataProvider)[tab].Remove(itemToRemove);
                        // Whatever its name says, this collects every remaining item in the copy
                        // whose sub type is Favorite, counted after the removal.
                        List<CommonItem> UnratedItems = tempItemList.Where(item => item.SubType.ToString().Equals(ContentSubType.Favorite.ToString())).ToList();
                        // When the last favorite is gone, the stored expand state for the
                        // favorites content type and sub type is cleared, since no favorites group
                        // is left to expand.
                        if (UnratedItems.Count() == 0)
                        {
                            Globals.CASessionInformation.ExpandContentType_Favorite = null;
                            Globals.CASessionInformation.ExpandSubContentType_Favorite = null;
                        }
                        isResetRequired = true;
                    }
                }
                #region Technology Notes
                else if (itemType == ContentType.AccessCard.ToString()
                    || itemType == ContentType.TechNotes.ToString()
                    || itemType == ContentType.Video.ToString())
                {

                    // Access cards, tech notes and videos share one branch because all three are
                    // matched as RSSItem by their Link.
                    CommonItem itemToRemove = tempItemList.FirstOrDefault(item =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                            {
                                // Only the part of Link before the first '#' is compared; for
                                // example a Link of "note17#part2" is reduced to "note17" before
                                // the comparison with itemID.
                                if (!string.IsNullOrEmpty(((RSSItem)item).Link))
                                    return ((RSSItem)item).Link.Split('#').FirstOrDefault().Equals(itemID);
                            }
                        }
                        return false;
                    });
                    settingType = itemToRemove.SettingType.ToString();
                    if (tempItemList.Remove(itemToRemove))
                    {
                        CacheProviderRecommendation.GetCommonItemsLists(DataSource.DataProvider)[tab].Remove(itemToRemove);
                        List<CommonItem> UnratedItems = tempItemList.Where(item => item.SubType.ToString().Equals(ContentSubType.Favorite.ToString())).ToList();
                        if (UnratedItems.Count() == 0)
                        {
                            Globals.CASessionInformation.ExpandContentType_Favorite = null;
                            Globals.CASessionInformation.ExpandSubContentType_Favorite = null;
                        }
                        isResetRequired = true;
                    }
                }
                #endregion
                #region Youtube Video
                else if (itemType == ContentType.YouTubeVideo.ToString())
                {

                    // Video entries of this type are matched by VideoId through a cast to
                    // YouTubeItem, again only after the Type name matched.
                    CommonItem itemToRemove = tempItemList.FirstOrDefault(item =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                            {
                                if (!string.IsNullOrEmpty(((YouTubeItem)item).VideoId))
                                    return ((YouTubeItem)item).VideoId.Equals(itemID);
                            }
                        }
                        return false;
                    });
                    settingType = itemToRemove.SettingType.ToString();
                    if (tempItemList.Remove(itemToRemove))
                    {
                        CacheProviderRecommendation.GetCommonItemsLists(DataSource.DataProvider)[tab].Remove(itemToRemove);
                        List<CommonItem> UnratedItems = tempItemList.Where(item => item.SubType.ToString().Equals(ContentSubType.Favorite.ToString())).ToList();
                        if (UnratedItems.Count() == 0)
                        {
                            Globals.CASessionInformation.ExpandContentType_Favorite = null;
                            Globals.CASessionInformation.ExpandSubContentType_Favorite = null;
                        }
                        isResetRequired = true;
                    }
                }
                #endregion
                #region Events
                else if (itemType == ContentType.Events.ToString())
                {
                    // For events, itemID carries the event link and its date separated by '|'; for
                    // example "evt9|<date text>" gives the link "evt9" and a date parsed from the
                    // rest. An itemID without '|' makes index 1 out of range, and that ends in the
                    // catch block.
                    List<string> itemIDEventDate = itemID.Split('|').ToList();
                    // itemID is overwritten with the link alone, so the database call at the end
                    // receives the link without the date.
                    itemID = itemIDEventDate[0];
                    // DateTime.Parse uses the current culture, so the date text must be in a form
                    // that culture accepts. The parsed value must equal the stored date exactly
                    // for a match.
                    DateTime itemEventDate = DateTime.Parse(itemIDEventDate[1]);
                    // OfType keeps only EventItem instances, so no cast is needed and no other
                    // class is searched in this first pass.
                    EventItem itemToRemove = tempItemList.OfType<EventItem>().FirstOrDefault(item =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                            {
                                // Entries that share a link are told apart by date; DateTime
                                // equality compares ticks.
                                if (!string.IsNullOrEmpty(item.EventLink) && item.EventLink.Equals(itemID))
                                    return DateTime.Equals(item.Date, itemEventDate);
                            }
                        }
                        return false;
                    });

                    // A null here means no EventItem matched, and only then is the live-course
                    // lookup tried.
                    if (itemToRemove != null)
                    {
                        settingType = itemToRemove.SettingType.ToString();
                        if (tempItemList.Remove(itemToRemove))
                        {
                            CacheProviderRecommendation.GetCommonItemsLists(DataSource.DataProvider)[tab].Remove(itemToRemove);
                            List<CommonItem> UnratedItems = tempItemList.Where(item => item.SubType.ToString().Equals(ContentSubType.Favorite.ToString())).ToList();
                            if (UnratedItems.Count() == 0)
                            {
                                Globals.CASessionInformation.ExpandContentType_Favorite = null;
                                Globals.CASessionInformation.ExpandSubContentType_Favorite = null;
                            }
                            isResetRequired = true;
                        }
                    }
                    else
                    {
                        // Live courses are matched by the same Events type name, Favorite sub
                        // type, link and date as event items, but among LiveCoursesItem instances.
                        LiveCoursesItem itemToRemoveLC = tempItemList.OfType<LiveCoursesItem>().FirstOrDefault(item =>
                        {
                            if (item.Type.ToString().Equals(itemType))
                            {
                                if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                                {
                                    if (!string.IsNullOrEmpty(item.EventLink) && item.EventLink.Equals(itemID))
                                        return DateTime.Equals(item.Date, itemEventDate);
                                }
                            }
                            return false;
                        });
                        settingType = itemToRemoveLC.SettingType.ToString();
                        if (tempItemList.Remove(itemToRemoveLC))
                        {
                            CacheProviderRecommendation.GetCommonItemsLists(DataSource.DataProvider)[tab].Remove(itemToRemoveLC);
                            List<CommonItem> UnratedItems = tempItemList.Where(item => item.SubType.ToString().Equals(ContentSubType.Favorite.ToString())).ToList();
                            if (UnratedItems.Count() == 0)
                            {
                                Globals.CASessionInformation.ExpandContentType_Favorite = null;
                                Globals.CASessionInformation.ExpandSubContentType_Favorite = null;
                            }
                            isResetRequired = true;
                        }
                    }
                }
                #endregion
                #region CHM
                else if (itemType == ContentType.CHM.ToString())
                {
                    // CHM favorites are first looked up as CHMItem by URL. Only if none matches
                    // does the search fall back to PDFItem instances, which must also carry the
                    // CHM type name.
                    CHMItem itemToRemove = tempItemList.OfType<CHMItem>().FirstOrDefault(item =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                            {
                                if (!string.IsNullOrEmpty(item.URL))
                                    return item.URL.Equals(itemID);
                            }
                        }
                        return false;
                    });

                    if (itemToRemove != null)
                    {
                        settingType = itemToRemove.SettingType.ToString();
                        if (tempItemList.Remove(itemToRemove))
                        {
                            CacheProviderRecommendation.GetCommonItemsLists(DataSource.DataProvider)[tab].Remove(itemToRemove);
                            List<CommonItem> UnratedItems = tempItemList.Where(item => item.SubType.ToString().Equals(ContentSubType.Favorite.ToString())).ToList();
                            if (UnratedItems.Count() == 0)
                            {
                                Globals.CASessionInformation.ExpandContentType_Favorite = null;
                                Globals.CASessionInformation.ExpandSubContentType_Favorite = null;
                            }
                            isResetRequired = true;
                        }
                    }
                    else
                    {
                        PDFItem itemToRemovePDF = tempItemList.OfType<PDFItem>().FirstOrDefault(item =>
                        {
                            if (item.Type.ToString().Equals(itemType))
                            {
                                if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                                {
                                    // In the PDF fallback itemID is compared with Title, so for
                                    // these items the caller's id is the title text.
                                    if (!string.IsNullOrEmpty(item.Title))
                                        return item.Title.Equals(itemID);
                                }
                            }
                            return false;
                        });
                        settingType = itemToRemovePDF.SettingType.ToString();
                        if (tempItemList.Remove(itemToRemovePDF))
                        {
                            CacheProviderRecommendation.GetCommonItemsLists(DataSource.DataProvider)[tab].Remove(itemToRemovePDF);
                            List<CommonItem> UnratedItems = tempItemList.Where(item => item.SubType.ToString().Equals(ContentSubType.Favorite.ToString())).ToList();
                            if (UnratedItems.Count() == 0)
                            {
                                Globals.CASessionInformation.ExpandContentType_Favorite = null;
                                Globals.CASessionInformation.ExpandSubContentType_Favorite = null;
                            }
                            isResetRequired = true;
                        }
                    }
                }
                #endregion
                #region SharePoint
                else if (itemType == ContentType.SharePoint.ToString())
                {

                    CommonItem itemToRemove = tempItemList.FirstOrDefault(item =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                            {
                                // Entries of this type are matched by UniqueId through a cast to
                                // SharepointItem.
                                if (!string.IsNullOrEmpty(((SharepointItem)item).UniqueId))
                                    return ((SharepointItem)item).UniqueId.Equals(itemID);
                            }
                        }
                        return false;
                    });
                    settingType = itemToRemove.SettingType.ToString();
                    if (tempItemList.Remove(itemToRemove))
                    {
                        CacheProviderRecommendation.GetCommonItemsLists(DataSource.DataProvider)[tab].Remove(itemToRemove);
                        List<CommonItem> UnratedItems = tempItemList.Where(item => item.SubType.ToString().Equals(ContentSubType.Favorite.ToString())).ToList();
                        if (UnratedItems.Count() == 0)
                        {
                            Globals.CASessionInformation.ExpandContentType_Favorite = null;
                            Globals.CASessionInformation.ExpandSubContentType_Favorite = null;
                        }
                        isResetRequired = true;
                    }
                }
                #endregion
                #region YammerPost
                else if (itemType == ContentType.YammerPost.ToString())
                {

                    CommonItem itemToRemove = tempItemList.FirstOrDefault(item =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                            {
                                // Here the full Link is compared, with no cutting at '#' as in the
                                // RSS branch.
                                if (!string.IsNullOrEmpty(((YammerItem)item).Link))
                                    return ((YammerItem)item).Link.Equals(itemID);
                            }
                        }
                        return false;
                    });
                    settingType = itemToRemove.SettingType.ToString();
                    if (tempItemList.Remove(itemToRemove))
                    {
                        CacheProviderRecommendation.GetCommonItemsLists(DataSource.DataProvider)[tab].Remove(itemToRemove);
                        List<CommonItem> UnratedItems = tempItemList.Where(item => item.SubType.ToString().Equals(ContentSubType.Favorite.ToString())).ToList();
                        if (UnratedItems.Count() == 0)
                        {
                            Globals.CASessionInformation.ExpandContentType_Favorite = null;
                            Globals.CASessionInformation.ExpandSubContentType_Favorite = null;
                        }
                        isResetRequired = true;
                    }
                }
                #endregion
                #region Project
                else if (itemType == ContentType.Project.ToString())
                {

                    CommonItem itemToRemove = tempItemList.FirstOrDefault(item =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                            {
                                // Projects are matched by ProjectID through a cast to ProjectItem.
                                if (!string.IsNullOrEmpty(((ProjectItem)item).ProjectID))
                                    return ((ProjectItem)item).ProjectID.Equals(itemID);
                            }
                        }
                        return false;
                    });
                    settingType = itemToRemove.SettingType.ToString();
                    if (tempItemList.Remove(itemToRemove))
                    {
                        CacheProviderRecommendation.GetCommonItemsLists(DataSource.DataProvider)[tab].Remove(itemToRemove);
                        List<CommonItem> UnratedItems = tempItemList.Where(item => item.SubType.ToString().Equals(ContentSubType.Favorite.ToString())).ToList();
                        if (UnratedItems.Count() == 0)
                        {
                            Globals.CASessionInformation.ExpandContentType_Favorite = null;
                            Globals.CASessionInformation.ExpandSubContentType_Favorite = null;
                        }
                        isResetRequired = true;
                    }
                }
                #endregion
                #region Asset
                else if (itemType == ContentType.Asset.ToString())
                {
                    CommonItem itemToRemove = tempItemList.FirstOrDefault(item =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                            {
                                // Assets are matched by AssetID through a cast to AssetItem.
                                if (!string.IsNullOrEmpty(((AssetItem)item).AssetID))
                                    return ((AssetItem)item).AssetID.Equals(itemID);
                            }
                        }
                        return false;
                    });
                    settingType = itemToRemove.SettingType.ToString();
                    if (tempItemList.Remove(itemToRemove))
                    {
                        CacheProviderRecommendation.GetCommonItemsLists(DataSource.DataProvider)[tab].Remove(itemToRemove);
                        List<CommonItem> UnratedItems = tempItemList.Where(item => item.SubType.ToString().Equals(ContentSubType.Favorite.ToString())).ToList();
                        if (UnratedItems.Count() == 0)
                        {
                            Globals.CASessionInformation.ExpandContentType_Favorite = null;
                            Globals.CASessionInformation.ExpandSubContentType_Favorite = null;
                        }
                        isResetRequired = true;
                    }
                }
                #endregion
                else
                {
                    // An unrecognised type removes nothing and skips the rebuild, yet the database
                    // call below is still queued with itemID as received.
                    Logger.Error("RemoveRecommended: Unknown Content Type");
                }
                // The rebuild happens only after a successful removal, so an unchanged list does
                // not recreate the reader.
                if (isResetRequired)
                {
                    // Looks for any remaining favorite whose StatusForRecommend is exactly "not
                    // viewed", compared case-sensitively.
                    var justRatedItem = (from item in tempItemList
                                         where item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()) && !string.IsNullOrEmpty(item.StatusForRecommend) && item.StatusForRecommend.Equals("not viewed")
                                         select item).FirstOrDefault();
                    // The red dot is only hidden here, never shown; if an unviewed favorite
                    // remains, its visibility is left as it was.
                    if (justRatedItem == null)
                    {
                        RedDotEnable = Visibility.Collapsed;
                    }
                    // The favorites reader is replaced rather than edited: the old instance is
                    // taken out and a new CAFeedReader is added under the same key.
                    if (CAFeedReaderInstances.Instances.ContainsKey(tab))
                    {
                        CAFeedReaderInstances.Instances.Remove(tab);
                    }
                    CAFeedReaderInstances.Instances.Add(tab, new CAFeedReader());
                    // The new reader is loaded from the shortened copy. The region, category,
                    // language, brand and course-level collections, ItemsCategory and the target
                    // CommonItemList are all read from the freshly created reader, not from the
                    // one it replaced.
                    CAFeedReaderInstances.Instances[tab].LoadCommonUrlDirectly(tempItemList,
                        CAFeedReaderInstances.Instances[tab].RegionCommonItems,
                        CAFeedReaderInstances.Instances[tab].CategoryCommonItems,
                        CAFeedReaderInstances.Instances[tab].LanguageCommonItems,
                        CAFeedReaderInstances.Instances[tab].BrandCommonItems,
                        CAFeedReaderInstances.Instances[tab].CourseLevelCommonItems,
                        CAFeedReaderInstances.Instances[tab].ItemsCategory,
                        CAFeedReaderInstances.Instances[tab].CommonItemList);
                }
                //thread to update remove recommended item to database
                Task.Run(() =>
                {
                    // This runs on a thread-pool thread without being awaited, so the handler
                    // continues at once and an exception here is not seen by the surrounding
                    // catch. It uses itemType, itemID and settingType as they stand after the
                    // branches above, and runs even when nothing was removed.
                    RecommendToOthersDatabase.RemoveRecommendedItem(itemType, itemID, UserDetails.UserId.ToString(), Globals.CASessionInformation.ProductId.ToString(), settingType);
                });
                // BeginInvoke queues the refresh onto the UI thread and returns immediately, so
                // the bound properties and the event below are touched on the dispatcher thread.
                // Its order relative to the database task is not fixed.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // With no network, the content area gets the no-network document and any
                    // StatusBarMessage listener gets the localized message with a null sender;
                    // otherwise the favorites tab is redrawn from the rebuilt reader.
                    if (!Utilities.IsNetworkAvailable(true))
                    {
                        GeneralTextToRender = BaseHtmlProvider.GetNoNetworkDocument();
                        // The null check skips raising the event when nothing is subscribed.
                        if (StatusBarMessage != null)
                        {
                            StatusBarMessage(null, Resources.Internet_Not_Available);
                        }
                    }
                    else UpdateCurrentUI(Constants.Feature_Favorite);
                }));
            }
            catch (Exception ex)
            {
                // The exception is logged with the handler name and not rethrown, so whoever
                // raised the event sees a normal return even when the removal failed.
                Logger.Error("ConnectAdvisorViewModel ScriptingHelper_RecommendRemoved", ex);

            }
        }
    }
}
