/*
 * Fetches account-specific content for the calling product and keeps it in per-key feed readers
 * shared through CAFeedReaderInstances. GetInstance hands out one instance. GetContent builds a
 * key from the product details and content type on first use. It then either returns a copy of the
 * cached list or logs into SharePoint on a dedicated STA thread, pulls user data from the plugin
 * provider, loads it into the key's CAFeedReader and returns a copy. The DataSource argument
 * chooses between cached and fresh data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.UI.ConnectAdvisorReader;
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Advisor.Business.Plugin;
using Bentley.Connect.Advisor.UI.Models;
using Bentley.Connect.Advisor.UI.Views;
using Bentley.Connect.Client.Framework;
using Bentley.Connect.Advisor.Business.DataProviders;
using System.Threading;
namespace Bentley.Connect.Advisor.UI.Productivity
{
    public class CC_AccountContent : ICC_Content
    {
        private string m_Feature;
        private SortType m_SortType;

        /// <summary>
        /// Private, so instances come only from GetInstance.
        /// </summary>
        private CC_AccountContent()
        {
            this.CacheRefreshKey = "SharepointRefreshInterval";

             Logger.Info("AccountContent initialized");
        }

        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call.
        /// </summary>
        public static CC_AccountContent GetInstance()
        {
            if (_instance == null)
            {
                _instance = new CC_AccountContent();
            }

            return _instance;
        }

        public string Feature
        {
            get { return m_Feature; }
            set { m_Feature = value; }
        }

        public SortType SortType
        {
            get { return m_SortType; }
            set { m_SortType = value; }
        }

        /// <summary>
        /// Static, so the user details fetched by the first GetContent call are reused by every
        /// later call for the life of the process.
        /// </summary>
        public static UserInfo UserDetails
        {
            get;
            private set;
        }

        public string CacheRefreshKey
        {
            get;
            set;
        }

        private static global::Common.Logging.ILog Logger = global::Common.Logging.LogManager.GetLogger(typeof(CC_AccountContent));

        public List<CommonItem> GetContent(string contentType, CallingProductInformation productDetails, DataSource CacheORWeb)
        {
            List<CommonItem> commonItemList = new List<CommonItem>();

            try
            {
                // The key is computed only while Feature is empty, so later calls keep the first
                // key even if contentType or the product details differ.
                if (String.IsNullOrEmpty(this.Feature))
                {
                    SetFeatureName(contentType, productDetails);
                }

                m_SortType = SortType.SortByCustomExpr;
                if (UserDetails == null)
                {
                    UserDetails = Bentley.Connect.Client.Framework.Manager.GetManager().UserManager.UserInfo;
                }
                string userEmailID = UserDetails == null ? string.Empty : UserDetails.UserEmail;
                PluginHostProviderCA.CheckForProprietaryContentStatus(true, false);

                // A Web request for a cached key discards the old reader so fresh data loads into
                // a new one. A Cache request for a cached key returns a copy without contacting
                // SharePoint. A Cache request with no reader for the key falls through and fetches
                // like a Web request.
                if ((CAFeedReaderInstances.Instances.ContainsKey(Feature)) && (CacheORWeb.Equals(DataSource.Web)))
                {
                    CAFeedReaderInstances.Instances.Remove(Feature);
                    CAFeedReaderInstances.Instances.Add(Feature, new CAFeedReader());
                }
                else if ((CAFeedReaderInstances.Instances.ContainsKey(Feature)) && (CacheORWeb.Equals(DataSource.Cache)))
                {
                    return CAFeedReaderInstances.Instances[Feature].CommonItemList.ToList();
                }

                // The login runs on its own single-threaded apartment thread, and Join blocks the
                // caller until it ends, so login has finished before user data is requested below.
                Thread staThread = new Thread(() =>
                {
                    PluginHostProviderCA.InitializeAndLoginForSharePoint(userEmailID, true);
                    Logger.Info("IsSharePointLoginSuccessful " + Globals.CASessionInformation.IsSharePointLoginSuccessful.ToString());

                });

                staThread.SetApartmentState(ApartmentState.STA);
                staThread.Start();
                staThread.Join();

                commonItemList = PluginDataProvider.GetUserData(productDetails.ProductId.ToString(), productDetails.Generation, productDetails.ReleaseLabel);

                // Needed when the key was never cached; after the Web branch above the reader
                // already exists.
                if (!CAFeedReaderInstances.Instances.ContainsKey(Feature))
                {
                    CAFeedReaderInstances.Instances.Add(Feature, new CAFeedReader());
                }
                DateTime curTime = DateTime.Now;
                CAFeedReaderInstances.Instances[Feature].CachedOnDateTime = curTime;

                Logger.Info("Feature " + m_Feature + " is Cached on " + curTime.ToString());

                CAFeedReaderInstances.Instances[Feature].LoadCommonUrlDirectly(commonItemList, CAFeedReaderInstances.Instances[Feature].RegionCommonItems, CAFeedReaderInstances.Instances[Feature].CategoryCommonItems, CAFeedReaderInstances.Instances[Feature].LanguageCommonItems, CAFeedReaderInstances.Instances[Feature].BrandCommonItems, CAFeedReaderInstances.Instances[Feature].CourseLevelCommonItems, CAFeedReaderInstances.Instances[Feature].ItemsCategory, CAFeedReaderInstances.Instances[Feature].CommonItemList);
                // ToList hands back a new list, so callers cannot add or remove items in the
                // reader's cached list through it.
                commonItemList = CAFeedReaderInstances.Instances[Feature].CommonItemList.ToList();
            }
            catch (Exception ex)
            {
                // Any failure reaches the caller as an exception rather than as an empty list.
                throw ex;
            }
            return commonItemList;
        }

        public string SetFeatureName(string contentType, CallingProductInformation productDetails)
        {
            // Example: ProductId 1000, Generation 10, ReleaseLabel "Connect Edition" and
            // contentType "Learning" give "1000_10_Connect Edition_Learning".
            this.m_Feature = productDetails.ProductId.ToString() + "_" + productDetails.Generation + "_" + productDetails.ReleaseLabel + "_" + contentType;
            Logger.Info("Feature set to " + m_Feature);
            return m_Feature;
        }
        private static CC_AccountContent _instance;
    }
}
