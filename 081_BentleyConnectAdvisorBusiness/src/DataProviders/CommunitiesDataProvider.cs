/*
 * Fetches a Communities RSS feed and returns its entries as CommonItem objects, newest first.
 * GetMostRecentCommunities resolves a base URL from buddiName, appends partUrl and criteria, and
 * obtains a security token for that base URL. It then downloads and parses the feed through
 * CARssProxyService inside Retry.Run with the configured MaxRetries. Failures are logged and
 * rethrown.
 */
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.Globals;
using Bentley.Connect.Advisor.Business.Security;
using Bentley.Connect.Advisor.Business.Services;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Cloud.Interface;
using Common.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace Bentley.Connect.Advisor.Business.DataProviders
{
    public static class CommunitiesDataProvider
    {
        private static ILog Logger = LogManager.GetLogger(typeof(CommunitiesDataProvider));

        public static List<CommonItem> GetMostRecentCommunities(string criteria = "", string buddiName = "", string partUrl = "", System.Threading.CancellationTokenSource cts = null)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            List<CommonItem> retVal = new List<CommonItem>();
            string serviceUrl;
            try
            {
                serviceUrl = Utilities.GetUrlFromBuddi(buddiName);

                // Plain concatenation adds no separators or encoding, so partUrl and criteria must
                // already carry any slashes and query syntax; with both left empty, the base URL
                // is used as is.
                string url = serviceUrl + partUrl + criteria;

                // The token is fetched once, before retrying, so every attempt reuses the same
                // "SAML "-prefixed value.
                string securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(serviceUrl);

                var token = cts != null ? cts.Token : System.Threading.CancellationToken.None;
                retVal = Retry.Run(() =>
                {
                    if (token.IsCancellationRequested)
                        token.ThrowIfCancellationRequested();
                    var task = new System.Threading.Tasks.Task<System.Collections.Generic.List<CommonItem>>(() =>
                    {
                        // The feed is parsed as the RSS content type, and the calling thread waits
                        // for this task through task.Result.
                        return CARssProxyService.DeserializeFromUrl(url, securityToken, ContentType.RSS.ToString());
                    }, token);

                    task.Start();
                    return task.Result;
                }, Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to get recent Communities feeds " + ex.Message);
                throw;
            }
            // The list is sorted by Date, newest first, only after a successful run.
            retVal = retVal.OrderByDescending(x => x.Date).ToList();
            Logger.Info("GetMostRecentCommunities took " + stopwatch.ElapsedMilliseconds + " milliseconds.");
            return retVal;
        }
    }
}
