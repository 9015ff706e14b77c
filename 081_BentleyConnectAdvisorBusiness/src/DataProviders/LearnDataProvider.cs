using System.Collections.Generic;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Advisor.Business.Globals;
using Bentley.Connect.Advisor.Business.Security;
using Bentley.Connect.Advisor.Business.Services;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;

namespace Bentley.Connect.Advisor.Business.DataProviders
{
    /// <summary>
    /// The product's most recent LEARN courses: from the local cache when the session reads local data, else from
    /// the RSS proxy service, as YouTubeDataProvider does for the product's videos.
    /// </summary>
    static class LearnDataProvider
    {
        public static List<CommonItem> GetMostRecentLearn()
        {
            List<CommonItem> commonListItems = new List<CommonItem>();
            if (Entity.Globals.CASessionInformation.GetDataFromLocal)
                commonListItems = LocalCacheDatabase.GetMostRecentLearn();
            if (commonListItems == null || commonListItems.Count < 1)
            {
                string url = Utilities.rssProxyServiceUrl + "getlearncourses?request.productid=" + Entity.Globals.CASessionInformation.ProductId.ToString();
                string securityToken = "SAML " + SecurityTokenManager.GetSecurityToken(Utilities.rssProxyServiceRelyingPartyUrl);
                commonListItems = Retry.Run(() => CARssProxyService.DeserializeFromUrl(url, securityToken, ContentType.LEARN.ToString()),
                    ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
            }
            return commonListItems ?? new List<CommonItem>();
        }
    }
}
