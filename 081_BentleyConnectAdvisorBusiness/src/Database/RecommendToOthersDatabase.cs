/*
 * Stores, reads, updates and removes recommended items through Services.RecommendToOthersService,
 * and logs any exception instead of passing it to the caller. Reading fetches two stored sets, a
 * raw one and an encrypted one, and feeds both through AddToCommonItemsList into one shared list.
 * That method turns each stored JSON string into a typed item chosen by its item type. It drops
 * types whose feature or channel is switched off in Globals.CASessionInformation, and folds
 * duplicates into the first matching entry by joining their RecommendedBy names. Because the raw
 * set is read first, an encrypted duplicate always merges into an earlier entry, raw or encrypted.
 */
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Business.Helpers;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.LearnModel;
using Bentley.Connect.Advisor.Entity.YouTubeModel;
using Bentley.Connect.Cloud.Interface;
using Common.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.Connect.Advisor.Business.Database
{
    using Globals = Bentley.Connect.Advisor.Entity.Globals;
    public class RecommendToOthersDatabase
    {
        /// <summary>
        /// One static logger serves every method here, and developer-mode debug output goes to it
        /// as well.
        /// </summary>
        static ILog Logger = LogManager.GetLogger(typeof(RecommendToOthersDatabase));

        /// <summary>
        /// Passes every argument to SetRecommended and returns the id it gives back. On any
        /// exception the error is logged and string.Empty is returned, so an empty result can also
        /// mean the call failed.
        /// </summary>
        public static string InsertIntoRecommend(string itemType, string itemID, string userID, int productID, string itemJsonString, string itemSubType)
        {
            string id = string.Empty;
            try
            {
                id = Services.RecommendToOthersService.SetRecommended(itemType, itemID, userID, productID, itemJsonString, itemSubType);

                // The debug lines run only after the service call returns, so nothing is written
                // here when it throws. The full JSON string is logged as is.
                if (Globals.CASessionInformation.IsDeveloperMode)
                {
                    Logger.Debug("Writing item to Recommend Database");
                    Logger.Debug("ProductId = " + productID.ToString());
                    Logger.Debug("ItemType = " + itemType);
                    Logger.Debug("ItemID = " + itemID);
                    Logger.Debug("userID = " + userID);
                    Logger.Debug("ItemJsonString = " + itemJsonString);
                }

            }
            catch (Exception ex)
            {
                Logger.Error("Error occurred in RecommendToOthersDatabase InsertIntoRecommend", ex);
            }

            return id;
        }

        /// <summary>
        /// Builds one list from both stored sets. If the raw fetch throws, the encrypted set is
        /// never read and an empty list is returned. If the encrypted fetch throws, the raw items
        /// already merged are still returned.
        /// </summary>
        public static List<CommonItem> GetRecommendedItems()
        {
            List<CommonItem> commonItems = new List<CommonItem>();
            List<Entity.FavoritesResponse> recommendResponse = new List<Entity.FavoritesResponse>();

            try
            {
                recommendResponse = Services.RecommendToOthersService.GetRecommended(SettingType.Recommendation_Raw.ToString());
                // The raw set is added without decryption, and each item it produces is tagged
                // Recommendation_Raw.
                commonItems = AddToCommonItemsList(false, commonItems, recommendResponse, SettingType.Recommendation_Raw);

                // The encrypted set goes into the same list, so each of its items is checked
                // against items already collected. A match only extends that entry's RecommendedBy
                // and may update its status; the entry keeps the SettingType it was created with.
                recommendResponse = Services.RecommendToOthersService.GetRecommended(SettingType.Recommendation_Enc.ToString());
                commonItems = AddToCommonItemsList(true, commonItems, recommendResponse, SettingType.Recommendation_Enc);
            }
            catch (Exception ex)
            {
                Logger.Error("Failed in GetRecommended items", ex);
            }

            return commonItems;
        }

        /// <summary>
        /// Adds to the passed list in place and returns that same list. Any exception, such as
        /// malformed JSON or a null Title or Description in a compared field, ends the whole loop
        /// through the outer catch. Items added before that point stay in the list.
        /// </summary>
        public static List<CommonItem> AddToCommonItemsList(bool isEncrypted, List<CommonItem> commonItems, List<FavoritesResponse> recommendResponse, SettingType settingType)
        {
            try
            {
                foreach (FavoritesResponse favorite in recommendResponse)
                {
                    string itemType = favorite.ItemType;
                    // Decryption happens only for the encrypted set. An empty or null string after
                    // this step is skipped, so the item never reaches deserialization.
                    string itemJsonString = isEncrypted ? EncryptDecryptHelper.Decrypt(favorite.ItemJsonString) : favorite.ItemJsonString;

                    if (string.IsNullOrEmpty(itemJsonString))
                        continue;

                    // The sub type is read for every record but only the Events branch uses it.
                    string itemSubType = favorite.ItemSubType;
                    // Item types are matched by exact, case-sensitive comparison with the enum
                    // member names.
                    if (itemType == ContentType.Learn.ToString())
                    {
                        // Learn records are kept only when the feature is enabled and its channel
                        // is shown. Otherwise they are dropped with no log entry, and every other
                        // branch gates its type the same way.
                        if (Globals.CASessionInformation.IsEnabledLearn && Globals.CASessionInformation.SessionComData.ShowLearnChannel)
                        {
                            LearnItem litem = JsonConvert.DeserializeObject<LearnItem>(itemJsonString);
                            // The stored record's Id replaces any id in the JSON, and every item
                            // is marked for the home-page carousel with the set it came from.
                            litem.Id = favorite.Id;
                            litem.SubType = ContentSubType.HPCarousel;
                            litem.SettingType = settingType;

                            // Learn items match on title, compared after ToLower, and on CourseID,
                            // so two courses with the same title stay apart.
                            LearnItem existingItem = (LearnItem)commonItems.Find(i => i.Type == ContentType.Learn && (i.Title.ToLower() == litem.Title.ToLower()) && ((LearnItem)i).CourseID == litem.CourseID);
                            if (existingItem != null && existingItem.CourseID == litem.CourseID)
                            {
                                // Contains checks for a substring of the joined name string. For
                                // example, with "Ann, Bob" stored, a new "Bob" is not added again.
                                if (!existingItem.RecommendedBy.Contains(litem.RecommendedBy))
                                {
                                    // Names are joined with a comma and space, so "Ann" plus "Bob"
                                    // gives "Ann, Bob".
                                    existingItem.RecommendedBy = existingItem.RecommendedBy + ", " + litem.RecommendedBy;
                                    // For Learn items the status is copied only when a new name
                                    // was appended. A "viewed" status from a recommender already
                                    // listed is therefore ignored here, unlike in the other
                                    // branches.
                                    if (!string.IsNullOrEmpty(litem.StatusForRecommend) && litem.StatusForRecommend.ToLower().Equals("viewed"))
                                        existingItem.StatusForRecommend = litem.StatusForRecommend;
                                }
                            }
                            else
                            {
                                // No earlier Learn item matched, so this one becomes a new entry
                                // in the list.
                                commonItems.Add(litem);
                            }
                        }
                    }
                    else if (itemType == ContentType.BlogPost.ToString() || itemType == ContentType.News.ToString() || itemType == ContentType.Community.ToString())
                    {
                        // Blog posts, news and community posts all become RSSItem objects and
                        // share one feature flag and one channel flag.
                        if (Globals.CASessionInformation.IsEnabledCommunities && Globals.CASessionInformation.SessionComData.ShowCommunitiesChannel)
                        {
                            RSSItem litem = JsonConvert.DeserializeObject<RSSItem>(itemJsonString);
                            litem.Id = favorite.Id;
                            litem.SubType = ContentSubType.HPCarousel;
                            litem.SettingType = settingType;

                            // Matching is by title alone, among the RSS items already collected.
                            if (!commonItems.Exists(x => x is RSSItem && x.Title.ToLower() == litem.Title.ToLower()))
								commonItems.Add(litem);
							else
							{
                                // This Find uses the same test as the Exists check above, so an
                                // entry is always found here.
                                RSSItem existingItem = (RSSItem)commonItems.Find(i => i is RSSItem && i.Title.ToLower() == litem.Title.ToLower());
                                if (!existingItem.RecommendedBy.Contains(litem.RecommendedBy))
                                    existingItem.RecommendedBy = existingItem.RecommendedBy + ", " + litem.RecommendedBy;
								// In this and the following branches, a "viewed" status in any
								// letter case is copied whether or not a name was appended. A
								// later status that is not "viewed" never overwrites it, so once
								// viewed, an entry stays viewed.
								if (!string.IsNullOrEmpty(litem.StatusForRecommend) && litem.StatusForRecommend.ToLower().Equals("viewed") )
									existingItem.StatusForRecommend = litem.StatusForRecommend;
							}
						}
                    }
                    else if (itemType == ContentType.Youtube.ToString())
                    {
                        // YouTube records need both the YouTube feature and its channel to be on.
                        if (Globals.CASessionInformation.IsEnabledYoutube && Globals.CASessionInformation.SessionComData.ShowYoutubeChannel)
                        {
                            YouTubeItem litem = JsonConvert.DeserializeObject<YouTubeItem>(itemJsonString);
                            litem.Id = favorite.Id;
                            litem.SubType = ContentSubType.HPCarousel;
                            litem.SettingType = settingType;

                            // YouTube items merge on title alone, compared in lower case, among
                            // earlier YouTube items.
                            if (!commonItems.Exists(x => x is YouTubeItem && x.Title.ToLower() == litem.Title.ToLower()))
                                commonItems.Add(litem);
                            else
                            {
                                YouTubeItem existingItem = (YouTubeItem)commonItems.Find(i => i is YouTubeItem && i.Title.ToLower() == litem.Title.ToLower());
                                if (!existingItem.RecommendedBy.Contains(litem.RecommendedBy))
                                    existingItem.RecommendedBy = existingItem.RecommendedBy + ", " + litem.RecommendedBy;
                                if (!string.IsNullOrEmpty(litem.StatusForRecommend) && litem.StatusForRecommend.ToLower().Equals("viewed"))
                                    existingItem.StatusForRecommend = litem.StatusForRecommend;
                            }
						}
                    }
                    else if (itemType == ContentType.SharePoint.ToString())
                    {
                        // SharePoint records are gated by IsSharepoint and the SharePoint channel
                        // flag.
                        if (Globals.CASessionInformation.IsSharepoint && Globals.CASessionInformation.SessionComData.ShowSharepointChannel)
                        {
                            Entity.SharepointItem litem = JsonConvert.DeserializeObject<Entity.SharepointItem>(itemJsonString);
                            litem.Id = favorite.Id;
                            litem.SubType = ContentSubType.HPCarousel;
                            litem.SettingType = settingType;

                            try
                            {
                                // Exactly one of these two lists receives the item's UniqueId,
                                // according to its file type, before both go to the lookup.
                                List<string> list = new List<string>();
                                List<string> urlList = new List<string>();

                                // Only the exact lower-case value "url" counts as a link. A null
                                // or other FileType goes into the first list.
                                if (litem.FileType != null && litem.FileType.Equals("url"))
                                    urlList.Add(litem.UniqueId);
                                else
                                    list.Add(litem.UniqueId);

                                // The lookup refreshes Priority, Title and Description from its
                                // first result. If it throws, or returns null or nothing, the
                                // values from the stored JSON remain and the item is still
                                // processed.
                                List<PluginContract.CAProperties> cAProperties = Plugin.PluginHostProviderCA.getItemsByUniqueId(list, urlList);
                                if (cAProperties != null && cAProperties.Count > 0)
                                {
                                    litem.Priority = cAProperties[0].Priority;
                                    litem.Title = cAProperties[0].Title;
                                    litem.Description = cAProperties[0].Description;
                                }
                            }
                            catch (Exception ex) {
                                Logger.Error("Error in getting items by unique id in Favorites updation", ex);
                            }

                            // Duplicate matching uses the title after the lookup refresh, so two
                            // records whose stored titles differ can still merge.
                            if (!commonItems.Exists(x => x is Entity.SharepointItem && x.Title.ToLower() == litem.Title.ToLower()))
                                commonItems.Add(litem);
                            else
                            {
                                Entity.SharepointItem existingItem = (Entity.SharepointItem)commonItems.Find(i => i is Entity.SharepointItem && i.Title.ToLower() == litem.Title.ToLower());
                                if (!existingItem.RecommendedBy.Contains(litem.RecommendedBy))
                                    existingItem.RecommendedBy = existingItem.RecommendedBy + ", " + litem.RecommendedBy;
                                if (!string.IsNullOrEmpty(litem.StatusForRecommend) && litem.StatusForRecommend.ToLower().Equals("viewed"))
                                    existingItem.StatusForRecommend = litem.StatusForRecommend;
                            }
						}
                    }
                    else if (itemType == ContentType.Yammer.ToString())
                    {
                        // Yammer records need both the Yammer flag and its channel to be on.
                        if (Globals.CASessionInformation.IsYammer && Globals.CASessionInformation.SessionComData.ShowYammerChannel)
                        {
                            YammerItem litem = JsonConvert.DeserializeObject<YammerItem>(itemJsonString);
                            litem.Id = favorite.Id;
                            litem.SubType = ContentSubType.HPCarousel;
                            litem.SettingType = settingType;

                            // Yammer items merge only when both title and description match,
                            // compared in lower case.
                            if (!commonItems.Exists(x => x is YammerItem && x.Title.ToLower() == litem.Title.ToLower() && x.Description.ToLower() == litem.Description.ToLower()))
                                commonItems.Add(litem);
                            else
                            {
                                YammerItem existingItem = (YammerItem)commonItems.Find(i => i is YammerItem && i.Title.ToLower() == litem.Title.ToLower() && i.Description.ToLower() == litem.Description.ToLower());
                                if (!existingItem.RecommendedBy.Contains(litem.RecommendedBy))
                                    existingItem.RecommendedBy = existingItem.RecommendedBy + ", " + litem.RecommendedBy;
                                if (!string.IsNullOrEmpty(litem.StatusForRecommend) && litem.StatusForRecommend.ToLower().Equals("viewed"))
                                    existingItem.StatusForRecommend = litem.StatusForRecommend;
                            }
						}
                    }
                    else if (itemType == ContentType.Events.ToString())
                    {
                        // Both event kinds need Events enabled and its channel shown.
                        if (Globals.CASessionInformation.IsEnabledEvents && Globals.CASessionInformation.SessionComData.ShowEventsChannel)
                        {
                            // The sub type must equal "LiveCoursesItem" exactly. Any other value,
                            // including null, is treated as an ordinary event.
                            if (itemSubType == "LiveCoursesItem")
                            {
                                // Live courses also need Learn enabled and shown, so with Events
                                // on and Learn off they are dropped.
                                if (Globals.CASessionInformation.IsEnabledLearn && Globals.CASessionInformation.SessionComData.ShowLearnChannel)
                                {
                                    LiveCoursesItem litem = JsonConvert.DeserializeObject<LiveCoursesItem>(itemJsonString);
                                    litem.Id = favorite.Id;
                                    litem.SubType = ContentSubType.HPCarousel;
                                    litem.SettingType = settingType;
                                    // Events merge only when both title and date match, so the
                                    // same title on another date shows as a separate item. Only
                                    // earlier items of the same class are compared.
                                    if (!commonItems.Exists(x => x is LiveCoursesItem && x.Title.ToLower() == litem.Title.ToLower() && DateTime.Equals(((LiveCoursesItem)x).Date, litem.Date)))
                                        commonItems.Add(litem);
                                    else
                                    {
                                        LiveCoursesItem existingItem = (LiveCoursesItem)commonItems.Find(i => i is LiveCoursesItem && i.Title.ToLower() == litem.Title.ToLower() && DateTime.Equals(((LiveCoursesItem)i).Date, litem.Date));
                                        if (!existingItem.RecommendedBy.Contains(litem.RecommendedBy))
                                            existingItem.RecommendedBy = existingItem.RecommendedBy + ", " + litem.RecommendedBy;
                                        if (!string.IsNullOrEmpty(litem.StatusForRecommend) && litem.StatusForRecommend.ToLower().Equals("viewed"))
                                            existingItem.StatusForRecommend = litem.StatusForRecommend;
                                    }
								}
                            }
                            else
                            {
                                // Every Events record whose sub type isn't "LiveCoursesItem" is
                                // deserialized as an EventItem.
                                EventItem litem = JsonConvert.DeserializeObject<EventItem>(itemJsonString);
                                litem.Id = favorite.Id;
                                litem.SubType = ContentSubType.HPCarousel;
                                litem.SettingType = settingType;
                                // DateTime.Equals compares the exact time value. Two events titled
                                // the same at 10:00 and 14:00 on one day therefore stay as two
                                // entries.
                                if (!commonItems.Exists(x => x is EventItem && x.Title.ToLower() == litem.Title.ToLower() && DateTime.Equals(((EventItem)x).Date, litem.Date)))
                                    commonItems.Add(litem);
                                else
                                {
                                    EventItem existingItem = (EventItem)commonItems.Find(i => i is EventItem && i.Title.ToLower() == litem.Title.ToLower() && DateTime.Equals(((EventItem)i).Date, litem.Date));
                                    if (!existingItem.RecommendedBy.Contains(litem.RecommendedBy))
                                        existingItem.RecommendedBy = existingItem.RecommendedBy + ", " + litem.RecommendedBy;
                                    if (!string.IsNullOrEmpty(litem.StatusForRecommend) && litem.StatusForRecommend.ToLower().Equals("viewed"))
                                        existingItem.StatusForRecommend = litem.StatusForRecommend;
                                }
                            }
						}
                    }
                    else if (itemType == ContentType.Projects.ToString())
                    {
                        // Project records need both the Projects feature and its channel to be on.
                        if (Globals.CASessionInformation.IsEnabledProjects && Globals.CASessionInformation.SessionComData.ShowProjectsChannel)
                        {
                            ProjectItem litem = JsonConvert.DeserializeObject<ProjectItem>(itemJsonString);
                            litem.Id = favorite.Id;
                            litem.SubType = ContentSubType.HPCarousel;
                            litem.SettingType = settingType;

                            // Projects merge on title plus description, compared in lower case.
                            if (!commonItems.Exists(x => x is ProjectItem && x.Title.ToLower() == litem.Title.ToLower() && x.Description.ToLower() == litem.Description.ToLower()))
                                commonItems.Add(litem);
                            else
                            {
                                ProjectItem existingItem = (ProjectItem)commonItems.Find(i => i is ProjectItem && i.Title.ToLower() == litem.Title.ToLower() && i.Description.ToLower() == litem.Description.ToLower());
                                if (!existingItem.RecommendedBy.Contains(litem.RecommendedBy))
                                    existingItem.RecommendedBy = existingItem.RecommendedBy + ", " + litem.RecommendedBy;
                                if (!string.IsNullOrEmpty(litem.StatusForRecommend) && litem.StatusForRecommend.ToLower().Equals("viewed"))
                                    existingItem.StatusForRecommend = litem.StatusForRecommend;
                            }
						}
                    }
                    else if (itemType == ContentType.Assets.ToString())
                    {
                        // Asset records need both the Assets feature and its channel to be on.
                        if (Globals.CASessionInformation.IsEnabledAssets && Globals.CASessionInformation.SessionComData.ShowAssetsChannel)
                        {
                            AssetItem litem = JsonConvert.DeserializeObject<AssetItem>(itemJsonString);
                            litem.Id = favorite.Id;
                            litem.SubType = ContentSubType.HPCarousel;
                            litem.SettingType = settingType;

                            // Assets merge on title plus description, compared in lower case.
                            if (!commonItems.Exists(x => x is AssetItem && x.Title.ToLower() == litem.Title.ToLower() && x.Description.ToLower() == litem.Description.ToLower()))
                                commonItems.Add(litem);
                            else
                            {
                                AssetItem existingItem = (AssetItem)commonItems.Find(i => i is AssetItem && i.Title.ToLower() == litem.Title.ToLower() && i.Description.ToLower() == litem.Description.ToLower());
                                if (!existingItem.RecommendedBy.Contains(litem.RecommendedBy))
                                    existingItem.RecommendedBy = existingItem.RecommendedBy + ", " + litem.RecommendedBy;
                                if (!string.IsNullOrEmpty(litem.StatusForRecommend) && litem.StatusForRecommend.ToLower().Equals("viewed"))
                                    existingItem.StatusForRecommend = litem.StatusForRecommend;
                            }
						}
                    }
                    else
                    {
                        // A record of any other type is logged and skipped, and the loop moves on
                        // to the next record.
                        Logger.Error("GetRecommendedItems: Unknown Content Type");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Failed in AddToCommonItemsList", ex);
            }

            return commonItems;
        }

        /// <summary>
        /// productID is not passed to the service; it appears only in the debug log. Any exception
        /// is logged and swallowed, so the caller gets no sign that the removal failed.
        /// </summary>
        public static void RemoveRecommendedItem(string itemType, string itemID, string userID, string productID, string settingType)
        {
            try
            {
                Services.RecommendToOthersService.RemoveRecommended(itemType, itemID, userID, settingType);

                if (Globals.CASessionInformation.IsDeveloperMode)
                {
                    Logger.Debug("Removing item from Favorite Database");
                    Logger.Debug("ProductId = " + productID.ToString());
                    Logger.Debug("ItemType = " + itemType);
                    Logger.Debug("ItemID = " + itemID);
                    Logger.Debug("userID = " + userID);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("RecommendToOthersDatabase RemoveRecommendedItem", ex);
            }
        }

        /// <summary>
        /// Forwards every argument, including the stored record id, to UpdateRecommended. Failures
        /// are logged and swallowed just as in the removal method.
        /// </summary>
        public static void UpdateRecommendedItem(string id, string itemJsonString, string itemType, string itemID, string userID, string productID, string itemSubType, SettingType settingType)
        {
            try
            {
                Services.RecommendToOthersService.UpdateRecommended(id, itemJsonString, itemType, itemID, userID, productID, itemSubType, settingType);
                if (Globals.CASessionInformation.IsDeveloperMode)
                {
                    Logger.Debug("Removing item from Favorite Database");
                    Logger.Debug("ProductId = " + productID.ToString());
                    Logger.Debug("ItemType = " + itemType);
                    Logger.Debug("ItemID = " + itemID);
                    Logger.Debug("userID = " + userID);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Failed in UpdateRecommendedItem", ex);
            }
        }
    }
}
