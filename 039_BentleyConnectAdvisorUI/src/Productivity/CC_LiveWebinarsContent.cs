/*
 * Supplies live webinar items for a brand and caches them per feature key in the shared
 * CAFeedReaderInstances.Instances dictionary. GetInstance hands out one lazily created object. On
 * first use, GetContent builds the key through SetFeatureName. It then either returns the cached
 * reader's items, or fetches fresh items from UpcomingEventsDataManager, stamps the reader with
 * the fetch time, loads the items into it and returns a copy of its CommonItemList. The DataSource
 * argument decides whether an existing entry is reused or replaced.
 */
using Bentley.Connect.Advisor.UI.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Connect.Advisor.Business.DataManagers;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.UI.ConnectAdvisorReader;
using Common.Logging;

namespace Bentley.Connect.Advisor.UI.Productivity
{
    public class CC_LiveWebinarsContent : ICC_Content
    {
         private static CC_LiveWebinarsContent _instance;
        private string m_Feature;
        private SortType m_SortType;
        private static readonly ILog Logger = LogManager.GetLogger(typeof(CC_LiveWebinarsContent));

        
        /// <summary>
        /// The constructor is private, so instances come only from GetInstance. CacheRefreshKey is
        /// stored for other code and is not read in this class.
        /// </summary>
        private CC_LiveWebinarsContent()
        {
            CacheRefreshKey = "EventsRefreshInterval";
            Logger.Info("LiveWebinarsContent initialized");
        }

        public static CC_LiveWebinarsContent GetInstance()
        {
            // The first call creates the instance and later calls return that same object, so
            // Feature and SortType carry over between uses.
            if (_instance == null)
                _instance = new CC_LiveWebinarsContent();
            return _instance;
        }



        public string Feature 
        { 
            get 
            { 
                return m_Feature; 
            } 
            set 
            {
                m_Feature = value;
            }
        }

        public SortType SortType
        {
            get
            {
                return m_SortType;
            }
            set
            {
                m_SortType = value;
            }
        }

        public string CacheRefreshKey { get; set; }

        /// <summary>
        /// Gets content for the feature
        /// </summary>
        /// <param name="contentType"></param>
        /// <param name="productDetails"></param>
        /// <param name="CacheORWeb"></param>
        /// <returns></returns>
        public List<CommonItem> GetContent(string contentType, CallingProductInformation productDetails, DataSource CacheORWeb)
        {  
            List<CommonItem> commonItems = new List<CommonItem>();
            
            try
            {
                // Feature is set only while it is empty, so the first call fixes the cache key.
                // Later calls with another brand or content type still read and write under that
                // key.
                if(string.IsNullOrEmpty(Feature))
                {
                    SetFeatureName(contentType, productDetails);
                }
                // Resets the sort type on each call, overriding any value assigned through
                // SortType.
                m_SortType = SortType.SortOrderAsc;
                
                //Check cached feeds instances status in the Global.
                if (CAFeedReaderInstances.Instances.ContainsKey(Feature) && CacheORWeb.Equals(DataSource.Web))
                {
                    //removing the previous instance upon cached datetime information
                    CAFeedReaderInstances.Instances.Remove(Feature);
                    //adding a new instances to the global
                    CAFeedReaderInstances.Instances.Add(Feature, new ConnectAdvisorReader.CAFeedReader());
                }

                else if (CAFeedReaderInstances.Instances.ContainsKey(Feature) && CacheORWeb.Equals(DataSource.Cache))
                {
                    // In Cache mode, an existing entry is returned as a copy, with no fetch and no
                    // new timestamp. Web mode with an existing entry, and any call with no entry,
                    // fall through to a fetch.
                    return CAFeedReaderInstances.Instances[Feature].CommonItemList.ToList();
                }

                // The brand is read from productDetails on every fetch, not from the stored key,
                // so productDetails must be non-null here.
                commonItems = UpcomingEventsDataManager.GetLiveWebinars(productDetails.BrandName, "20", "DateAsc");

                //Should create a new feed Instance if not available in the global
                if (!CAFeedReaderInstances.Instances.ContainsKey(Feature))
                {
                    // Needed on a first fetch; in Web mode the entry was already replaced above,
                    // so this is skipped.
                    CAFeedReaderInstances.Instances.Add(Feature, new ConnectAdvisorReader.CAFeedReader());
                }
                
                //Setting the cached on date time to the instance and global
                var CacheDate = DateTime.Now;
                // The local fetch time is recorded before the items are loaded.
                CAFeedReaderInstances.Instances[Feature].CachedOnDateTime = CacheDate;
                Logger.Info("Feature " + m_Feature + " is Cached on " + CacheDate.ToString());
                //processing the common items list returned from source
                CAFeedReaderInstances.Instances[Feature].LoadCommonUrlDirectly(commonItems,
                                                    CAFeedReaderInstances.Instances[Feature].RegionCommonItems,
                                                    CAFeedReaderInstances.Instances[Feature].CategoryCommonItems,
                                                    CAFeedReaderInstances.Instances[Feature].LanguageCommonItems,
                                                    CAFeedReaderInstances.Instances[Feature].BrandCommonItems,
                                                    CAFeedReaderInstances.Instances[Feature].CourseLevelCommonItems,
                                                    CAFeedReaderInstances.Instances[Feature].ItemsCategory,
                                                    CAFeedReaderInstances.Instances[Feature].CommonItemList);

                // ToList returns a new list, so callers can reorder or filter it without changing
                // the cached CommonItemList, although the items themselves are shared.
                commonItems = CAFeedReaderInstances.Instances[Feature].CommonItemList.ToList();
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return commonItems;
        }

        /// <summary>
        /// Sets the Feature Name unique.
        /// </summary>
        /// <returns></returns>
        public string SetFeatureName(string contentType, CallingProductInformation productDetails)
        {
            // Example: BrandName "BrandA" with contentType "LiveWebinars" gives the key
            // "BrandA_LiveWebinars". A null BrandName leaves just "_LiveWebinars".
            m_Feature = productDetails.BrandName + "_" + contentType;
            Logger.Info("Feature set to " + m_Feature);
            return m_Feature;
        }
    }
}
