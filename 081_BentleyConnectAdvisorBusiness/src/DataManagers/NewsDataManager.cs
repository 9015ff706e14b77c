/*
 * Returns the News and Announcements items. It reads from the local cache first and falls back to
 * the RSS proxy service when the cache yields nothing. Items fetched remotely are marked as News
 * and written back to the cache on a background task, so later calls with GetDataFromLocal set can
 * be served locally.
 */
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Advisor.Business.Security;
using Bentley.Connect.Advisor.Business.Services;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Cloud.Interface;
using Common.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Bentley.Connect.Advisor.Business.DataManagers
{
    public static class NewsDataManager
    {
        #region " Variables "

        private static ILog Logger = LogManager.GetLogger(typeof(NewsDataManager));

        #endregion

        #region " Public Methods "

        /// <summary>
        /// This Method Will Get the News and Announcements from designated datasource
        /// </summary>
        /// <returns>
        /// Returns the rssItems containing the news items.
        /// </returns>
        public static List<CommonItem> GetNewsAndAnnouncements()
        {
            Stopwatch sw = Stopwatch.StartNew();
            List<CommonItem> rssListItems = new List<CommonItem>();
            try
            {
                // When GetDataFromLocal is false, rssListItems stays the empty list created above,
                // and the remote branch runs.
                if (Entity.Globals.CASessionInformation.GetDataFromLocal)
                    rssListItems = LocalCacheDatabase.GetNews();

                // A null or empty cache result means a cache miss. Cached items are stamped as
                // News and returned without a network call.
                if (rssListItems != null && rssListItems.Count > 0)
                {
                    rssListItems.ForEach(c => c.Type = ContentType.News);
                }
                else
                {
                    // For example, a ProductId of 1234 gives rssProxyServiceUrl +
                    // "getnews?request.productid=1234".
                    string url = Common.Utilities.rssProxyServiceUrl + "getnews?request.productid=" + Entity.Globals.CASessionInformation.ProductId.ToString();
                    // The token is requested for the proxy's relying-party URL and sent with the
                    // "SAML " prefix.
                    var securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Common.Utilities.rssProxyServiceRelyingPartyUrl);

                    rssListItems = Retry.Run(() =>
                    {
                        return CARssProxyService.DeserializeFromUrl(url, securityToken, ContentType.News.ToString());
                    }, Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);

                    // Nothing is cached when the fetch returns null or an empty list, so the next
                    // call tries the service again.
                    if (rssListItems != null && rssListItems.Count > 0)
                    {
                        rssListItems.ForEach(c => c.Type = ContentType.News);

                        // The cache write is fire-and-forget: the method returns without waiting
                        // for it, and an exception inside it does not reach the catch below. Each
                        // item is cast to RSSItem before the list is serialized into the "News"
                        // table.
                        Task.Run(() =>
                        {
                            List<RSSItem> rssItems = new List<RSSItem>();
                            foreach (RSSItem item in rssListItems)
                            {
                                rssItems.Add(item);
                            }
                            LocalCacheDatabase.UpdateLocalCacheDataTable("News", JsonConvert.SerializeObject(rssItems));
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to get news and announcements " + ex.Message);
                // The exception is rethrown to the caller after logging, so the timing line below
                // is not reached on failure.
                throw;
            }

            Logger.Info("GetNewsAndAnnouncements took " + sw.ElapsedMilliseconds + " milliseconds.");
            return rssListItems;
        }
        #endregion
    }
}
