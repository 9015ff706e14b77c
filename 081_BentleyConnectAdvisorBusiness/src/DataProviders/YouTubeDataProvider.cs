/*
 * Supplies the most recent YouTube items for the session's product and prefers the local cache
 * when GetDataFromLocal is set. On a cache miss it calls the RSS proxy with a SAML token through
 * Retry.Run. It then writes the result back to the cache on a background task that it does not
 * wait for.
 */
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Advisor.Business.Globals;
using Bentley.Connect.Advisor.Business.Security;
using Bentley.Connect.Advisor.Business.Services;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.YouTubeModel;
using Bentley.Connect.Cloud.Interface;
using Newtonsoft.Json;
using Common.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using Bentley.Connect.Client.Framework;

namespace Bentley.Connect.Advisor.Business.DataProviders
{
    static class YouTubeDataProvider
    {
        static readonly ILog Logger = LogManager.GetLogger(typeof(YouTubeDataProvider));

        /// <summary>
        /// A null or empty cache result starts the remote fetch. Failures are logged by message
        /// only and rethrown, and the elapsed time is logged only on success.
        /// </summary>
        public static List<CommonItem> GetMostRecentYoutube()
        {
            Stopwatch stopWatch = Stopwatch.StartNew();
            List<CommonItem> commonListItems = new List<CommonItem>();

            try
            {
                if (Entity.Globals.CASessionInformation.GetDataFromLocal)
                    commonListItems = LocalCacheDatabase.GetMostRecentYoutube();
                if (commonListItems == null || commonListItems.Count< 1)
                {
                    string url = Utilities.rssProxyServiceUrl + "getyoutubevideos?request.productid=" + Entity.Globals.CASessionInformation.ProductId.ToString();
                    string securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Utilities.rssProxyServiceRelyingPartyUrl);

                    // Passes ConnectAdvisorSettings.MaxRetries and FailureHandling.HandleFailure
                    // to Retry.Run, which governs repeats and the outcome on failure.
                    commonListItems = Retry.Run<List<CommonItem>>(() =>
                    {
                        return CARssProxyService.DeserializeFromUrl(url, securityToken, ContentType.YouTube.ToString());
                    }, ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);

                    //Asynchronously store youtube details in DataBase for future use
                    Task.Run(() => 
                    {
                        // May run after the method has returned and reads the same list handed to
                        // the caller. The foreach casts each item to YouTubeItem before the list
                        // is serialized as JSON under the MostRecentYoutube key.
                        List<YouTubeItem> youtubepcommonitem = new List<YouTubeItem>();
                        foreach (YouTubeItem item in commonListItems)
                        {
                            youtubepcommonitem.Add(item);
                        }
                        LocalCacheDatabase.UpdateLocalCacheDataTable("MostRecentYoutube", JsonConvert.SerializeObject(youtubepcommonitem));
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to get recent youtube videos " + ex.Message);
                throw;
            }

            Logger.Info("GetMostRecentYoutube took " + stopWatch.ElapsedMilliseconds.ToString() + " milliseconds.");
            return commonListItems;
        }
    }
}
