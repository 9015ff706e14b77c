/*
 * Returns the QuickStarts video items. It uses the local cache when allowed and available, and
 * otherwise requests them from the RSS proxy service for the session's product, culture,
 * generation and, when set, release label. Each remote fetch is followed by a background task that
 * stores the result as JSON in the "QuickStarts" cache table.
 */
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Advisor.Business.Security;
using Bentley.Connect.Advisor.Business.Services;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.LearnModel;
using Bentley.Connect.Cloud.Interface;
using Common.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Bentley.Connect.Advisor.Business.DataManagers
{
    public static class QuickStartsDataManager
    {
        #region " Variables "

        private static ILog Logger = LogManager.GetLogger(typeof(QuickStartsDataManager));

        #endregion

        #region " Public Methods "

        /// <summary>
        /// This Method Will Get the QuickStarts videos from designated datasource
        /// </summary>
        /// <returns>
        /// Returns the Quick Stars videos items containing the Quick Stars videos items.
        /// </returns>
        public static List<CommonItem> GetQuickStarts()
        {
            Stopwatch sw = Stopwatch.StartNew();
            List<CommonItem> rssListItems = new List<CommonItem>();
            try
            {
                // Without GetDataFromLocal the list stays empty here, which forces the remote
                // request below.
                if (Entity.Globals.CASessionInformation.GetDataFromLocal)
                    rssListItems = LocalCacheDatabase.GetQuickStarts();

                // A null or empty cache result counts as a miss. Unlike News, cached items are
                // returned as they are, without setting their Type.
                if (rssListItems == null || rssListItems.Count < 1)
                {
                    // For example, ProductId 1234, culture en-US and generation G give
                    // "getquickstarts?request.productid=1234&request.culture=en-US&request.generation=G".
                    // "&request.releaseLabel=..." is appended to that only when a release label is
                    // set.
                    string url = Common.Utilities.rssProxyServiceUrl + "getquickstarts?request.productid=" + Entity.Globals.CASessionInformation.ProductId.ToString() + "&request.culture=" + Entity.Globals.CASessionInformation.CurrentCultureInfo + "&request.generation=" + Entity.Globals.CASessionInformation.Generation;
                    if (!string.IsNullOrEmpty(Entity.Globals.CASessionInformation.ReleaseLabel))
                    {
                        url += "&request.releaseLabel=" + Entity.Globals.CASessionInformation.ReleaseLabel; // Send release label only when it is available, else not
                    }
                    // The token is requested for the proxy's relying-party URL and sent with the
                    // "SAML " prefix.
                    var securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Common.Utilities.rssProxyServiceRelyingPartyUrl);

                    // The request is retried up to the configured MaxRetries, with
                    // FailureHandling.HandleFailure applied to failures.
                    rssListItems = Retry.Run(() =>
                    {
                        return CARssProxyService.DeserializeFromUrl(url, securityToken, ContentType.QuickStart.ToString());
                    }, Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);

                    // The cache write starts whatever the fetch returned, and the method does not
                    // wait for it to finish. Each item is cast to LearnItem, and the copied list
                    // is serialized as JSON into the "QuickStarts" table.
                    Task.Run(() =>
                    {
                        List<LearnItem> qsItems = new List<LearnItem>();
                        foreach (LearnItem item in rssListItems)
                        {
                            qsItems.Add(item);
                        }
                        LocalCacheDatabase.UpdateLocalCacheDataTable("QuickStarts", JsonConvert.SerializeObject(qsItems));
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to get QuickStarts videos " + ex.Message);
                // The exception is rethrown after logging, so callers see it and no timing line is
                // written.
                throw;
            }

            Logger.Info("GetQuickStarts took " + sw.ElapsedMilliseconds + " milliseconds.");
            return rssListItems;
        }
        #endregion
    }
}
