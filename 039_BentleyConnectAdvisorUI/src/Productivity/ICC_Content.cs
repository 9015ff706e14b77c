using System.Collections.Generic;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.UI.Models;

namespace Bentley.Connect.Advisor.UI.Productivity
{
    /// <summary>
    /// Written from its callers: one provider of a content type that the content presenter lists (account content,
    /// on-demand and live webinars).
    /// </summary>
    public interface ICC_Content
    {
        string Feature { get; set; }

        SortType SortType { get; set; }

        string CacheRefreshKey { get; set; }

        List<CommonItem> GetContent(string contentType, CallingProductInformation productDetails, DataSource CacheORWeb);

        string SetFeatureName(string contentType, CallingProductInformation productDetails);
    }
}
