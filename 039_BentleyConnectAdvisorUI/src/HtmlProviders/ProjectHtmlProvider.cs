using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Bentley.Connect.Advisor.UI.HtmlProviders
{
    /// <summary>
    /// Builds the HTML card for a connected project, with an optional recommender line and an
    /// unread badge.
    /// </summary>
    public class ProjectHtmlProvider
    {
        #region Singleton Instance

        private static readonly object padlock = new object();
        private static ProjectHtmlProvider instance = null;

        public static ProjectHtmlProvider Instance
        {
            get
            {
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new ProjectHtmlProvider();
                    }
                    return instance;
                }
            }
        }
        #endregion

        #region Private Method
        private string GetIconMarkup(ProjectItem item)
        {
            string iconPath = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameConnectIcon);
            string altText = Resources.TextConnectedProject;
            var result = $@"
                        <div>
                            <img class=""content-icon"" 
                                 src=""{iconPath}"" 
                                 title=""{altText}"" />
                        </div>";
            return result;
        }

        private static string EncodeJsStringAttribute(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            var js = value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
            return WebUtility.HtmlEncode(js);
        }
        #endregion

        #region DefaultHtml

        public string GetDefaultHTMLMarkup(ProjectItem item)
        {
            var recommendedByUser = string.Empty;
            List<string> recommendBy =null;
            if (!string.IsNullOrEmpty(item.RecommendedBy))
            {
                 // Names are split on commas, trimmed and deduplicated. For example, "Ann Lee,
                 // Bob,Ann Lee" becomes [Ann Lee, Bob]. A value made only of commas yields an
                 // empty list, but the header text is still set.
                 recommendBy = new List<string>(item.RecommendedBy
                .Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries)
                .Select(name => name.Trim()).Distinct());
                recommendedByUser = "Recommended By: ";
                for (int i = 0; i < recommendBy.Count; i++)
                {
                    recommendedByUser += recommendBy[i].Trim();
                    if (i < recommendBy.Count - 1)
                    {
                        recommendedByUser += ", ";
                    }
                }
            }


            var badgeClass = string.Empty;
            // Only the exact, case-sensitive value "not viewed" shows the unread badge, which is
            // placed through an id attribute.
            if (!string.IsNullOrEmpty(item.StatusForRecommend) && item.StatusForRecommend.Equals("not viewed"))
            {
                badgeClass = "id=\"badgeCompleted\" data-badge=\"\"";
            }

            var restrictedTitle = item.RestrictedTitle == null ? Globals.StringHelper.GetRestrictedString(item.Title, Globals.CASessionInformation.RestrictedTitleLength) : item.RestrictedTitle;
            var restrictedDescription = item.RestrictedDescription == null ? Globals.StringHelper.GetRestrictedString(item.Description, Globals.CASessionInformation.RestrictedDescriptionLength) : item.RestrictedDescription;
            var desc = item.Description == null ? "" : item.Description;
            var fullToolTip = Globals.CASessionInformation.SessionComData.UseCompactUI ? item.Title.Replace("\"", "&quot;") + $"\n\n{desc.Replace("\"", "&quot;")}" : item.Title.Replace("\"", "&quot;");
            var ptojectUsageHtml = $@"
                            <div class=""common-item""  itemType=""{item.Type.ToString()}"" itemID=""{WebUtility.HtmlEncode(item.ProjectID)}"" itemSubType=""{item.SubType.ToString()}"">

                                <!-- icon -->
                                {GetIconMarkup(item)}";
            // The badge and the tighter margin are added only when a recommender line follows the
            // title.
            if (!string.IsNullOrEmpty(recommendedByUser))
            {
                ptojectUsageHtml = ptojectUsageHtml + $@"<h4 class=""common-title""{badgeClass} style=""margin-bottom:0px""
                                            title=""{fullToolTip}"" ><a onclick=""OpenProjectUrl('{EncodeJsStringAttribute(item.ProjectID)}','{item.Type.ToString()}', '{item.SubType.ToString()}' )""
                                               href=""javascript:void(0);"" >{BaseHtmlProvider.GetSafeString(restrictedTitle)}</a></h4>";

            }
            else
            {
                ptojectUsageHtml = ptojectUsageHtml + $@"<h4 class=""common-title"" 
                                            title=""{fullToolTip}"" ><a onclick=""OpenProjectUrl('{EncodeJsStringAttribute(item.ProjectID)}','{item.Type.ToString()}', '{item.SubType.ToString()}' )""
                                               href=""javascript:void(0);"" >{BaseHtmlProvider.GetSafeString(restrictedTitle)}</a></h4>";

            }

            if (!string.IsNullOrEmpty(recommendedByUser))
            {
                // With several recommenders, only the first word of the first name is shown plus a
                // count of the others, for example "Ann and +1". The full list stays in the
                // tooltip.
                if (recommendBy.Count==1)
                {
                    ptojectUsageHtml = ptojectUsageHtml + $@"<h4 class=""common-title-recommend"" title=""{WebUtility.HtmlEncode(recommendedByUser)}"" >Recommended By: {BaseHtmlProvider.GetHtmlEncodedString(recommendBy[0])}</h4>";
                }
                else
                {
                    var fname = recommendBy[0].Split(' ')[0];
                    var name = string.IsNullOrEmpty(fname) ? recommendBy[0] : fname;
                    ptojectUsageHtml = ptojectUsageHtml + $@"<h4 class=""common-title-recommend"" title=""{WebUtility.HtmlEncode(recommendedByUser)}"" >Recommended By: {BaseHtmlProvider.GetHtmlEncodedString(name)} and +{(recommendBy.Count - 1).ToString()}</h4>";
                }
                
            }

            ptojectUsageHtml = ptojectUsageHtml + $@"<p class=""common-description"" title=""{desc.Replace("\"", "&quot;")}"">{(Globals.CASessionInformation.SessionComData.UseCompactUI ? "" : (Globals.CASessionInformation.IsDisplayEntire ? BaseHtmlProvider.GetSafeString(item.Description) : BaseHtmlProvider.GetSafeString(restrictedDescription)))}</p>
                                
                                <!-- footer items -->
                                    <p class=""common-info"">
                                    </p>

                            </div>
                            ";
            return ptojectUsageHtml;
        }
        #endregion
    }
}
