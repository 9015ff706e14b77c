/*
 * Adds and removes user favorites across three stores kept side by side: the in-memory feed reader
 * registered under the favorites feature name, the recommendation cache list for the CAPI data
 * source, and a favorites database table. WriteToFavorite finds the chosen item in a source
 * feature's reader by a per-content-type key, re-tags the object returned by Clone as a favorite,
 * and stops if the favorites reader already holds a match. Otherwise it adds the object to that
 * reader at once, then inserts it into the database and the cache on a background task.
 * RemoveFavorite removes the match from a list copy and from the cache, rebuilds the favorites
 * reader from the copy, and deletes the database row on a background task. Both methods record a
 * feature-tracking event first, compare itemType against ContentType enum names, and log any
 * exception thrown on the calling thread.
 */
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity.LearnModel;
using Bentley.Connect.Advisor.Entity.YouTubeModel;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Common.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows;

namespace Bentley.Connect.Advisor.UI.Helpers
{
    using Bentley.Connect.Advisor.Business.Database;
    using Bentley.Connect.Advisor.Business.FeatureTracking;
    /// <summary>
    /// Every member is static, so the cached user details and the logger are shared by all calls,
    /// whichever thread makes them.
    /// </summary>
    internal class FavoritesEventHandler
    {
        /// <summary>
        /// Lazily fetches the user info from the client framework manager and keeps it in
        /// userDetails. Every read in this class happens inside a Task.Run lambda, so the first
        /// fetch runs on a thread-pool thread.
        /// </summary>
        private static Bentley.Connect.Client.Framework.UserInfo UserDetails
        {
            get
            {
                // Only a null cache triggers the lookup. If the manager itself returns null, the
                // next read asks again. Once a non-null value is stored, nothing in this class
                // resets it.
                if (userDetails == null)
                {
                    // The manager is reached through GetManager on every lookup. Only the
                    // resulting UserInfo is kept, not the manager.
                    userDetails = Client.Framework.Manager.GetManager().UserManager.UserInfo;
                }
                return userDetails;
            }
        }

        /// <summary>
        /// Both methods log their entry parameters at Info level and log their caught exceptions at
        /// Error level.
        /// </summary>
        private static ILog Logger = LogManager.GetLogger(typeof(FavoritesEventHandler));
        /// <summary>
        /// Starts null, so the first read of UserDetails performs the fetch.
        /// </summary>
        private static Client.Framework.UserInfo userDetails = null;
        /// <summary>
        /// Write entity to the database as a Favorite
        /// </summary>
        /// <param name="selectedFeature"></param>
        /// <param name="itemType"></param>
        public static void WriteToFavorite(string itemType, string itemID, string selectedFeature)
        {
            // itemType must be a ContentType enum name, and selectedFeature is the key of the
            // reader that currently shows the item. itemID carries that type's key: CourseID for
            // Learn, Link before the first '#' for the three RSS types, VideoId for YouTube,
            // "link|date" for Event, URL or Title for CHM, UniqueId for More, Link for Yammer,
            // ProjectID for ProjectWeb and AssetID for Asset. The lambdas run after this method
            // may have returned, so the catch below never sees their exceptions.
            try
            {
                Logger.Info("In WriteToFavorite");
                Logger.Info("Item Type: " + itemType);
                // For events this still logs the whole "link|date" text, because the split happens
                // further down.
                Logger.Info("Item ID: " + itemID);

                // Tracking fires only for a non-empty itemType, and it runs before any lookup. A
                // click that later returns as a duplicate, or fails with an exception, is still
                // recorded as AddToFavoritesClicked.
                if (!String.IsNullOrEmpty(itemType))
                {
                    // The ItemType and ItemId pairs are passed as received. For events, ItemId is
                    // the unsplit "link|date" text.
                    List<KeyValuePair<string, string>> markFeatureCompKeyValue = new List<KeyValuePair<string, string>>();
                    markFeatureCompKeyValue.Add(new KeyValuePair<string, string>("ItemType", itemType));
                    markFeatureCompKeyValue.Add(new KeyValuePair<string, string>("ItemId", itemID));
                    FeatureTrackingAPIWrapper.MarkFeature(markFeatureCompKeyValue, FeatureTrackingAPIWrapper.AddToFavoritesClicked);// Marking feature based on Operation
                }

                // Every branch reads its duplicate check from, and writes into, the reader and
                // cache list stored under this key. selectedFeature is only the place the original
                // item is looked up.
                string favoriteFeature = Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_Favorite;
                // Captured by every background lambda below. Only one branch runs per call, so
                // only one task writes this variable, and that same task reads it right after its
                // insert returns.
                string favoritesDataID = string.Empty;

                // When selectedFeature is empty, nothing runs beyond the tracking call and nothing
                // is logged. An empty itemType with a non-empty selectedFeature falls through
                // every comparison to the unknown-type log.
                if (!String.IsNullOrEmpty(selectedFeature))
                {
                    // The comparison is an ordinal, case-sensitive string equality with the enum
                    // member name, here "Learn". A string with different casing ends up in the
                    // unknown-type branch.
                    if (itemType == ContentType.Learn.ToString()) //Learn
                    {
                        // The Type test comes first, so the LearnItem cast applies only to items
                        // whose Type name equals itemType. The first item whose non-empty CourseID
                        // equals itemID wins. With no match, temp is null and the Clone call below
                        // throws into the outer catch, so nothing is stored.
                        CommonItem temp = ConnectAdvisorReader.CAFeedReaderInstances.Instances[selectedFeature].CommonItemList.FirstOrDefault(item => item.Type.ToString().Equals(itemType) && !string.IsNullOrEmpty(((LearnItem)item).CourseID) && ((LearnItem)item).CourseID.Equals(itemID));
                        // The object returned by Clone is what gets re-tagged, not the item found
                        // in the source reader. That object becomes a Favorite with no
                        // recommender.
                        CommonItem newCommonItem = (CommonItem)temp.Clone();
                        newCommonItem.SubType = ContentSubType.Favorite;
                        newCommonItem.RecommendedBy = string.Empty;
                        newCommonItem.RecommendedByUserID = string.Empty;

                        // Matches on the same Type, SubType Favorite and equal CourseID. Type and
                        // SubType are compared before the cast, so only Learn favorites are cast
                        // to LearnItem.
                        CommonItem exists = ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CommonItemList.FirstOrDefault(item => item.Type == newCommonItem.Type && item.SubType == newCommonItem.SubType && string.Equals(((LearnItem)item).CourseID, ((LearnItem)newCommonItem).CourseID));
                        // Returning here skips the reader add, the database insert and the cache
                        // add. The tracking event above has already been sent.
                        if (exists != null) return; // This is already a favorite

                        // Serialized on the calling thread before the task starts. The stored JSON
                        // therefore holds the clone's state as it is now: Favorite SubType,
                        // cleared recommender fields and the Id it had before any database id is
                        // assigned.
                        string strLearnItem = JsonConvert.SerializeObject(((LearnItem)newCommonItem));
                        // The favorites reader's own region, category, language, brand,
                        // course-level, item-category and item lists are passed back into its
                        // AddCommonItem. The favorite is added in memory before the database
                        // insert has even started.
                        ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].AddCommonItem(newCommonItem, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].RegionCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CategoryCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].LanguageCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].BrandCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CourseLevelCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].ItemsCategory, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CommonItemList);

                        //This takes longer for now so called Task to make it asynchronous
                        Task.Run(() =>
                        {
                            // The insert receives the type name, the raw key, the user id as text,
                            // the product id parsed to int, the JSON and the class tag
                            // "LearnItem". ProductId is turned into text and then parsed, so text
                            // that is not an integer throws inside the task.
                            favoritesDataID = MyFavoriteDatabase.InsertIntoFavorite(itemType, itemID, UserDetails.UserId.ToString(), int.Parse(Entity.Globals.CASessionInformation.ProductId.ToString()), strLearnItem, "LearnItem");
                            // An empty return leaves the clone's Id as it was. Otherwise the
                            // database id replaces it before the clone is added to the cache,
                            // which is the Id RemoveFavorite later reads back.
                            if (!string.IsNullOrEmpty(favoritesDataID)) newCommonItem.Id = favoritesDataID;
                            // The clone object itself is added to the favorites list of the CAPI
                            // cache, from the background thread and only after the insert call
                            // returns.
                            CacheProviderRecommendation.GetCommonItemsLists(DataSource.CAPI)[favoriteFeature].Add(newCommonItem); //Since we cache in CAPI, we need to add the data in the cache									
                        });
                    }
                    else if (itemType == ContentType.Content.ToString() || itemType == ContentType.NewsHeadLines.ToString() || itemType == ContentType.NewsHeadLines_STG.ToString())//Featured Resources or News Headline(Regular or Stg)
                    {
                        // Links are compared up to the first '#'. A stored Link "page#part" splits
                        // into "page" and "part", so itemID "page" matches it; a Link with no '#'
                        // is compared whole. This one branch serves Content, NewsHeadLines and
                        // NewsHeadLines_STG, and each item is matched against its own Type name.
                        CommonItem temp = ConnectAdvisorReader.CAFeedReaderInstances.Instances[selectedFeature].CommonItemList.FirstOrDefault(item => item.Type.ToString().Equals(itemType) && !string.IsNullOrEmpty(((RSSItem)item).Link) && ((RSSItem)item).Link.Split('#').FirstOrDefault().Equals(itemID));
                        // As in the other branches, a missing match leaves temp null and Clone
                        // throws into the outer catch.
                        CommonItem newCommonItem = (CommonItem)temp.Clone();
                        newCommonItem.SubType = ContentSubType.Favorite;
                        newCommonItem.RecommendedBy = string.Empty;
                        newCommonItem.RecommendedByUserID = string.Empty;

                        // Both sides are cut at '#', so favorites whose links are "page#a" and
                        // "page#b" count as the same entry and the second is skipped.
                        CommonItem exists = ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CommonItemList.FirstOrDefault(item => item.Type == newCommonItem.Type && item.SubType == newCommonItem.SubType && string.Equals(((RSSItem)item).Link.Split('#').FirstOrDefault(), ((RSSItem)newCommonItem).Link.Split('#').FirstOrDefault()));
                        if (exists != null) return; // This is already a favorite

                        // All three RSS-based types serialize through the RSSItem shape.
                        string strRSSItem = JsonConvert.SerializeObject(((RSSItem)newCommonItem));
                        ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].AddCommonItem(newCommonItem, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].RegionCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CategoryCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].LanguageCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].BrandCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CourseLevelCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].ItemsCategory, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CommonItemList);

                        //This takes longer for now so called Task to make it asynchronous
                        Task.Run(() =>
                        {
                            // The tag stays "RSSItem" whichever of the three RSS types itemType
                            // names, while itemType itself is stored as received.
                            favoritesDataID = MyFavoriteDatabase.InsertIntoFavorite(itemType, itemID, UserDetails.UserId.ToString(), int.Parse(Entity.Globals.CASessionInformation.ProductId.ToString()), strRSSItem, "RSSItem"); //Right now AddToFavorite is same for both currations ContentType.NewsHeadlines and ContentType.NewsHeadlines_STG.
                            if (!string.IsNullOrEmpty(favoritesDataID)) newCommonItem.Id = favoritesDataID;
                            CacheProviderRecommendation.GetCommonItemsLists(DataSource.CAPI)[favoriteFeature].Add(newCommonItem); //Since we cache in CAPI, we need to add the data in the cache									
                        });
                    }
                    else if (itemType == ContentType.YouTube.ToString()) //YouTube
                    {
                        // YouTube entries match when their non-empty VideoId equals itemID
                        // exactly, with no trimming.
                        CommonItem temp = ConnectAdvisorReader.CAFeedReaderInstances.Instances[selectedFeature].CommonItemList.FirstOrDefault(item => item.Type.ToString().Equals(itemType) && !string.IsNullOrEmpty(((YouTubeItem)item).VideoId) && ((YouTubeItem)item).VideoId.Equals(itemID));
                        CommonItem newCommonItem = (CommonItem)temp.Clone();
                        newCommonItem.SubType = ContentSubType.Favorite;
                        newCommonItem.RecommendedBy = string.Empty;
                        newCommonItem.RecommendedByUserID = string.Empty;

                        // The duplicate test compares VideoId only after Type and SubType have
                        // matched, so the cast is applied to YouTube favorites alone.
                        CommonItem exists = ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CommonItemList.FirstOrDefault(item => item.Type == newCommonItem.Type && item.SubType == newCommonItem.SubType && string.Equals(((YouTubeItem)item).VideoId, ((YouTubeItem)newCommonItem).VideoId));
                        if (exists != null) return; // This is already a favorite

                        string strYouTubeItem = JsonConvert.SerializeObject(((YouTubeItem)newCommonItem));
                        ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].AddCommonItem(newCommonItem, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].RegionCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CategoryCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].LanguageCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].BrandCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CourseLevelCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].ItemsCategory, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CommonItemList);

                        //This takes longer for now so called Task to make it asynchronous
                        Task.Run(() =>
                        {
                            // The tag "YouTubeItem" is stored alongside the JSON, and itemID is
                            // the bare VideoId.
                            favoritesDataID = MyFavoriteDatabase.InsertIntoFavorite(itemType, itemID, UserDetails.UserId.ToString(), int.Parse(Entity.Globals.CASessionInformation.ProductId.ToString()), strYouTubeItem, "YouTubeItem");
                            if (!string.IsNullOrEmpty(favoritesDataID)) newCommonItem.Id = favoritesDataID;
                            CacheProviderRecommendation.GetCommonItemsLists(DataSource.CAPI)[favoriteFeature].Add(newCommonItem); //Since we cache in CAPI, we need to add the data in the cache									
                        });
                    }
                    else if (itemType == ContentType.Event.ToString()) //Event
                    {
                        // itemID arrives as "link|date". For "abc|..." itemID becomes "abc" and
                        // date is DateTime.Parse of the second segment; any segments after a
                        // second '|' are ignored. With no '|', temp[1] is out of range and throws,
                        // and an unreadable date also throws, both ending in the outer catch.
                        // Because itemID is reassigned here, the database insert receives only the
                        // link part.
                        List<string> temp = itemID.Split('|').ToList(); itemID = temp[0]; DateTime date = DateTime.Parse(temp[1]);
                        
                        // OfType limits the search to EventItem objects, so no cast is needed.
                        // Link and date must both match, so the same link can be a favorite once
                        // per date.
                        EventItem onPremiseTemp = ConnectAdvisorReader.CAFeedReaderInstances.Instances[selectedFeature].CommonItemList.OfType<EventItem>().FirstOrDefault(item => item.Type.ToString().Equals(itemType) && !string.IsNullOrEmpty(item.EventLink) && item.EventLink.Equals(itemID) && DateTime.Equals(item.Date, date));
                        // A null result sends the same link and date on to the live-course search
                        // under the same Event type.
                        if (onPremiseTemp != null) //On premise Events
                        {
                            // Here the search already proved a match exists, so Clone is always
                            // called on a non-null item.
                            CommonItem newCommonItem = (CommonItem)onPremiseTemp.Clone();
                            newCommonItem.SubType = ContentSubType.Favorite;
                            newCommonItem.RecommendedBy = string.Empty;
                            newCommonItem.RecommendedByUserID = string.Empty;

                            // The date is part of the duplicate key, so the same link on another
                            // date is stored as a separate favorite.
                            CommonItem exists = ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CommonItemList.OfType<EventItem>().FirstOrDefault(item => item.Type == newCommonItem.Type && item.SubType == newCommonItem.SubType && string.Equals(item.EventLink, ((EventItem)newCommonItem).EventLink) && DateTime.Equals(item.Date, date));
                            if (exists != null) return; // This is already a favorite

                            string strEventItem = JsonConvert.SerializeObject(((EventItem)newCommonItem));
                            ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].AddCommonItem(newCommonItem, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].RegionCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CategoryCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].LanguageCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].BrandCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CourseLevelCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].ItemsCategory, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CommonItemList);

                            //This takes longer for now so called Task to make it asynchronous
                            Task.Run(() =>
                            { // Use itemID to store a unique ID (the event link) for this specific event
                                // Inserted with the tag "EventItem" and the link-only itemID. The
                                // date reaches the database only inside the JSON.
                                favoritesDataID = MyFavoriteDatabase.InsertIntoFavorite(itemType, itemID, UserDetails.UserId.ToString(), int.Parse(Entity.Globals.CASessionInformation.ProductId.ToString()), strEventItem, "EventItem");
                                if (!string.IsNullOrEmpty(favoritesDataID)) newCommonItem.Id = favoritesDataID;
                                CacheProviderRecommendation.GetCommonItemsLists(DataSource.CAPI)[favoriteFeature].Add(newCommonItem); //Since we cache in CAPI, we need to add the data in the cache									
                            });
                        }
                        else // Live Courses Events
                        {
                            // Unlike the on-premise path, there is no null test here. If neither
                            // class matches, onlineTemp is null and Clone throws into the outer
                            // catch.
                            LiveCoursesItem onlineTemp = ConnectAdvisorReader.CAFeedReaderInstances.Instances[selectedFeature].CommonItemList.OfType<LiveCoursesItem>().FirstOrDefault(item => item.Type.ToString().Equals(itemType) && !string.IsNullOrEmpty(item.EventLink) && item.EventLink.Equals(itemID) && DateTime.Equals(item.Date, date));
                            CommonItem newCommonItem = (CommonItem)onlineTemp.Clone();
                            newCommonItem.SubType = ContentSubType.Favorite;
                            newCommonItem.RecommendedBy = string.Empty;
                            newCommonItem.RecommendedByUserID = string.Empty;

                            // Typed as LiveCoursesItem and matched on link and date, mirroring the
                            // on-premise duplicate test.
                            LiveCoursesItem exists = ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CommonItemList.OfType<LiveCoursesItem>().FirstOrDefault(item => item.Type == newCommonItem.Type && item.SubType == newCommonItem.SubType && string.Equals(item.EventLink, ((LiveCoursesItem)newCommonItem).EventLink) && DateTime.Equals(item.Date, date));
                            if (exists != null) return; // This is already a favorite

                            // The variable name is shared with the on-premise path, but it holds
                            // LiveCoursesItem JSON.
                            string strEventItem = JsonConvert.SerializeObject(((LiveCoursesItem)newCommonItem));
                            ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].AddCommonItem(newCommonItem, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].RegionCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CategoryCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].LanguageCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].BrandCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CourseLevelCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].ItemsCategory, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CommonItemList);

                            //This takes longer for now so called Task to make it asynchronous
                            Task.Run(() =>
                            { // Use itemID to store a unique ID (the event link) for this specific event
                                // Tagged "LiveCoursesItem" while itemType stays "Event", so the
                                // tag is what distinguishes the two event classes in the stored
                                // row.
                                favoritesDataID = MyFavoriteDatabase.InsertIntoFavorite(itemType, itemID, UserDetails.UserId.ToString(), int.Parse(Entity.Globals.CASessionInformation.ProductId.ToString()), strEventItem, "LiveCoursesItem");
                                if (!string.IsNullOrEmpty(favoritesDataID)) newCommonItem.Id = favoritesDataID;
                                CacheProviderRecommendation.GetCommonItemsLists(DataSource.CAPI)[favoriteFeature].Add(newCommonItem); //Since we cache in CAPI, we need to add the data in the cache									
                            });
                        }
                    }
                    else if (itemType == ContentType.CHM.ToString())
                    {
                        // The CHM type covers two classes. A CHMItem is keyed by URL, and failing
                        // that a PDFItem is keyed by Title, so itemID must carry whichever key the
                        // shown item has.
                        CHMItem temp = ConnectAdvisorReader.CAFeedReaderInstances.Instances[selectedFeature].CommonItemList.OfType<CHMItem>().FirstOrDefault(item => item.Type.ToString().Equals(itemType) && !string.IsNullOrEmpty(item.URL) && item.URL.Equals(itemID));
                        // Only a non-null CHM match takes this path. Otherwise the same itemID is
                        // tried as a PDF title.
                        if (temp!=null) {
                            CommonItem newCommonItem = (CommonItem)temp.Clone();
                            newCommonItem.SubType = ContentSubType.Favorite;
                            newCommonItem.RecommendedBy = string.Empty;
                            newCommonItem.RecommendedByUserID = string.Empty;

                            // The duplicate test searches only CHMItem objects in the favorites
                            // reader, by URL.
                            CommonItem exists = ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CommonItemList.OfType<CHMItem>().FirstOrDefault(item => item.Type == newCommonItem.Type && item.SubType == newCommonItem.SubType && string.Equals(item.URL, ((CHMItem)newCommonItem).URL));
                            if (exists != null) return; // This is already a favorite

                            string strChmItem = JsonConvert.SerializeObject(((CHMItem)newCommonItem));
                            ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].AddCommonItem(newCommonItem, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].RegionCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CategoryCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].LanguageCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].BrandCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CourseLevelCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].ItemsCategory, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CommonItemList);

                            //This takes longer for now so called Task to make it asynchronous
                            Task.Run(() =>
                            {
                                // Tagged "CHMItem", with the URL as itemID.
                                favoritesDataID = MyFavoriteDatabase.InsertIntoFavorite(itemType, itemID, UserDetails.UserId.ToString(), int.Parse(Entity.Globals.CASessionInformation.ProductId.ToString()), strChmItem, "CHMItem");
                                if (!string.IsNullOrEmpty(favoritesDataID)) newCommonItem.Id = favoritesDataID;
                                CacheProviderRecommendation.GetCommonItemsLists(DataSource.CAPI)[favoriteFeature].Add(newCommonItem); //Since we cache in CAPI, we need to add the data in the cache									
                            });
                        }
                        else
                        {
                            // PDF fallback: the first PDFItem of the same Type whose non-empty
                            // Title equals itemID. There is no null test, so a missing title makes
                            // Clone throw into the outer catch.
                            PDFItem pdfItem = ConnectAdvisorReader.CAFeedReaderInstances.Instances[selectedFeature].CommonItemList.OfType<PDFItem>().FirstOrDefault(item => item.Type.ToString().Equals(itemType) && !string.IsNullOrEmpty(item.Title) && item.Title.Equals(itemID));
                            CommonItem newCommonItem = (CommonItem)pdfItem.Clone();
                            newCommonItem.SubType = ContentSubType.Favorite;
                            newCommonItem.RecommendedBy = string.Empty;
                            newCommonItem.RecommendedByUserID = string.Empty;

                            // PDF duplicates are detected by equal Title among PDFItem favorites
                            // only.
                            CommonItem exists = ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CommonItemList.OfType<PDFItem>().FirstOrDefault(item => item.Type == newCommonItem.Type && item.SubType == newCommonItem.SubType && string.Equals(item.Title, ((PDFItem)newCommonItem).Title));
                            if (exists != null) return; // This is already a favorite

                            string strPdfItem = JsonConvert.SerializeObject(((PDFItem)newCommonItem));
                            ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].AddCommonItem(newCommonItem, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].RegionCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CategoryCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].LanguageCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].BrandCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CourseLevelCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].ItemsCategory, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CommonItemList);

                            //This takes longer for now so called Task to make it asynchronous
                            Task.Run(() =>
                            {
                                // Tagged "PDFItem" while itemType stays "CHM", with the title as
                                // itemID.
                                favoritesDataID = MyFavoriteDatabase.InsertIntoFavorite(itemType, itemID, UserDetails.UserId.ToString(), int.Parse(Entity.Globals.CASessionInformation.ProductId.ToString()), strPdfItem, "PDFItem");
                                if (!string.IsNullOrEmpty(favoritesDataID)) newCommonItem.Id = favoritesDataID;
                                CacheProviderRecommendation.GetCommonItemsLists(DataSource.CAPI)[favoriteFeature].Add(newCommonItem); //Since we cache in CAPI, we need to add the data in the cache									
                            });
                        }
                        
                    }
                    else if (itemType == ContentType.More.ToString())
                    {
                        // More entries are SharepointItem objects matched on a non-empty UniqueId
                        // equal to itemID.
                        CommonItem temp = ConnectAdvisorReader.CAFeedReaderInstances.Instances[selectedFeature].CommonItemList.FirstOrDefault(item => item.Type.ToString().Equals(itemType) && !string.IsNullOrEmpty(((SharepointItem)item).UniqueId) && ((SharepointItem)item).UniqueId.Equals(itemID));
                        CommonItem newCommonItem = (CommonItem)temp.Clone();
                        newCommonItem.SubType = ContentSubType.Favorite;
                        newCommonItem.RecommendedBy = string.Empty;
                        newCommonItem.RecommendedByUserID = string.Empty;
                        // Only this branch also clears StatusForRecommend on the favorite copy.
                        newCommonItem.StatusForRecommend = string.Empty;

                        // Duplicates are detected by an equal UniqueId among More favorites.
                        CommonItem exists = ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CommonItemList.FirstOrDefault(item => item.Type == newCommonItem.Type && item.SubType == newCommonItem.SubType && string.Equals(((SharepointItem)item).UniqueId, ((SharepointItem)newCommonItem).UniqueId));
                        if (exists != null) return; // This is already a favorite

                        string strSharepointItem = JsonConvert.SerializeObject(((SharepointItem)newCommonItem));
                        ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].AddCommonItem(newCommonItem, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].RegionCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CategoryCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].LanguageCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].BrandCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CourseLevelCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].ItemsCategory, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CommonItemList);

                        //This takes longer for now so called Task to make it asynchronous
                        Task.Run(() =>
                        {
                            // Tagged "SharepointItem", with the UniqueId as itemID.
                            favoritesDataID = MyFavoriteDatabase.InsertIntoFavorite(itemType, itemID, UserDetails.UserId.ToString(), int.Parse(Entity.Globals.CASessionInformation.ProductId.ToString()), strSharepointItem, "SharepointItem");
                            if (!string.IsNullOrEmpty(favoritesDataID)) newCommonItem.Id = favoritesDataID;
                            CacheProviderRecommendation.GetCommonItemsLists(DataSource.CAPI)[favoriteFeature].Add(newCommonItem); //Since we cache in CAPI, we need to add the data in the cache									
                        });
                    }
                    else if (itemType == ContentType.Yammer.ToString())
                    {
                        // Yammer links are compared whole, with no cut at '#' unlike the RSS
                        // types, so itemID must equal the full Link.
                        CommonItem temp = ConnectAdvisorReader.CAFeedReaderInstances.Instances[selectedFeature].CommonItemList.FirstOrDefault(item => item.Type.ToString().Equals(itemType) && !string.IsNullOrEmpty(((YammerItem)item).Link) && ((YammerItem)item).Link.Equals(itemID));
                        CommonItem newCommonItem = (CommonItem)temp.Clone();
                        newCommonItem.SubType = ContentSubType.Favorite;
                        newCommonItem.RecommendedBy = string.Empty;
                        newCommonItem.RecommendedByUserID = string.Empty;

                        // The duplicate test also uses the full Link, so two links differing only
                        // after '#' are kept as separate favorites.
                        CommonItem exists = ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CommonItemList.FirstOrDefault(item => item.Type == newCommonItem.Type && item.SubType == newCommonItem.SubType && string.Equals(((YammerItem)item).Link, ((YammerItem)newCommonItem).Link));
                        if (exists != null) return; // This is already a favorite

                        string strYammerItem = JsonConvert.SerializeObject(((YammerItem)newCommonItem));
                        ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].AddCommonItem(newCommonItem, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].RegionCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CategoryCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].LanguageCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].BrandCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CourseLevelCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].ItemsCategory, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CommonItemList);

                        //This takes longer for now so called Task to make it asynchronous
                        Task.Run(() =>
                        {
                            // Tagged "YammerItem", with the full link as itemID.
                            favoritesDataID = MyFavoriteDatabase.InsertIntoFavorite(itemType, itemID, UserDetails.UserId.ToString(), int.Parse(Entity.Globals.CASessionInformation.ProductId.ToString()), strYammerItem, "YammerItem");
                            if (!string.IsNullOrEmpty(favoritesDataID)) newCommonItem.Id = favoritesDataID;
                            CacheProviderRecommendation.GetCommonItemsLists(DataSource.CAPI)[favoriteFeature].Add(newCommonItem); //Since we cache in CAPI, we need to add the data in the cache									
                        });
                        
                    }
                    else if (itemType == ContentType.ProjectWeb.ToString())
                    {
                        // Project entries match on a non-empty ProjectID equal to itemID.
                        CommonItem temp = ConnectAdvisorReader.CAFeedReaderInstances.Instances[selectedFeature].CommonItemList.FirstOrDefault(item => item.Type.ToString().Equals(itemType) && !string.IsNullOrEmpty(((ProjectItem)item).ProjectID) && ((ProjectItem)item).ProjectID.Equals(itemID));
                        CommonItem newCommonItem = (CommonItem)temp.Clone();
                        newCommonItem.SubType = ContentSubType.Favorite;
                        newCommonItem.RecommendedBy = string.Empty;
                        newCommonItem.RecommendedByUserID = string.Empty;

                        // Duplicates are detected by an equal ProjectID among ProjectWeb
                        // favorites.
                        CommonItem exists = ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CommonItemList.FirstOrDefault(item => item.Type == newCommonItem.Type && item.SubType == newCommonItem.SubType && string.Equals(((ProjectItem)item).ProjectID, ((ProjectItem)newCommonItem).ProjectID));
                        if (exists != null) return; // This is already a favorite

                        string strProjectItem = JsonConvert.SerializeObject(((ProjectItem)newCommonItem));
                        ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].AddCommonItem(newCommonItem, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].RegionCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CategoryCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].LanguageCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].BrandCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CourseLevelCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].ItemsCategory, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CommonItemList);

                        //This takes longer for now so called Task to make it asynchronous
                        Task.Run(() =>
                        {
                            // Tagged "ProjectItem", with the ProjectID as itemID.
                            favoritesDataID = MyFavoriteDatabase.InsertIntoFavorite(itemType, itemID, UserDetails.UserId.ToString(), int.Parse(Entity.Globals.CASessionInformation.ProductId.ToString()), strProjectItem, "ProjectItem");
                            if (!string.IsNullOrEmpty(favoritesDataID)) newCommonItem.Id = favoritesDataID;
                            CacheProviderRecommendation.GetCommonItemsLists(DataSource.CAPI)[favoriteFeature].Add(newCommonItem); //Since we cache in CAPI, we need to add the data in the cache									
                        });
                        
                    }
                    else if (itemType == ContentType.Asset.ToString())
                    {
                        // Asset entries match on a non-empty AssetID equal to itemID.
                        CommonItem temp = ConnectAdvisorReader.CAFeedReaderInstances.Instances[selectedFeature].CommonItemList.FirstOrDefault(item => item.Type.ToString().Equals(itemType) && !string.IsNullOrEmpty(((AssetItem)item).AssetID) && ((AssetItem)item).AssetID.Equals(itemID));
                        CommonItem newCommonItem = (CommonItem)temp.Clone();
                        newCommonItem.SubType = ContentSubType.Favorite;
                        newCommonItem.RecommendedBy = string.Empty;
                        newCommonItem.RecommendedByUserID = string.Empty;

                        // Duplicates are detected by an equal AssetID among Asset favorites.
                        CommonItem exists = ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CommonItemList.FirstOrDefault(item => item.Type == newCommonItem.Type && item.SubType == newCommonItem.SubType && string.Equals(((AssetItem)item).AssetID, ((AssetItem)newCommonItem).AssetID));
                        if (exists != null) return; // This is already a favorite

                        // The variable name is reused from the project branch, but it holds
                        // AssetItem JSON.
                        string strProjectItem = JsonConvert.SerializeObject(((AssetItem)newCommonItem));
                        ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].AddCommonItem(newCommonItem, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].RegionCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CategoryCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].LanguageCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].BrandCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CourseLevelCommonItems, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].ItemsCategory, ConnectAdvisorReader.CAFeedReaderInstances.Instances[favoriteFeature].CommonItemList);

                        //This takes longer for now so called Task to make it asynchronous
                        Task.Run(() =>
                        {
                            // Tagged "AssetItem", with the AssetID as itemID.
                            favoritesDataID = MyFavoriteDatabase.InsertIntoFavorite(itemType, itemID, UserDetails.UserId.ToString(), int.Parse(Entity.Globals.CASessionInformation.ProductId.ToString()), strProjectItem, "AssetItem");
                            if (!string.IsNullOrEmpty(favoritesDataID)) newCommonItem.Id = favoritesDataID;
                            CacheProviderRecommendation.GetCommonItemsLists(DataSource.CAPI)[favoriteFeature].Add(newCommonItem); //Since we cache in CAPI, we need to add the data in the cache									
                        });
                    }
                    else
                    {
                        // Reached by any name not listed above, including an empty itemType.
                        // Nothing is stored in any of the three places.
                        Logger.Error("WriteToFavorite: Unknown Content Type");
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches lookup, cast, parse and Clone failures raised on the calling thread.
                // Once the reader add above has run, a later failure cannot undo it, but no
                // failure after that point happens on this thread.
                Logger.Error($"FavoritesEventHandler WriteToFavorite", ex);
            }
        }

        /// <summary>
        /// This function will remove the Favorite Data in the Favorites Table in the DB
        /// </summary>
        /// <param name="itemType">Refer Advisor.Entity.Enums,ContentType</param>
        /// <param name="itemID">Link or CourseId</param>
        public static void RemoveFavorite(string itemType, string itemID)
        {
            // Takes the same itemType names and itemID keys as WriteToFavorite, but searches only
            // the favorites reader and only items whose SubType is Favorite. Work on the calling
            // thread is caught below; the final database call runs on a task outside that catch.
            try
            {
                // Stays empty when no branch assigns it, for example for an unknown type. The
                // database removal at the end is still scheduled with the empty value.
                string Id = string.Empty;
                Logger.Info("In RemoveFavorite");
                Logger.Info("Item Type: " + itemType);
                // As in the add path, event IDs are logged unsplit.
                Logger.Info("Item ID: " + itemID);

                // Tracking runs first and only for a non-empty itemType, sending
                // RemovedFromFavoritesClicked with the unsplit itemID.
                if (!String.IsNullOrEmpty(itemType))
                {
                    List<KeyValuePair<string, string>> markFeatureCompKeyValue = new List<KeyValuePair<string, string>>();
                    markFeatureCompKeyValue.Add(new KeyValuePair<string, string>("ItemType", itemType));
                    markFeatureCompKeyValue.Add(new KeyValuePair<string, string>("ItemId", itemID));
                    FeatureTrackingAPIWrapper.MarkFeature(markFeatureCompKeyValue, FeatureTrackingAPIWrapper.RemovedFromFavoritesClicked);// Marking feature based on Operation
                }

                // Here selectedFeature names the favorites feature itself, not a caller-supplied
                // source.
                string selectedFeature = Bentley.Connect.SmartAdvisor.UI.Properties.Constants.Feature_Favorite;
                bool isRemoved = false;
                // ToList builds a separate list. Removals below change only this copy and the
                // cache; the favorites reader changes only when it is rebuilt from the copy
                // further down.
                var resultSet = ConnectAdvisorReader.CAFeedReaderInstances.Instances[selectedFeature].CommonItemList.ToList();

                if (itemType == ContentType.Learn.ToString()) //learn
                {
                    // A match needs the Learn Type name, the Favorite SubType and a non-empty
                    // CourseID equal to itemID. The Type test runs first, so only Learn items are
                    // cast.
                    CommonItem toRemove = resultSet.FirstOrDefault((item) =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()) && !String.IsNullOrEmpty(((LearnItem)item).CourseID))
                            {
                                return (((LearnItem)item).CourseID.Equals(itemID));
                            }
                        }
                        return false;
                    });
                    // List.Remove returns false for a null toRemove, which skips the cache removal
                    // and the rebuild. When duplicates exist, only the first equal element is
                    // removed.
                    if (resultSet.Remove(toRemove))
                    {
                        // The object found in the favorites reader is handed to the cache list's
                        // Remove. The add path's task put that same clone object into the cache.
                        CacheProviderRecommendation.GetCommonItemsLists(DataSource.CAPI)[selectedFeature].Remove(toRemove); // remove from cache Item

                        // Counts the favorites left in the copy after removal. If the removed
                        // entry was the only one, the count is 0 and the two session fields are
                        // cleared.
                        var toChecklist = resultSet.Where(item => item.SubType.ToString().Equals(ContentSubType.Favorite.ToString())).ToList();
                        if (toChecklist.Count() == 0)
                        {
                            //Nullify the session sender and subsender, so no blank screens will appear on reloading the set of plugin cards
                            Entity.Globals.CASessionInformation.ExpandContentType_Favorite = null;
                            Entity.Globals.CASessionInformation.ExpandSubContentType_Favorite = null;
                        }

                        isRemoved = true;
                    }
                    // Id is read outside the if. A null toRemove makes this line throw into the
                    // catch, so the database removal is never scheduled; a matching favorite must
                    // therefore be present in the reader.
                    Id = toRemove.Id;
                }
                else if (itemType == ContentType.Content.ToString() || itemType == ContentType.NewsHeadLines.ToString() || itemType == ContentType.NewsHeadLines_STG.ToString()) //Featured Resources or Netws Headline variants(Normal and Stg)
                {
                    // The RSS-based types are matched the same way as when they were added.
                    CommonItem toRemove = resultSet.FirstOrDefault((item) =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()) && !String.IsNullOrEmpty(((RSSItem)item).Link))
                            {
                                // The stored link is cut at the first '#' before comparing, so a
                                // favorite "page#x" is removed by itemID "page".
                                return (((RSSItem)item).Link.Split('#').FirstOrDefault().Equals(itemID));
                            }
                        }
                        return false;
                    });
                    if (resultSet.Remove(toRemove))
                    {
                        CacheProviderRecommendation.GetCommonItemsLists(DataSource.CAPI)[selectedFeature].Remove(toRemove); // remove from cache Item

                        var toChecklist = resultSet.Where(item => item.SubType.ToString().Equals(ContentSubType.Favorite.ToString())).ToList();
                        if (toChecklist.Count() == 0)
                        {
                            //Nullify the session sender and subsender, so no blank screens will appear on reloading the set of plugin cards
                            Entity.Globals.CASessionInformation.ExpandContentType_Favorite = null;
                            Entity.Globals.CASessionInformation.ExpandSubContentType_Favorite = null;
                        }

                        isRemoved = true;
                    }
                    // As above, a missing match throws here and skips the database removal.
                    Id = toRemove.Id;
                }
                else if (itemType == ContentType.YouTube.ToString()) //YouTube
                {
                    // YouTube favorites are located by an exact VideoId match.
                    CommonItem toRemove = resultSet.FirstOrDefault((item) =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()) && !String.IsNullOrEmpty(((YouTubeItem)item).VideoId))
                            {
                                // The VideoId must equal itemID exactly, with no trimming.
                                return (((YouTubeItem)item).VideoId.Equals(itemID));
                            }
                        }
                        return false;
                    });
                    if (resultSet.Remove(toRemove))
                    {
                        CacheProviderRecommendation.GetCommonItemsLists(DataSource.CAPI)[selectedFeature].Remove(toRemove); // remove from cache Item

                        var toChecklist = resultSet.Where(item => item.SubType.ToString().Equals(ContentSubType.Favorite.ToString())).ToList();
                        if (toChecklist.Count() == 0)
                        {
                            //Nullify the session sender and subsender, so no blank screens will appear on reloading the set of plugin cards
                            Entity.Globals.CASessionInformation.ExpandContentType_Favorite = null;
                            Entity.Globals.CASessionInformation.ExpandSubContentType_Favorite = null;
                        }

                        isRemoved = true;
                    }
                    Id = toRemove.Id;
                }
                else if (itemType == ContentType.Event.ToString()) //Event
                {
                    // Same "link|date" split as in the add path, with the same exceptions for a
                    // missing '|' or an unreadable date. itemID is reassigned, so the database
                    // removal receives only the link.
                    List<string> temp = itemID.Split('|').ToList(); itemID = temp[0]; DateTime date = DateTime.Parse(temp[1]);

                    // OfType restricts this pass to EventItem favorites, matched by link and then
                    // date.
                    EventItem onPremiseToRemove = resultSet.OfType<EventItem>().FirstOrDefault((item) =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()) && !String.IsNullOrEmpty(item.EventLink) && item.EventLink.Equals(itemID))
                            {
                                return (DateTime.Equals(item.Date, date));
                            }
                        }
                        return false;
                    });
                    // The null check decides the event class: on-premise if found, otherwise the
                    // live-course search below.
                    if (onPremiseToRemove != null) //On premise Events
                    {
                        if (resultSet.Remove(onPremiseToRemove))
                        {
                            CacheProviderRecommendation.GetCommonItemsLists(DataSource.CAPI)[selectedFeature].Remove(onPremiseToRemove); // remove from cache Item

                            var toChecklist = resultSet.Where(item => item.SubType.ToString().Equals(ContentSubType.Favorite.ToString())).ToList();
                            if (toChecklist.Count() == 0)
                            {
                                //Nullify the session sender and subsender, so no blank screens will appear on reloading the set of plugin cards
                                Entity.Globals.CASessionInformation.ExpandContentType_Favorite = null;
                                Entity.Globals.CASessionInformation.ExpandSubContentType_Favorite = null;
                            }

                            isRemoved = true;
                        }
                        // Reached only with a non-null match, so this read cannot fail.
                        Id = onPremiseToRemove.Id;
                    }
                    else // Live Courses Events
                    {
                        // The live-course search uses the same link and date test over
                        // LiveCoursesItem favorites.
                        LiveCoursesItem onlineToRemove = resultSet.OfType<LiveCoursesItem>().FirstOrDefault((item) =>
                        {
                            if (item.Type.ToString().Equals(itemType))
                            {
                                if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()) && !String.IsNullOrEmpty(item.EventLink) && item.EventLink.Equals(itemID))
                                {
                                    return (DateTime.Equals(item.Date, date));
                                }
                            }
                            return false;
                        });
                        // A null onlineToRemove makes Remove return false, and the Id read below
                        // then throws into the catch.
                        if (resultSet.Remove(onlineToRemove))
                        {
                            CacheProviderRecommendation.GetCommonItemsLists(DataSource.CAPI)[selectedFeature].Remove(onlineToRemove); // remove from cache Item

                            var toChecklist = resultSet.Where(item => item.SubType.ToString().Equals(ContentSubType.Favorite.ToString())).ToList();
                            if (toChecklist.Count() == 0)
                            {
                                //Nullify the session sender and subsender, so no blank screens will appear on reloading the set of plugin cards
                                Entity.Globals.CASessionInformation.ExpandContentType_Favorite = null;
                                Entity.Globals.CASessionInformation.ExpandSubContentType_Favorite = null;
                            }

                            isRemoved = true;
                        }
                        Id = onlineToRemove.Id;
                    }
                }
                else if (itemType == ContentType.CHM.ToString())
                {
                    // CHM favorites are searched by URL first, with PDF favorites searched by
                    // Title as the fallback, mirroring the add path.
                    CHMItem onCHMToRemove = resultSet.OfType<CHMItem>().FirstOrDefault((item) =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()) && !String.IsNullOrEmpty(item.URL))
                            {
                                return (item.URL.Equals(itemID));
                            }
                        }
                        return false;
                    });
                    // A non-null CHM match decides the path, so the PDF search runs only when no
                    // CHM favorite has that URL.
                    if (onCHMToRemove != null) //Locate CHM
                    {
                        if (resultSet.Remove(onCHMToRemove))
                        {
                            CacheProviderRecommendation.GetCommonItemsLists(DataSource.CAPI)[selectedFeature].Remove(onCHMToRemove); // remove from cache Item

                            var toChecklist = resultSet.Where(item => item.SubType.ToString().Equals(ContentSubType.Favorite.ToString())).ToList();
                            if (toChecklist.Count() == 0)
                            {
                                //Nullify the session sender and subsender, so no blank screens will appear on reloading the set of plugin cards
                                Entity.Globals.CASessionInformation.ExpandContentType_Favorite = null;
                                Entity.Globals.CASessionInformation.ExpandSubContentType_Favorite = null;
                            }

                            isRemoved = true;
                        }
                        Id = onCHMToRemove.Id;
                    }
                    else
                    {
                        // The same itemID is tried as a PDF title.
                        PDFItem onPdfItemToRemove = resultSet.OfType<PDFItem>().FirstOrDefault((item) =>
                        {
                            if (item.Type.ToString().Equals(itemType))
                            {
                                if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()) && !String.IsNullOrEmpty(item.Title))
                                {
                                    return (item.Title.Equals(itemID));
                                }
                            }
                            return false;
                        });
                        // A null PDF match skips the removal, and the Id read below throws into
                        // the catch.
                        if (resultSet.Remove(onPdfItemToRemove))
                        {
                            CacheProviderRecommendation.GetCommonItemsLists(DataSource.CAPI)[selectedFeature].Remove(onPdfItemToRemove); // remove from cache Item

                            var toChecklist = resultSet.Where(item => item.SubType.ToString().Equals(ContentSubType.Favorite.ToString())).ToList();
                            if (toChecklist.Count() == 0)
                            {
                                //Nullify the session sender and subsender, so no blank screens will appear on reloading the set of plugin cards
                                Entity.Globals.CASessionInformation.ExpandContentType_Favorite = null;
                                Entity.Globals.CASessionInformation.ExpandSubContentType_Favorite = null;
                            }

                            isRemoved = true;
                        }
                        Id = onPdfItemToRemove.Id;
                    }
                }
                else if (itemType == ContentType.More.ToString()) //More
                {
                    // More favorites are located by SharepointItem UniqueId.
                    CommonItem toRemove = resultSet.FirstOrDefault((item) =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()) && !String.IsNullOrEmpty(((SharepointItem)item).UniqueId))
                            {
                                return (((SharepointItem)item).UniqueId.Equals(itemID));
                            }
                        }
                        return false;
                    });
                    if (resultSet.Remove(toRemove))
                    {
                        CacheProviderRecommendation.GetCommonItemsLists(DataSource.CAPI)[selectedFeature].Remove(toRemove); // remove from cache Item

                        var toChecklist = resultSet.Where(item => item.SubType.ToString().Equals(ContentSubType.Favorite.ToString())).ToList();
                        if (toChecklist.Count() == 0)
                        {
                            //Nullify the session sender and subsender, so no blank screens will appear on reloading the set of plugin cards
                            Entity.Globals.CASessionInformation.ExpandContentType_Favorite = null;
                            Entity.Globals.CASessionInformation.ExpandSubContentType_Favorite = null;
                        }

                        isRemoved = true;
                    }
                    Id = toRemove.Id;
                }
                else if (itemType == ContentType.Yammer.ToString())
                {

                    // Yammer favorites are located by the full Link, uncut, as stored by the add
                    // path.
                    CommonItem toRemove = resultSet.FirstOrDefault((item) =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()) && !String.IsNullOrEmpty(((YammerItem)item).Link))
                            {
                                return (((YammerItem)item).Link.Equals(itemID));
                            }
                        }
                        return false;
                    });
                    if (resultSet.Remove(toRemove))
                    {
                        CacheProviderRecommendation.GetCommonItemsLists(DataSource.CAPI)[selectedFeature].Remove(toRemove); // remove from cache Item

                        var toChecklist = resultSet.Where(item => item.SubType.ToString().Equals(ContentSubType.Favorite.ToString())).ToList();
                        if (toChecklist.Count() == 0)
                        {
                            //Nullify the session sender and subsender, so no blank screens will appear on reloading the set of plugin cards
                            Entity.Globals.CASessionInformation.ExpandContentType_Favorite = null;
                            Entity.Globals.CASessionInformation.ExpandSubContentType_Favorite = null;
                        }

                        isRemoved = true;
                    }
                    Id = toRemove.Id;
                }
                else if (itemType == ContentType.ProjectWeb.ToString())
                {

                    // Project favorites are located by ProjectID.
                    CommonItem toRemove = resultSet.FirstOrDefault((item) =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()) && !String.IsNullOrEmpty(((ProjectItem)item).ProjectID))
                            {
                                return (((ProjectItem)item).ProjectID.Equals(itemID));
                            }
                        }
                        return false;
                    });
                    if (resultSet.Remove(toRemove))
                    {
                        CacheProviderRecommendation.GetCommonItemsLists(DataSource.CAPI)[selectedFeature].Remove(toRemove); // remove from cache Item
                        var toChecklist = resultSet.Where(item => item.SubType.ToString().Equals(ContentSubType.Favorite.ToString())).ToList();
                        if (toChecklist.Count() == 0)
                        {
                            //Nullify the session sender and subsender, so no blank screens will appear on reloading the set of plugin cards
                            Entity.Globals.CASessionInformation.ExpandContentType_Favorite = null;
                            Entity.Globals.CASessionInformation.ExpandSubContentType_Favorite = null;
                        }

                        isRemoved = true;
                    }
                    Id = toRemove.Id;
                }
                else if (itemType == ContentType.Asset.ToString())
                {

                    // Asset favorites are located by AssetID.
                    CommonItem toRemove = resultSet.FirstOrDefault((item) =>
                    {
                        if (item.Type.ToString().Equals(itemType))
                        {
                            if (item.SubType.ToString().Equals(ContentSubType.Favorite.ToString()) && !String.IsNullOrEmpty(((AssetItem)item).AssetID))
                            {
                                return (((AssetItem)item).AssetID.Equals(itemID));
                            }
                        }
                        return false;
                    });
                    if (resultSet.Remove(toRemove))
                    {
                        CacheProviderRecommendation.GetCommonItemsLists(DataSource.CAPI)[selectedFeature].Remove(toRemove); // remove from cache Item
                        var toChecklist = resultSet.Where(item => item.SubType.ToString().Equals(ContentSubType.Favorite.ToString())).ToList();
                        if (toChecklist.Count() == 0)
                        {
                            //Nullify the session sender and subsender, so no blank screens will appear on reloading the set of plugin cards
                            Entity.Globals.CASessionInformation.ExpandContentType_Favorite = null;
                            Entity.Globals.CASessionInformation.ExpandSubContentType_Favorite = null;
                        }

                        isRemoved = true;
                    }
                    Id = toRemove.Id;
                }
                else
                {
                    // Leaves isRemoved false and Id empty, so no rebuild happens but the database
                    // call below still runs.
                    Logger.Error("RemoveFavorite: Unknown Content Type");
                }

                // Runs only after a successful removal. The removal happened on the copy, so the
                // favorites reader is replaced by a new CAFeedReader loaded from that copy, making
                // the removal visible.
                if (isRemoved)
                {
                    // The old entry is removed before Add so that the key is free for the new
                    // reader.
                    if (ConnectAdvisorReader.CAFeedReaderInstances.Instances.ContainsKey(selectedFeature))
                    {
                        ConnectAdvisorReader.CAFeedReaderInstances.Instances.Remove(selectedFeature);
                    }
                    ConnectAdvisorReader.CAFeedReaderInstances.Instances.Add(selectedFeature, new ConnectAdvisorReader.CAFeedReader());
                    // The collections passed alongside resultSet are read from the instance just
                    // added under the key, so the new reader is filled through its own lists
                    // rather than the old reader's.
                    ConnectAdvisorReader.CAFeedReaderInstances.Instances[selectedFeature].LoadCommonUrlDirectly(resultSet,
                                                                                                     ConnectAdvisorReader.CAFeedReaderInstances.Instances[selectedFeature].RegionCommonItems,
                                                                                                     ConnectAdvisorReader.CAFeedReaderInstances.Instances[selectedFeature].CategoryCommonItems,
                                                                                                     ConnectAdvisorReader.CAFeedReaderInstances.Instances[selectedFeature].LanguageCommonItems,
                                                                                                     ConnectAdvisorReader.CAFeedReaderInstances.Instances[selectedFeature].BrandCommonItems,
                                                                                                     ConnectAdvisorReader.CAFeedReaderInstances.Instances[selectedFeature].CourseLevelCommonItems,
                                                                                                     ConnectAdvisorReader.CAFeedReaderInstances.Instances[selectedFeature].ItemsCategory,
                                                                                                     ConnectAdvisorReader.CAFeedReaderInstances.Instances[selectedFeature].CommonItemList);
                }

                // Scheduled even when isRemoved is false, as long as nothing above threw. It
                // receives the matched item's Id (the database id once the add path's task has
                // assigned it), the type, the possibly trimmed itemID, and the user and product
                // ids as text; ProductId is not parsed here, unlike the insert.
                Task.Run(() =>
                {
                    MyFavoriteDatabase.RemoveFavoriteItem(Id, itemType, itemID, UserDetails.UserId.ToString(), Entity.Globals.CASessionInformation.ProductId.ToString());
                });
            }
            catch (Exception ex)
            {
                // Catches exceptions raised on the calling thread only. A failure inside the
                // scheduled database task does not reach this handler.
                Logger.Error($"FavoritesEventHandler RemoveFavorite", ex);
            }
        }
    }
}
