/*
 * Converts data fetched by the plugin host (Yammer posts and SharePoint library items) into
 * CommonItem and SharepointItem lists for callers. Every method reads shared static state on
 * PluginHostProviderCA, chiefly ProductLibraryMappingData, which maps a product ID to a SharePoint
 * library name. GetUserData tries the local cache first. If the cache gives nothing, it fetches
 * the product library and the "common" library with retries, merges each batch through
 * AddItemsToCommonItemsList, and writes the raw fetched data back to the cache on a background
 * task. Each public fetch method catches and logs its exceptions and returns whatever list it has
 * built so far, and titles are deduplicated case-insensitively within each result.
 */
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Advisor.Business.Plugin;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Cloud.Interface;
using Common.Logging;
using Newtonsoft.Json;
using PluginContract;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SessionGlobals = Bentley.Connect.Advisor.Entity.Globals;

namespace Bentley.Connect.Advisor.Business.DataProviders
{
    public static class PluginDataProvider
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(PluginDataProvider));

        /// <summary>
        /// Guards the whole body of AddItemsToCommonItemsList, so each caller reads the stored
        /// course statuses and inserts its new courses as one step, without another thread running
        /// the same read-then-insert at the same time.
        /// </summary>
        private static Object dictionaryAddLock = new Object();
        /// <summary>
        /// To get Yammer data
        /// </summary>
        /// <returns></returns>
        public static List<CommonItem> GetYammerData()
        {
            // Created before the try, so the caller always gets a list: empty when the host is
            // missing, or holding the items mapped before an exception stopped the loop.
            List<CommonItem> commonItemList = new List<CommonItem>();
            try
            {
                if (PluginHostProviderCA.PluginHost != null)
                {
                    List<CAProperties> YammerCollection = PluginHostProviderCA.getYammerData();

                    Logger.Info("Yammer Data : " + (YammerCollection == null ? "null" : YammerCollection.Count.ToString()));

                    // If the host returns null, this foreach throws, the catch below logs it, and
                    // the empty list is returned.
                    foreach (CAProperties yammerData in YammerCollection)
                    {
                        YammerItem yammerItem = new YammerItem();
                        yammerItem.Title = yammerData.Title;
                        yammerItem.Description = yammerData.Description;
                        yammerItem.Author = yammerData.Author;
                        // DateTime.Parse uses the current culture. A Created value that does not
                        // parse throws FormatException, which ends the loop while keeping the
                        // posts already added.
                        yammerItem.Date = DateTime.Parse(yammerData.Created);
                        yammerItem.Link = yammerData.Url;
                        yammerItem.NotifiedUsers = yammerData.NotifiedUsers;
                        yammerItem.MessageID = yammerData.MessageID;
                        yammerItem.GroupName = yammerData.GroupName;

                        commonItemList.Add(yammerItem);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Something went wrong while getting Yammer posts... ", ex);
            }
            return commonItemList;
        }

        public static List<ProductLibraryMapping> GetProductLibraryMappingData()
        {

            Logger.Info(" In GetProductLibraryMappingData ");

            // Passes the mapping straight through, with no host check and no null check.
            return PluginHostProviderCA.ProductLibraryMappingData;
        }
        /// <summary>
        /// To get SharePoint data
        /// </summary>
        /// <returns></returns>
        public static List<CommonItem> GetUserData(string productId, string generation, string releaseLabel)
        {
            // The generation and release label arguments are not read in this body. Only productId
            // chooses the library, and the session decides whether the local cache is consulted.
            Logger.Info("In GetUserData method of PluginDataProvider");
            List<CommonItem> commonListItems = new List<CommonItem>();
            try
            {
                if (PluginHostProviderCA.PluginHost != null)
                {
                    string libraryName = string.Empty;
                    string commonLibraryName = string.Empty;

                    if (PluginHostProviderCA.ProductLibraryMappingData != null)
                        Logger.Info("PluginHostProviderCA.ProductLibraryMappingData is not null and count is " + PluginHostProviderCA.ProductLibraryMappingData.Count);
                    if (PluginHostProviderCA.ProductLibraryMappingData != null && PluginHostProviderCA.ProductLibraryMappingData.Count > 0)
                    {
                        Logger.Info("Total count of product libraries: " + PluginHostProviderCA.ProductLibraryMappingData.Count);
                        Logger.Info("We are comparing with this product ID : " + productId.ToString());
                        // Find returns the first entry whose ProductID equals the text exactly
                        // (case-sensitive). For example, productId "1234" resolves only through an
                        // entry whose ProductID is "1234".
                        ProductLibraryMapping productLibraryItem = PluginHostProviderCA.ProductLibraryMappingData.Find(pa => pa.ProductID == Convert.ToString(productId));
                        libraryName = productLibraryItem != null ? productLibraryItem.LibraryName : string.Empty;

                        //Common Library mapping
                        ProductLibraryMapping commonLibraryItem = PluginHostProviderCA.ProductLibraryMappingData.Find(pa => pa.ProductID == "common");
                        // An empty name here means no "common" entry exists, and the
                        // shared-library fetch below is skipped.
                        commonLibraryName = commonLibraryItem != null ? commonLibraryItem.LibraryName : string.Empty;                        

                        Logger.Info("Library name in Get User Data : " + libraryName);
                        Logger.Info("Common-library name in Get User Data : " + commonLibraryName);
                    }

                    

                    // Cached items go through the same mapping and status logic as fresh ones. The
                    // list that comes back is the same instance, now filled.
                    if (SessionGlobals.CASessionInformation.GetDataFromLocal)
                    {
                        List<CAProperties> localSharepointDataCollection = LocalCacheDatabase.GetSharepointData();
                        if (localSharepointDataCollection != null && localSharepointDataCollection.Count > 0)
                        {
                            commonListItems = AddItemsToCommonItemsList(commonListItems, localSharepointDataCollection);
                            Logger.Info("Sharepoint Data : " + (localSharepointDataCollection == null ? "null" : localSharepointDataCollection.Count.ToString() + " items"));
                        }
                    }

                    //if we dont find anything in local go to sharepoint
                    if (commonListItems == null || commonListItems.Count < 1)
                    {
                        // The two libraries are kept apart so each can be fetched and merged in
                        // turn. The product library is merged first, so when both hold a title,
                        // the product library's item is the one kept.
                        List<CAProperties> sharepointDataCollection = new List<CAProperties>(); ;
                        List<CAProperties> sharepointDataCollectionForCommonLibraries = new List<CAProperties>();
                        if (!string.IsNullOrEmpty(libraryName))
                        {
                            // AddItemsToCommonItemsList catches its own errors, so a failed or
                            // empty product-library batch leaves the list unchanged and the common
                            // library is still tried.
                            sharepointDataCollection = Retry.Run(() => PluginHostProviderCA.GetRootFolderList(libraryName), Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
                            Logger.Info("Sharepoint Data : " + (sharepointDataCollection == null ? "null" : sharepointDataCollection.Count.ToString() + " items"));
                            commonListItems = AddItemsToCommonItemsList(commonListItems, sharepointDataCollection);
                        }

                        if (!string.IsNullOrEmpty(commonLibraryName))
                        {
                            sharepointDataCollectionForCommonLibraries = Retry.Run(() => PluginHostProviderCA.GetRootFolderList(commonLibraryName), Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
                            Logger.Info("CommonLibrary-Sharepoint Data : " + (sharepointDataCollectionForCommonLibraries == null ? "null" : sharepointDataCollectionForCommonLibraries.Count.ToString() + " items"));
                            commonListItems = AddItemsToCommonItemsList(commonListItems, sharepointDataCollectionForCommonLibraries);
                        }
                        // The cache gets the raw combined batches, including titles that were
                        // dropped as duplicates from the returned list. Later cache reads are then
                        // deduplicated again by the same merge.
                        sharepointDataCollection.AddRange(sharepointDataCollectionForCommonLibraries);
                        if (sharepointDataCollection != null && sharepointDataCollection.Count > 0)
                        {
                            // Fire-and-forget: the write is not awaited, so this method returns
                            // before the cache is updated, and any exception inside the task is
                            // not observed here.
                            Task.Run(() =>
                            {
                                LocalCacheDatabase.UpdateLocalCacheDataTable("SharepointData", JsonConvert.SerializeObject(sharepointDataCollection));
                            });
                        }
                    }
                }
                else
                {
                    Logger.Info("PluginHost is null.");
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Something went wrong while getting Sharepoint Data... ", ex);
            }
            return commonListItems;
        }

        /// <summary>
        /// Mutates the given list and returns the same instance. Every item in the batch gets a
        /// StatusForRecommend based on the stored course statuses, and unknown UniqueIds are
        /// recorded as new courses.
        /// </summary>
        private static List<CommonItem> AddItemsToCommonItemsList(List<CommonItem> commonListItems, List<CAProperties> sharepointDataCollection)
        {
            try
            {
                lock (dictionaryAddLock)
                {
                    // Read once per batch inside the lock, so every item in this batch is compared
                    // against the same snapshot.
                    List<SharepointItem> coursesStatus = SharepointCourseStatusDatabase.GetCoursesStatus();
                    Dictionary<string, string> newCourses = new Dictionary<string, string>();
                    foreach (CAProperties sharepointData in sharepointDataCollection)
                    {
                        SharepointItem sharepoinItem = new SharepointItem();
                        sharepoinItem.UniqueId = sharepointData.UniqueId;
                        sharepoinItem.Generation = sharepointData.Generation;
                        sharepoinItem.FileType = sharepointData.FileType;
                        sharepoinItem.Title = sharepointData.Title;
                        sharepoinItem.Description = sharepointData.Description;
                        sharepoinItem.Author = sharepointData.Author;
                        // Date and Modified both come from the Modified text, while
                        // LastUpdatedDate keeps that text unparsed. A parse failure jumps to the
                        // catch and skips saving this batch's new courses.
                        sharepoinItem.Date = DateTime.Parse(sharepointData.Modified);
                        sharepoinItem.Modified = DateTime.Parse(sharepointData.Modified);
                        sharepoinItem.LastUpdatedDate = sharepointData.Modified;
                        sharepoinItem.Link = sharepointData.Url;
                        sharepoinItem.SortOrder = sharepointData.SortOrder;
                        sharepoinItem.CourseLevel = sharepointData.CourseLevel;
                        sharepoinItem.LibraryName = Convert.ToString(sharepointData.LibraryName);
                        sharepoinItem.Priority = sharepointData.Priority;
                        if (coursesStatus.Exists(i => i.UniqueId.Equals(sharepointData.UniqueId)))
                        {
                            SharepointItem item = coursesStatus.Find(i => i.UniqueId.Equals(sharepointData.UniqueId));

                            // A stored date earlier than the fetched Modified time means the item
                            // changed after its status was saved, so the item counts as unseen
                            // again. An equal or later stored date keeps the saved status.
                            if (item.Date < sharepoinItem.Date) //modified date in database is smaller than fetched date
                                sharepoinItem.StatusForRecommend = "not viewed";
                            else
                                sharepoinItem.StatusForRecommend = item.StatusForRecommend;
                        }
                        else
                        {
                            sharepoinItem.StatusForRecommend = "not viewed";
                            // The key is the UniqueId and the value is the Modified time as
                            // millisecond text. A UniqueId repeated within one batch makes Add
                            // throw, which skips the database insert for the whole batch.
                            newCourses.Add(sharepoinItem.UniqueId, sharepoinItem.Date.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                        }

                        // The status bookkeeping above runs even for items dropped here. An item
                        // whose title, ignoring case, is already in the list (from this batch or
                        // an earlier one) is not added again.
                        if (!commonListItems.Exists(x => x.Title.ToLower() == sharepoinItem.Title.ToLower()))
                            commonListItems.Add(sharepoinItem);
                    }
                    // Runs once per batch after the loop, even when the dictionary is empty.
                    SharepointCourseStatusDatabase.AddNewCoursesToDatabase(newCourses);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Failed in AddItemsToCommonItemsList", ex);
            }
            return commonListItems;
        }

        /// <summary>
        /// To get List of SharePoint suggestions based on search by tags
        /// </summary>
        /// <param name="tags"></param>
        /// <returns></returns>
        public static List<CommonItem> GetSharepointSuggestionsBasedonTags(List<string> tags)
        {
            // The library comes from the session's product ID, not from a parameter. Results are
            // built without status lookup or caching.
            Logger.Info("In GetSharepointSuggestionsBasedonTags method of PluginDataProvider");
            List<CommonItem> commonListsearchItems = new List<CommonItem>();
            try
            {
                if (PluginHostProviderCA.PluginHost != null)
                {
                    string libraryName = string.Empty;
                    if (PluginHostProviderCA.ProductLibraryMappingData != null)
                        Logger.Info("PluginHostProviderCA.ProductLibraryMappingData is not null and count is " + PluginHostProviderCA.ProductLibraryMappingData.Count);
                    if (PluginHostProviderCA.ProductLibraryMappingData != null && PluginHostProviderCA.ProductLibraryMappingData.Count > 0)
                    {
                        Logger.Info("Total count of product libraries: " + PluginHostProviderCA.ProductLibraryMappingData.Count);
                        Logger.Info("We are comparing with this product ID : " + SessionGlobals.CASessionInformation.ProductId);
                        // When no mapping matches, Find returns null and reading LibraryName
                        // throws. The catch below logs it and an empty list is returned.
                        libraryName = PluginHostProviderCA.ProductLibraryMappingData.Find(pa => pa.ProductID == Convert.ToString(SessionGlobals.CASessionInformation.ProductId)).LibraryName;                        
                        Logger.Info("Library name in Get Sharepoint Suggestions Based on Tags : " + libraryName);
                    }
                    Logger.Info("Library name in Get Sharepoint Suggestions Based on Tags : " + libraryName);
                    if (!string.IsNullOrEmpty(libraryName))
                    {
                        // The search uses the tags together with the session's generation and
                        // release label, and retries up to MaxRetries.
                        List<CAProperties> sharepointDataCollection = Retry.Run(() => PluginHostProviderCA.GetSharepointSuggestionsBasedonTags(libraryName, SessionGlobals.CASessionInformation.Generation, SessionGlobals.CASessionInformation.ReleaseLabel, tags),
                            Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
                        Logger.Info("Sharepoint suggestions Data : " + (sharepointDataCollection == null ? "null" : sharepointDataCollection.Count.ToString() + " items"));
                        // A null result from the retry makes this foreach throw, and the method
                        // then returns an empty list.
                        foreach (CAProperties sharepointData in sharepointDataCollection)
                        {
                            SharepointItem sharepoinItem = new SharepointItem();
                            sharepoinItem.UniqueId = sharepointData.UniqueId;
                            sharepoinItem.Title = sharepointData.Title;
                            sharepoinItem.Description = sharepointData.Description;
                            sharepoinItem.Author = sharepointData.Author;
                            // Date and LastUpdatedDate come from Created here, unlike the
                            // user-data path, which uses Modified.
                            sharepoinItem.Date = DateTime.Parse(sharepointData.Created);
                            sharepoinItem.LastUpdatedDate = sharepointData.Created;
                            sharepoinItem.Link = sharepointData.Url;
                            sharepoinItem.SortOrder = sharepointData.SortOrder;
                            sharepoinItem.CourseLevel = sharepointData.CourseLevel;
                            sharepoinItem.Priority = sharepointData.Priority;
                            sharepoinItem.LibraryName = Convert.ToString(sharepointData.LibraryName);
                            // The first item with a given title, ignoring case, wins, in the order
                            // the search returned them.
                            if (!commonListsearchItems.Exists(x => x.Title.ToLower() == sharepoinItem.Title.ToLower()))
                                commonListsearchItems.Add(sharepoinItem);
                        }
                    }
                }
                else
                {
                    Logger.Info("PluginHost is null.");
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Something went wrong while getting Sharepoint Suggestions Based on Tags... ", ex);
            }
            return commonListsearchItems;
        }

        /// <summary>
        /// To get SharePoint courses for knowledge map
        /// </summary>
        /// <returns></returns>
        public static List<SharepointItem> GetSharePointCoursesForKmap(int productId)
        {
            // Unlike the other fetch methods, this one does not check PluginHost first. A null
            // mapping list makes the foreach below throw, and an empty list is returned.
            Logger.Info("In GetSharePointCoursesForKmap method of PluginDataProvider");
            List<SharepointItem> commonListItems = new List<SharepointItem>();
            try
            {
                string libraryName = string.Empty;
                List<string> suggestion = new List<string>();

                // The loop does not stop at a match, so if several entries share the product ID,
                // the last one's library name is used.
                foreach (ProductLibraryMapping val in PluginHostProviderCA.ProductLibraryMappingData)
                {
                    if (val.ProductID == Convert.ToString(productId))
                    {
                        libraryName = val.LibraryName;
                    }
                }

                Logger.Info("Library name in Get Sharepoint Courses for Kmap: " + libraryName);
                // Nothing is fetched unless the session is marked as SharePoint, and in that case
                // the result stays empty.
                if (SessionGlobals.CASessionInformation.IsSharepoint)
                {
                if (!string.IsNullOrEmpty(libraryName))
                {
                    List<CAProperties> sharepointDataCollection = Retry.Run(() => PluginHostProviderCA.GetRootFolderList(libraryName),
                        Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);

                    Logger.Info("Sharepoint Courses Data : " + (sharepointDataCollection == null ? "null" : sharepointDataCollection.Count.ToString() + " items"));
                    foreach (CAProperties sharepointData in sharepointDataCollection)
                    {
                        SharepointItem sharepoinItem = new SharepointItem();
                        sharepoinItem.UniqueId = sharepointData.UniqueId;
                        sharepoinItem.Title = sharepointData.Title;
                        sharepoinItem.Description = sharepointData.Description;
                        sharepoinItem.Author = sharepointData.Author;
                        sharepoinItem.Date = DateTime.Parse(sharepointData.Created);
                        sharepoinItem.LastUpdatedDate = sharepointData.Created;
                        sharepoinItem.Link = sharepointData.Url;
                        sharepoinItem.SortOrder = sharepointData.SortOrder;
                        sharepoinItem.CourseLevel = sharepointData.CourseLevel;
                        sharepoinItem.LibraryName = Convert.ToString(sharepointData.LibraryName);

                        //we here want to have the same structure of the course as the hub
                        sharepoinItem.CourseID = sharepointData.UniqueId;
                        // TitleWithId is just the plain title, and RelativeUrl is the full link.
                        // The Data object mirrors the ID, library and link so the item matches the
                        // course shape used elsewhere.
                        sharepoinItem.TitleWithId = sharepointData.Title;
                        sharepoinItem.RelativeUrl = sharepoinItem.Link;
                        sharepoinItem.Data.CourseID = sharepoinItem.CourseID;
                        sharepoinItem.Data.LibraryName = sharepoinItem.LibraryName;
                        sharepoinItem.Data.RelativeUrl = sharepoinItem.Link;
                        // The type is tagged with the enum member's name text, which marks the
                        // item's source as SharePoint.
                        sharepoinItem.type = ContentType.SharePoint.ToString();
                        // Duplicate titles, ignoring case, are dropped, and the first occurrence
                        // is kept.
                        if (!commonListItems.Exists(x => x.Title.ToLower() == sharepoinItem.Title.ToLower()))
                            commonListItems.Add(sharepoinItem);
                    }
                }
                else
                    Logger.Info("In GetSharePointCoursesForKmap method of PluginDataProvider: libraryName is empty or null");
                }
            }
            catch (Exception ex)
            {
                Logger.Error("unable to get Sharepoint courses for knowledge map.", ex);
            }
            return commonListItems;
        }
    }
}
