/*
 * Marks a favorited content item as viewed for recommendation purposes when the scripting helper
 * raises a recommend-update event. The event's item type picks one branch, and each branch finds
 * the matching Favorite-subtype item in the favorites feed using a key specific to that content
 * class. If the item's recommendation status is empty or already "viewed", the handler returns.
 * Otherwise it sets the status to "viewed", records the item's id, a subtype label, its setting
 * type and a JSON copy, and gives the matching entry in the recommendation cache the same status.
 * After a branch finishes, the database update is queued on a thread-pool task, and any exception
 * thrown before that point is logged and not rethrown.
 */
using Bentley.Connect.Advisor.UI.Common;
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.Entity.LearnModel;
using Bentley.Connect.Advisor.Entity.YouTubeModel;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.UI.EventArguments;
using Common.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.SmartAdvisor.UI;
using Newtonsoft.Json.Linq;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Bentley.Connect.Advisor.UI.Models;

namespace Bentley.Connect.Advisor.UI.ViewModels
{
    public partial class ConnectAdvisorViewModel : ViewModelBase
    {
        /// <summary>
        /// Reads only ItemType and ItemID from the event arguments. ItemType must equal the name of
        /// a ContentType member exactly, because each branch compares it with
        /// ContentType.X.ToString() using ordinal, case-sensitive string equality.
        /// </summary>
        private void ScriptingHelper_RecommendUpdate(object sender, RemoveFavoriteEventArgs e)
        {
            try
            {
                // The type string chooses the branch here and is also compared with each
                // candidate's Type.ToString(). A feed item is considered only when its enum name
                // matches this same text.
                string itemType = e.ItemType;
                string itemID = e.ItemID;
                // These four values are filled only by a branch that gets past its early-return
                // check. The unknown-type path returns before the database call, so these defaults
                // are never sent.
                string itemJsonString = string.Empty;
                string serviceDataID = string.Empty;
                string itemSubType = string.Empty;
                SettingType settingType = SettingType.Visible;

                // The log text names the database operation rather than this handler, which helps
                // when matching these lines with the database layer's own logging.
                Logger.Info("In UpdateRecommendedItem");
                Logger.Info("Item Type: " + itemType);
                Logger.Info("Item ID: " + itemID);

                // Both the live reader lookup and the recommendation cache lookup use this
                // favorites feature key, so only items in the favorites feed can be marked. A key
                // that is not in either dictionary throws, and the catch block below logs it.
                var feature = Constants.Feature_Favorite;
                // ToList copies the current item references into a new list, so later changes to
                // the feed's list do not affect the search. The items themselves are the same
                // objects the feed holds, so status changes made below are seen by the feed.
                var findItems = ConnectAdvisorReader.CAFeedReaderInstances.Instances[feature].CommonItemList.ToList();
                // Learn items are identified by CourseID, which the event passes as ItemID.
                if (itemType == ContentType.LearnItem.ToString())
                {
                    var findItem = findItems.FirstOrDefault(item =>
                     {
                         // The Type check runs before the cast, so the cast to LearnItem is
                         // applied only to items whose Type already names this content type.
                         if (item.Type.ToString().Equals(itemType))
                         {
                             if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                             {
                                 // Items with an empty CourseID are skipped, so an empty ItemID
                                 // can never match one of them.
                                 if (!string.IsNullOrEmpty(((LearnItem)item).CourseID))
                                 {
                                     return ((LearnItem)item).CourseID.Equals(itemID);
                                 }
                             }
                         }
                         return false;
                     });
                    // An empty status means the item is not flagged for recommendation, and
                    // "viewed" means it was already handled. Because the status is set before the
                    // database call is queued, a repeated event for the same item in this process
                    // makes no second database call.
                    if (string.IsNullOrEmpty(findItem.StatusForRecommend) || findItem.StatusForRecommend.Equals("viewed"))
                    {
                        return;
                    }
                    // The status is set on the object returned by FirstOrDefault, which is the
                    // same reference the feed's list holds, so the feed sees "viewed" at once.
                    findItem.StatusForRecommend = "viewed";
                    serviceDataID = findItem.Id;
                    itemSubType = "LearnItem";
                    settingType = findItem.SettingType;
                    // Serializing after the status change means the stored JSON already carries
                    // "viewed".
                    itemJsonString = JsonConvert.SerializeObject((LearnItem)findItem);
                    // The predicate repeats the feed search word for word so that the same item is
                    // found in the recommendation cache's list for the favorites feature.
                    var findCacheItem = CacheProviderRecommendation.GetCommonItemsLists()[feature].FirstOrDefault(item =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                            {
                                if (!string.IsNullOrEmpty(((LearnItem)item).CourseID))
                                {
                                    return ((LearnItem)item).CourseID.Equals(itemID);
                                }
                            }
                        }
                        return false;
                    });
                    // This gives the cache entry the same status as the feed item, so later reads
                    // from the cache also skip this item.
                    findCacheItem.StatusForRecommend = "viewed";
                }
                else if (itemType == ContentType.Article.ToString() ||
                         itemType == ContentType.MigrationHelper.ToString() ||
                         itemType == ContentType.ProjectPlanner.ToString())
                {
                    // Articles, migration helper items and project planner items share this
                    // branch. All are handled as RSSItem and matched by their link.
                    var findItem = findItems.FirstOrDefault(item =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                            {
                                if (!string.IsNullOrEmpty(((RSSItem)item).Link))
                                {
                                    // Only the text before the first '#' in the link is compared.
                                    // For example, a link "doc#intro" splits into "doc" and
                                    // "intro", so it matches ItemID "doc", while ItemID
                                    // "doc#intro" never matches.
                                    return ((RSSItem)item).Link.Split('#').FirstOrDefault().Equals(itemID);
                                }
                            }
                        }
                        return false;
                    });
                    if (string.IsNullOrEmpty(findItem.StatusForRecommend) || findItem.StatusForRecommend.Equals("viewed"))
                    {
                        return;
                    }
                    findItem.StatusForRecommend = "viewed";
                    serviceDataID = findItem.Id;
                    // The subtype label names the concrete class that was serialized, and it is
                    // passed to the database call together with the original item type.
                    itemSubType = "RSSItem";
                    settingType = findItem.SettingType;
                    itemJsonString = JsonConvert.SerializeObject((RSSItem)findItem);
                    var findCacheItem = CacheProviderRecommendation.GetCommonItemsLists()[feature].FirstOrDefault(item =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                            {
                                if (!string.IsNullOrEmpty(((RSSItem)item).Link))
                                {
                                    // The cache search uses the same rule, ignoring anything from
                                    // the first '#' on, so the same entry is found as in the feed.
                                    return ((RSSItem)item).Link.Split('#').FirstOrDefault().Equals(itemID);
                                }
                            }
                        }
                        return false;
                    });
                    findCacheItem.StatusForRecommend = "viewed";
                }
                else if (itemType == ContentType.YouTube.ToString())
                {
                    // YouTube items are matched by VideoId, and items with an empty VideoId are
                    // skipped.
                    var findItem = findItems.FirstOrDefault(item =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                            {
                                if (!string.IsNullOrEmpty(((YouTubeItem)item).VideoId))
                                {
                                    return ((YouTubeItem)item).VideoId.Equals(itemID);
                                }
                            }
                        }
                        return false;
                    });
                    if (string.IsNullOrEmpty(findItem.StatusForRecommend) || findItem.StatusForRecommend.Equals("viewed"))
                    {
                        return;
                    }
                    // The same steps follow as in the other branches: mark the item, capture its
                    // id, label and setting type, then serialize it.
                    findItem.StatusForRecommend = "viewed";
                    serviceDataID = findItem.Id;
                    itemSubType = "YouTubeItem";
                    settingType = findItem.SettingType;
                    itemJsonString = JsonConvert.SerializeObject((YouTubeItem)findItem);
                    var findCacheItem = CacheProviderRecommendation.GetCommonItemsLists()[feature].FirstOrDefault(item =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                            {
                                if (!string.IsNullOrEmpty(((YouTubeItem)item).VideoId))
                                {
                                    return ((YouTubeItem)item).VideoId.Equals(itemID);
                                }
                            }
                        }
                        return false;
                    });
                    // This keeps the cached YouTube entry's status the same as the feed item's.
                    findCacheItem.StatusForRecommend = "viewed";
                }
                else if (itemType == ContentType.EventItem.ToString())
                {
                    // For events, ItemID carries two parts, "link|dateText". The first part is the
                    // event link and the second is parsed by DateTime.Parse with the current
                    // culture. Text after a second '|' is ignored. A missing date part or an
                    // unparsable date throws, and the catch block logs it.
                    List<string> listTemp = itemID.Split('|').ToList();
                    // ItemID is replaced by the link part alone, so the database call below
                    // receives the link, not the combined string.
                    itemID = listTemp[0];
                    DateTime eventDate = DateTime.Parse(listTemp[1]);
                    // OfType limits the search to EventItem instances, so no cast is needed and
                    // items of other classes with the EventItem type are skipped here.
                    var findItem = findItems.OfType<EventItem>().FirstOrDefault(item =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                            {
                                if (!string.IsNullOrEmpty(item.EventLink) && item.EventLink.Equals(itemID))
                                {
                                    // DateTime.Equals compares ticks and ignores DateTimeKind, so
                                    // the parsed date must equal the item's Date to the tick for a
                                    // match.
                                    return DateTime.Equals(item.Date, eventDate);
                                }
                            }
                        }
                        return false;
                    });
                    // Items whose Type is EventItem may be LiveCoursesItem instances. When no
                    // EventItem matches the link and date, the else branch searches the live
                    // courses with the same key.
                    if (findItem != null)
                    {
                        if (string.IsNullOrEmpty(findItem.StatusForRecommend) || findItem.StatusForRecommend.Equals("viewed"))
                        {
                            return;
                        }
                        serviceDataID = findItem.Id;
                        findItem.StatusForRecommend = "viewed";
                        itemSubType = "EventItem";
                        settingType = findItem.SettingType;
                        itemJsonString = JsonConvert.SerializeObject((EventItem)findItem);
                        var findCacheItem = CacheProviderRecommendation.GetCommonItemsLists()[feature].OfType<EventItem>().FirstOrDefault(item =>
                        {
                            if (item.Type.ToString().Equals(itemType))
                            {
                                if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                                {
                                    if (!string.IsNullOrEmpty(item.EventLink) && item.EventLink.Equals(itemID))
                                    {
                                        return DateTime.Equals(item.Date, eventDate);
                                    }
                                }
                            }
                            return false;
                        });
                        findCacheItem.StatusForRecommend = "viewed";
                    }
                    else
                    {
                        // Live courses are matched on the same event link and exact date, and they
                        // must also carry the EventItem type.
                        var findItem1 = findItems.OfType<LiveCoursesItem>().FirstOrDefault(item =>
                        {
                            if (item.Type.ToString().Equals(itemType))
                            {
                                if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                                {
                                    if (!string.IsNullOrEmpty(item.EventLink) && item.EventLink.Equals(itemID))
                                    {
                                        return DateTime.Equals(item.Date, eventDate);
                                    }
                                }
                            }
                            return false;
                        });
                        if (string.IsNullOrEmpty(findItem1.StatusForRecommend) || findItem1.StatusForRecommend.Equals("viewed"))
                        {
                            return;
                        }
                        serviceDataID = findItem1.Id;
                        findItem1.StatusForRecommend = "viewed";
                        // The label records the concrete LiveCoursesItem class, while the item
                        // type passed to the database remains EventItem.
                        itemSubType = "LiveCoursesItem";
                        settingType = findItem1.SettingType;
                        itemJsonString = JsonConvert.SerializeObject((LiveCoursesItem)findItem1);
                        // OfType on the cache list mirrors the feed search, so only
                        // LiveCoursesItem entries with the same link and date are considered.
                        var findCacheItem = CacheProviderRecommendation.GetCommonItemsLists()[feature].OfType<LiveCoursesItem>().FirstOrDefault(item =>
                        {
                            if (item.Type.ToString().Equals(itemType))
                            {
                                if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                                {
                                    if (!string.IsNullOrEmpty(item.EventLink) && item.EventLink.Equals(itemID))
                                    {
                                        return DateTime.Equals(item.Date, eventDate);
                                    }
                                }
                            }
                            return false;
                        });
                        findCacheItem.StatusForRecommend = "viewed";
                    }
                }
                else if (itemType == ContentType.CHM.ToString())
                {
                    // CHM items are matched by URL. The first search covers only CHMItem
                    // instances, and a null result falls through to the PDF search below.
                    var findItem = findItems.OfType<CHMItem>().FirstOrDefault(item =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                            {
                                if (!string.IsNullOrEmpty(item.URL))
                                {
                                    return item.URL.Equals(itemID);
                                }
                            }
                        }
                        return false;
                    });
                    if (findItem != null)
                    {
                        // The same early return applies here: an empty or already "viewed" status
                        // stops the handler before any state or database change.
                        if (string.IsNullOrEmpty(findItem.StatusForRecommend) || findItem.StatusForRecommend.Equals("viewed"))
                        {
                            return;
                        }
                        serviceDataID = findItem.Id;
                        findItem.StatusForRecommend = "viewed";
                        itemSubType = "CHMItem";
                        settingType = findItem.SettingType;
                        itemJsonString = JsonConvert.SerializeObject((CHMItem)findItem);
                        // The cache lookup is filtered with OfType, so only CHMItem entries with
                        // the CHM type and Favorite subtype are searched.
                        var findCacheItem = CacheProviderRecommendation.GetCommonItemsLists()[feature].OfType<CHMItem>().FirstOrDefault(item =>
                        {
                            if (item.Type.ToString().Equals(itemType))
                            {
                                if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                                {
                                    if (!string.IsNullOrEmpty(((CHMItem)item).URL))
                                    {
                                        return ((CHMItem)item).URL.Equals(itemID);
                                    }
                                }
                            }
                            return false;
                        });
                        findCacheItem.StatusForRecommend = "viewed";
                    }
                    else
                    {
                        // When no CHMItem matches, the same ItemID is compared with the Title of
                        // PDFItem instances that carry the CHM type.
                        var findItem1 = findItems.OfType<PDFItem>().FirstOrDefault(item =>
                        {
                            if (item.Type.ToString().Equals(itemType))
                            {
                                if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                                {
                                    if (!string.IsNullOrEmpty(item.Title))
                                    {
                                        return item.Title.Equals(itemID);
                                    }
                                }
                            }
                            return false;
                        });
                        if (string.IsNullOrEmpty(findItem1.StatusForRecommend) || findItem1.StatusForRecommend.Equals("viewed"))
                        {
                            return;
                        }
                        serviceDataID = findItem1.Id;
                        findItem1.StatusForRecommend = "viewed";
                        // The PDFItem label tells the database layer which class the JSON was
                        // produced from, although the item type stays CHM.
                        itemSubType = "PDFItem";
                        settingType = findItem1.SettingType;
                        itemJsonString = JsonConvert.SerializeObject((PDFItem)findItem1);
                        // Searches only PDFItem entries that have the CHM type and Favorite subtype.
                        var findCacheItem = CacheProviderRecommendation.GetCommonItemsLists()[feature].OfType<PDFItem>().FirstOrDefault(item =>
                        {
                            if (item.Type.ToString().Equals(itemType))
                            {
                                if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                                {
                                    if (!string.IsNullOrEmpty(((PDFItem)item).Title))
                                    {
                                        return ((PDFItem)item).Title.Equals(itemID);
                                    }
                                }
                            }
                            return false;
                        });
                        findCacheItem.StatusForRecommend = "viewed";
                    }
                }
                else if (itemType == ContentType.Sharepoint.ToString())
                {
                    // SharePoint items are matched by UniqueId. As in the other branches that
                    // search without OfType, the cast assumes every item with this Type is a
                    // SharepointItem.
                    var findItem = findItems.FirstOrDefault(item =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                            {
                                if (!string.IsNullOrEmpty(((SharepointItem)item).UniqueId))
                                {
                                    return ((SharepointItem)item).UniqueId.Equals(itemID);
                                }
                            }
                        }
                        return false;
                    });
                    // The early return comes before any change, so an item that is not flagged
                    // leaves both the feed and the cache untouched.
                    if (string.IsNullOrEmpty(findItem.StatusForRecommend) || findItem.StatusForRecommend.Equals("viewed"))
                    {
                        return;
                    }
                    serviceDataID = findItem.Id;
                    findItem.StatusForRecommend = "viewed";
                    itemSubType = "SharepointItem";
                    settingType = findItem.SettingType;
                    itemJsonString = JsonConvert.SerializeObject((SharepointItem)findItem);
                    var findCacheItem = CacheProviderRecommendation.GetCommonItemsLists()[feature].FirstOrDefault(item =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                            {
                                if (!string.IsNullOrEmpty(((SharepointItem)item).UniqueId))
                                {
                                    return ((SharepointItem)item).UniqueId.Equals(itemID);
                                }
                            }
                        }
                        return false;
                    });
                    findCacheItem.StatusForRecommend = "viewed";
                }
                else if (itemType == ContentType.Yammer.ToString())
                {
                    // Yammer links are compared whole. Unlike the RSS branch, no '#' suffix is
                    // removed, so ItemID must equal the full link.
                    var findItem = findItems.FirstOrDefault(item =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                            {
                                if (!string.IsNullOrEmpty(((YammerItem)item).Link))
                                {
                                    return ((YammerItem)item).Link.Equals(itemID);
                                }
                            }
                        }
                        return false;
                    });
                    if (string.IsNullOrEmpty(findItem.StatusForRecommend) || findItem.StatusForRecommend.Equals("viewed"))
                    {
                        return;
                    }
                    serviceDataID = findItem.Id;
                    findItem.StatusForRecommend = "viewed";
                    itemSubType = "YammerItem";
                    settingType = findItem.SettingType;
                    itemJsonString = JsonConvert.SerializeObject((YammerItem)findItem);
                    // The cache search uses the same whole-link comparison, so the same entry is
                    // found as in the feed.
                    var findCacheItem = CacheProviderRecommendation.GetCommonItemsLists()[feature].FirstOrDefault(item =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                            {
                                if (!string.IsNullOrEmpty(((YammerItem)item).Link))
                                {
                                    return ((YammerItem)item).Link.Equals(itemID);
                                }
                            }
                        }
                        return false;
                    });
                    findCacheItem.StatusForRecommend = "viewed";
                }
                else if (itemType == ContentType.Project.ToString())
                {
                    // Project items are matched by ProjectID, and projects with an empty ProjectID
                    // are skipped.
                    var findItem = findItems.FirstOrDefault(item =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                            {
                                if (!string.IsNullOrEmpty(((ProjectItem)item).ProjectID))
                                {
                                    return ((ProjectItem)item).ProjectID.Equals(itemID);
                                }
                            }
                        }
                        return false;
                    });
                    if (string.IsNullOrEmpty(findItem.StatusForRecommend) || findItem.StatusForRecommend.Equals("viewed"))
                    {
                        return;
                    }
                    serviceDataID = findItem.Id;
                    findItem.StatusForRecommend = "viewed";
                    itemSubType = "ProjectItem";
                    settingType = findItem.SettingType;
                    itemJsonString = JsonConvert.SerializeObject((ProjectItem)findItem);
                    var findCacheItem = CacheProviderRecommendation.GetCommonItemsLists()[feature].FirstOrDefault(item =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                            {
                                if (!string.IsNullOrEmpty(((ProjectItem)item).ProjectID))
                                {
                                    return ((ProjectItem)item).ProjectID.Equals(itemID);
                                }
                            }
                        }
                        return false;
                    });
                    findCacheItem.StatusForRecommend = "viewed";
                }
                else if (itemType == ContentType.AssetItem.ToString())
                {
                    // Asset items are matched by AssetID, and assets with an empty AssetID are
                    // skipped.
                    var findItem = findItems.FirstOrDefault(item =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                            {
                                if (!string.IsNullOrEmpty(((AssetItem)item).AssetID))
                                {
                                    return ((AssetItem)item).AssetID.Equals(itemID);
                                }
                            }
                        }
                        return false;
                    });
                    if (string.IsNullOrEmpty(findItem.StatusForRecommend) || findItem.StatusForRecommend.Equals("viewed"))
                    {
                        return;
                    }
                    serviceDataID = findItem.Id;
                    findItem.StatusForRecommend = "viewed";
                    itemSubType = "AssetItem";
                    settingType = findItem.SettingType;
                    itemJsonString = JsonConvert.SerializeObject((AssetItem)findItem);
                    // As in every branch, the cache entry is found with the same predicate and
                    // marked after the feed item.
                    var findCacheItem = CacheProviderRecommendation.GetCommonItemsLists()[feature].FirstOrDefault(item =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()))
                            {
                                if (!string.IsNullOrEmpty(((AssetItem)item).AssetID))
                                {
                                    return ((AssetItem)item).AssetID.Equals(itemID);
                                }
                            }
                        }
                        return false;
                    });
                    findCacheItem.StatusForRecommend = "viewed";
                }
                else
                {
                    // An unrecognized type is only logged. The return skips the database task, so
                    // nothing is stored for it.
                    Logger.Error("UpdateRecommended: Unknown Content Type");
                    return;
                }

                // The database update runs on the thread pool and is not awaited, so this handler
                // returns without waiting for it. Exceptions raised inside the task do not reach
                // the catch block below.
                Task.Run(() =>
                {
                    // The lambda captures the local values set by the branch, but
                    // UserDetails.UserId and CASessionInformation.ProductId are read only when the
                    // task runs, not when it is queued.
                    RecommendToOthersDatabase.UpdateRecommendedItem(serviceDataID, itemJsonString, itemType, itemID, UserDetails.UserId.ToString(),
                        CASessionInformation.ProductId.ToString(), itemSubType, settingType);
                });

            }
            catch (Exception ex)
            {
                // Any failure in the lookups, casts, date parsing or dictionary access ends the
                // handler here. The exception is logged with its details and is not rethrown to
                // the event source.
                Logger.Error("Failed in ScriptingHelper_RecommendUpdate", ex);
            }
        }
    }
}
