/*
 * Supplies the on-demand webinar list for a brand and keeps one feed reader per key in the shared
 * CAFeedReaderInstances dictionary. GetContent builds the key on first use. It then either returns
 * the cached reader's items, replaces the reader and refetches when the web source is asked for,
 * or creates a reader when none exists. Fetched items go through the reader's
 * LoadCommonUrlDirectly, and the caller gets a copy of its CommonItemList.
 */
using Bentley.Connect.Advisor.UI.Common;
using Bentley.Connect.Advisor.Business.DataManagers;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.UI.ConnectAdvisorReader;
using Bentley.Connect.Advisor.UI.Models;
using Common.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.Connect.Advisor.UI.Productivity
{
    public class CC_OnDemandWebinarsContent : ICC_Content
    {
        private static CC_OnDemandWebinarsContent _instance;
        private string m_Feature;
        private SortType m_SortType;
        private static readonly ILog Logger = LogManager.GetLogger(typeof(CC_OnDemandWebinarsContent));
                
        private CC_OnDemandWebinarsContent()
        {
            CacheRefreshKey = "EventsRefreshInterval";
            Logger.Info("OnDemandWebinarsContent initialized");
        }

        /// <summary>
        /// The first call creates the instance and each later call returns that same object, so
        /// Feature and SortType are shared by all callers.
        /// </summary>
        public static CC_OnDemandWebinarsContent GetInstance()
        {
            if (_instance == null)
                _instance = new CC_OnDemandWebinarsContent();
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
                // Feature is computed only while it is empty, so after the first call the key
                // stays fixed even if later calls pass a different brand or content type.
                if (string.IsNullOrEmpty(Feature))
                {
                    SetFeatureName(contentType, productDetails);
                }
                // The sort type is reset to DateDesc on every call, overriding any value set
                // beforehand through the SortType property.
                m_SortType = SortType.DateDesc;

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
                    // ToList hands back a new list, so callers can reorder or add to the result
                    // without altering the cached CommonItemList.
                    return CAFeedReaderInstances.Instances[Feature].CommonItemList.ToList();
                }

                // This fetch runs when no reader exists, after a Web request has replaced the
                // reader, or for any other DataSource value, in which case the existing reader is
                // kept and reloaded. A null productDetails throws here.
                commonItems = UpcomingEventsDataManager.GetOnDemandWebinars(productDetails.BrandName, "20", "DateDesc");


                //Should create a new feed Instance if not available in the global
                if (!CAFeedReaderInstances.Instances.ContainsKey(Feature))
                {
                    // After the Web branch the key already exists, so this Add runs only for a key
                    // seen for the first time.
                    CAFeedReaderInstances.Instances.Add(Feature, new ConnectAdvisorReader.CAFeedReader());
                }
                
                //Setting the cached on date time to the instance and global
                var CacheDate = DateTime.Now;
                // DateTime.Now stamps the reader with the local time of this fetch.
                CAFeedReaderInstances.Instances[Feature].CachedOnDateTime = CacheDate;
                Logger.Info("Feature " + m_Feature + " is Cached on " + CacheDate.ToString());
                //processing the common items list returned from sources
                CAFeedReaderInstances.Instances[Feature].LoadCommonUrlDirectly(commonItems,
                                                    CAFeedReaderInstances.Instances[Feature].RegionCommonItems,
                                                    CAFeedReaderInstances.Instances[Feature].CategoryCommonItems,
                                                    CAFeedReaderInstances.Instances[Feature].LanguageCommonItems,
                                                    CAFeedReaderInstances.Instances[Feature].BrandCommonItems,
                                                    CAFeedReaderInstances.Instances[Feature].CourseLevelCommonItems,
                                                    CAFeedReaderInstances.Instances[Feature].ItemsCategory,
                                                    CAFeedReaderInstances.Instances[Feature].CommonItemList);
                // Every argument after the first is one of this same reader's collections. The
                // returned items are read back from its CommonItemList and copied.
                commonItems = CAFeedReaderInstances.Instances[Feature].CommonItemList.ToList();

            }
            catch (Exception ex)
            {
                // Exceptions are not handled here and reach the caller of GetContent.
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
            // A null BrandName concatenates as empty, so a contentType of "Webinars" gives the key
            // "_Webinars". A null productDetails throws NullReferenceException.
            m_Feature = productDetails.BrandName + "_" + contentType;
            Logger.Info("Feature set to " + m_Feature);
            return m_Feature;
        }
    }
}
