/*
 * Builds the signed-in user's favorites list from stored favorite records and turns each record's
 * JSON into a typed content item. GetMyFavoriteItems first asks FavoritesService for the records.
 * It falls back to MyFavoriteDatabase only when the service returns none, keyed by the lazily
 * cached UserDetails and the session product id. Each record is routed by its ItemType string and
 * filtered by the matching feature flag and channel setting in Globals.CASessionInformation. It is
 * then deserialized with Json.NET, stamped with the record's Id and the Favorite sub type, and
 * added unless an equal item is already present. Sharepoint items are also refreshed from the
 * plugin host before being added.
 */
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Client.Framework;
using System;
using System.Collections.Generic;
using Bentley.Connect.Advisor.Entity;
using Common.Logging;
using Newtonsoft.Json;
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Advisor.Entity.LearnModel;
using Bentley.Connect.Advisor.Entity.YouTubeModel;
using Bentley.Connect.Advisor.Business.Plugin;
using Bentley.Connect.Advisor.Business.Services;
using Bentley.Connect.Cloud.Interface;

namespace Bentley.Connect.Advisor.Business.DataManagers
{
    using Globals = Bentley.Connect.Advisor.Entity.Globals;
    public static class FavoritesDataManager
    {
        private static UserInfo userDetails = null;
        /// <summary>
        /// The user is looked up from the manager on first access. Because the backing field is
        /// static, the first non-null value is reused for the rest of the process.
        /// </summary>
        private static UserInfo UserDetails
        {
            get
            {
                if (Equals(userDetails, null))
                    userDetails = Manager.GetManager().UserManager.UserInfo;

                return userDetails;
            }
        }
        private static ILog Logger = LogManager.GetLogger(typeof(FavoritesDataManager));

        /// <summary>
        /// Get my favorite items of user
        /// </summary>
        /// <returns>Returns favorite items available to login user</returns>
        public static List<CommonItem> GetMyFavoriteItems()
        {
            // Declared outside the try so the catch can return whatever was collected before a
            // failure. An exception from any record, such as a deserialization error, ends the
            // whole loop rather than skipping only that record.
            List<CommonItem> favItems = new List<CommonItem>();
            List<FavoritesResponse> favoritesResponses = new List<FavoritesResponse>();
            try
            {
                favoritesResponses = FavoritesService.GetFavorites();
                // The local database is consulted only when the service returned zero records. If
                // the service returned any, local records are not merged in.
                if (favoritesResponses.Count <= 0)
                    favoritesResponses = MyFavoriteDatabase.GetFavoriteItems(UserDetails.UserId.ToString(), UserDetails.UserEmail, Globals.CASessionInformation.ProductId.ToString());

                foreach (var item in favoritesResponses)
                {
                    // Reset for each record. It stays null for records whose channel is switched
                    // off, and such records are simply not added.
                    CommonItem favItem = null;
                    // ItemType is compared against the enum member names, so a stored value must
                    // match the name exactly, including case.
                    if (item.ItemType == ContentType.Learn.ToString())
                    {
                        if (Globals.CASessionInformation.IsEnabledLearn && Globals.CASessionInformation.SessionComData.ShowLearnChannel)
                        {
                            favItem = JsonConvert.DeserializeObject<LearnItem>(item.ItemJsonString);
                            favItem.Id = item.Id;
                            favItem.SubType = ContentSubType.Favorite;
                            // Contains relies on CommonItem's equality, so a record equal to one
                            // already collected is dropped and the first occurrence wins.
                            if (!favItems.Contains(favItem))
                                favItems.Add(favItem);
                        }
                    }
                    else if (item.ItemType == ContentType.BentleyDevelopment.ToString() || item.ItemType == ContentType.Community.ToString() || item.ItemType == ContentType.SsitesDiscourse.ToString())
                    {
                        if (Globals.CASessionInformation.IsEnabledCommunities && Globals.CASessionInformation.SessionComData.ShowCommunitiesChannel)
                        {
                            favItem = JsonConvert.DeserializeObject<RSSItem>(item.ItemJsonString);
                            favItem.Id = item.Id;
                            favItem.SubType = ContentSubType.Favorite;
                            if (!favItems.Contains(favItem))
                                favItems.Add(favItem);
                        }
                    }
                    else if (item.ItemType == ContentType.YouTube.ToString())
                    {
                        if (Globals.CASessionInformation.IsEnabledYoutube && Globals.CASessionInformation.SessionComData.ShowYoutubeChannel)
                        {
                            favItem = JsonConvert.DeserializeObject<YouTubeItem>(item.ItemJsonString);
                            favItem.Id = item.Id;
                            favItem.SubType = ContentSubType.Favorite;
                            if (!favItems.Contains(favItem))
                                favItems.Add(favItem);
                        }
                    }
                    else if (item.ItemType == ContentType.Events.ToString())
                    {
                        if (Globals.CASessionInformation.IsEnabledEvents && Globals.CASessionInformation.SessionComData.ShowEventsChannel)
                        {
                            // A LiveCoursesItem favorite needs both the Events and the Learn
                            // channel enabled. Any other Events sub type becomes an EventItem and
                            // needs only the Events check.
                            if (item.ItemSubType == "LiveCoursesItem")
                            {
                                if (Globals.CASessionInformation.IsEnabledLearn && Globals.CASessionInformation.SessionComData.ShowLearnChannel)
                                {
                                    favItem = JsonConvert.DeserializeObject<LiveCoursesItem>(item.ItemJsonString);
                                    favItem.Id = item.Id;
                                    favItem.SubType = ContentSubType.Favorite;
                                    if (!favItems.Contains(favItem))
                                        favItems.Add(favItem);
                                }
                            }
                            else
                            {
                                favItem = JsonConvert.DeserializeObject<EventItem>(item.ItemJsonString);
                                favItem.Id = item.Id;
                                favItem.SubType = ContentSubType.Favorite;
                                if (!favItems.Contains(favItem))
                                    favItems.Add(favItem);
                            }
                        }
                    }
                    else if (item.ItemType == ContentType.Documents.ToString())
                    {
                        // Documents favorites are not gated by any session flag. A sub type of
                        // exactly "PDFItem" gives a PDFItem, and every other value, including
                        // null, is read as a CHMItem.
                        if (item.ItemSubType == "PDFItem")
                        {
                            favItem = JsonConvert.DeserializeObject<PDFItem>(item.ItemJsonString);
                            favItem.Id = item.Id;
                            favItem.SubType = ContentSubType.Favorite;
                            if (!favItems.Contains(favItem))
                                favItems.Add(favItem);
                        }
                        else
                        {
                            favItem = JsonConvert.DeserializeObject<CHMItem>(item.ItemJsonString);
                            favItem.Id = item.Id;
                            favItem.SubType = ContentSubType.Favorite;
                            if (!favItems.Contains(favItem))
                                favItems.Add(favItem);
                        }
                    }
                    else if (item.ItemType == ContentType.Sharepoint.ToString())
                    {
                        if (Globals.CASessionInformation.IsSharepoint && Globals.CASessionInformation.SessionComData.ShowSharepointChannel)
                        {
                            favItem = JsonConvert.DeserializeObject<SharepointItem>(item.ItemJsonString);
                            favItem.Id = item.Id;
                            favItem.SubType = ContentSubType.Favorite;
                            try
                            {
                                // Exactly one id goes into one of the two lists. Files whose
                                // FileType is "url" use the URL-based list, and everything else,
                                // including a null FileType, uses the unique-id list.
                                var uniqueIdList = new List<string>();
                                var urlBasedUidsList = new List<string>();
                                if (((SharepointItem)favItem).FileType != null && ((SharepointItem)favItem).FileType.Equals("url"))
                                    urlBasedUidsList.Add(((SharepointItem)favItem).UniqueId);
                                else
                                    uniqueIdList.Add(((SharepointItem)favItem).UniqueId);

                                var sharePointFileItems = PluginHostProviderCA.getItemsByUniqueId(uniqueIdList, urlBasedUidsList);
                                // Only the first returned item is used, and it overwrites
                                // Priority, Title and Description. A null or empty result keeps
                                // the values from the stored JSON.
                                if (sharePointFileItems != null && sharePointFileItems.Count > 0)
                                {
                                    ((SharepointItem)favItem).Priority = sharePointFileItems[0].Priority;
                                    favItem.Title = sharePointFileItems[0].Title;
                                    favItem.Description = sharePointFileItems[0].Description;
                                }
                            }
                            catch (Exception ex)
                            {
                                // A lookup failure is logged and swallowed so that the favorite is
                                // still added with its stored values.
                                Logger.Error("Error in getting items by unique id in Favorites updation", ex);
                            }

                            if (!favItems.Contains(favItem))
                                favItems.Add(favItem);
                        }
                    }
                    else if (item.ItemType == ContentType.YammerTrends.ToString())
                    {
                        if (Globals.CASessionInformation.IsYammer && Globals.CASessionInformation.SessionComData.ShowYammerChannel)
                        {
                            favItem = JsonConvert.DeserializeObject<YammerItem>(item.ItemJsonString);
                            favItem.Id = item.Id;
                            favItem.SubType = ContentSubType.Favorite;
                            if (!favItems.Contains(favItem))
                                favItems.Add(favItem);
                        }
                    }
                    else if (item.ItemType == ContentType.Projects.ToString())
                    {
                        if (Globals.CASessionInformation.IsEnabledProjects && Globals.CASessionInformation.SessionComData.ShowProjectsChannel)
                        {
                            favItem = JsonConvert.DeserializeObject<ProjectItem>(item.ItemJsonString);
                            favItem.Id = item.Id;
                            favItem.SubType = ContentSubType.Favorite;
                            if (!favItems.Contains(favItem))
                                favItems.Add(favItem);
                        }
                    }
                    else if (item.ItemType == ContentType.Assets.ToString())
                    {
                        if (Globals.CASessionInformation.IsEnabledAssets && Globals.CASessionInformation.SessionComData.ShowAssetsChannel)
                        {
                            favItem = JsonConvert.DeserializeObject<AssetItem>(item.ItemJsonString);
                            favItem.Id = item.Id;
                            favItem.SubType = ContentSubType.Favorite;
                            if (!favItems.Contains(favItem))
                                favItems.Add(favItem);
                        }
                    }
                    else
                    {
                        // Records of unrecognised types are logged and skipped without stopping
                        // the loop.
                        Logger.Error("GetMyFavorite: Unknown Content Type");
                    }
                }
                return favItems;
            }
            catch (Exception ex)
            {
                Logger.Error("execute GetMyFavoriteItems () in FavoriteDataManager.cs", ex);
                return favItems;
            }
        }
    }
}
