/*
 * Renders one asset as an HTML card string for the UI's web view, through a lazily created shared
 * instance. GetDefaultHTMLMarkup builds the card from the item's fields and from session display
 * settings (compact UI, show-entire-description, truncation lengths). The card holds the icon
 * block from GetIconMarkup, a clickable title that calls the page's OpenAssetUrl script function,
 * an optional recommenders line and the description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.SmartAdvisor.UI.Properties;

namespace Bentley.Connect.Advisor.UI.HtmlProviders
{
    class AssetHtmlProvider
    {
        #region Singleton AppTilePropertyHtmlProvider

        /// <summary>
        /// Guards the lazy creation in Instance so that concurrent first calls still get one shared
        /// provider.
        /// </summary>
        private static readonly object padlock = new object();
        private static AssetHtmlProvider instance = null;

        public static AssetHtmlProvider Instance
        {
            get
            {
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new AssetHtmlProvider();
                    }
                    return instance;
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns the same icon block whatever item is passed: an img that uses the resource path
        /// of the connect icon file, with the localized TextConnectedAsset text as its hover title.
        /// </summary>
        private string GetIconMarkup(AssetItem item)
        {
            string logo = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameConnectIcon);
            string titleText = Properties.Resources.TextConnectedAsset;

            string iconSnippet = @"
                        <div>
                            <img class=""content-icon"" 
                                 src=""" + logo + @""" 
                                 title=""" + titleText + @""" />
                        </div>";
            return iconSnippet;
        }

        public string GetDefaultHTMLMarkup(AssetItem item)
        {
            // recommendBy holds the full comma-joined list for the tooltip. recommendedBy keeps
            // the distinct names and stays null when RecommendedBy is null or empty. Every later
            // read of it sits behind the recommendBy emptiness check, which is empty in that same
            // case.
            var recommendBy = string.Empty;
            List<string> recommendedBy = null;
            if (!string.IsNullOrEmpty(item.RecommendedBy))
            {
                // Example: "X Y, Z,, X Y" splits to "X Y", " Z" and " X Y", with the empty entry
                // dropped. These are trimmed and de-duplicated to ["X Y", "Z"], which gives
                // recommendBy "Recommended By: X Y, Z".
                recommendedBy = new List<string>((item.RecommendedBy.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries).Select(name => name.Trim()).Distinct()));
                recommendBy = "Recommended By: ";
                for (int i = 0; i < recommendedBy.Count; i++)
                {
                    recommendBy += recommendedBy[i].Trim();
                    if (i < recommendedBy.Count - 1)
                    {
                        recommendBy += ", ";
                    }
                }
            }

            var newTag = string.Empty;
            // The match on "not viewed" is exact and case-sensitive. The resulting badge
            // attributes are placed on the title only in the recommended branch below.
            if (!string.IsNullOrEmpty(item.StatusForRecommend) && item.StatusForRecommend.Equals("not viewed"))
            {
                newTag = @"id=""badgeCompleted"" data-badge=""""";
            }

            // Restricted texts already stored on the item take precedence. Title and Description
            // are cut to the session's configured lengths only when those stored texts are null.
            var restrictedTitle = item.RestrictedTitle == null ? Globals.StringHelper.GetRestrictedString(item.Title, CASessionInformation.RestrictedTitleLength) : item.RestrictedTitle;
            var restrictedDescription = item.RestrictedDescription == null ? Globals.StringHelper.GetRestrictedString(item.Description, CASessionInformation.RestrictedDescriptionLength) : item.RestrictedDescription;

            var description = item.Description == null ? "" : item.Description;

            // In compact UI the description is left out of the body, so the tooltip carries the
            // title, a blank line and the description. Double quotes become &quot; so the text
            // stays inside the double-quoted title attribute.
            var tooltip = CASessionInformation.SessionComData.UseCompactUI ? item.Title.Replace("\"", "&quot;") + "\n\n" + description.Replace("\"", "&quot;") : item.Title.Replace("\"", "&quot;");

            var html = @"
                            <div class=""common-item""  itemType=""" + item.Type.ToString() + @""" itemID=""" + item.AssetID + @""" itemSubType=""" + item.SubType.ToString() + @""">

                                <!-- icon -->
                                " + GetIconMarkup(item)
                              ;

            if (!string.IsNullOrEmpty(recommendBy))
            {
                html += @"<h4 class=""common-title""" + newTag + @" style=""margin-bottom:0px""
                                            title=""" + tooltip + @""" ><a onclick=""OpenAssetUrl('" + item.AssetID + "', '" + item.Type.ToString() + "', '" + item.SubType.ToString() + @"' )""
                                               href=""javascript:void(0);"" >" + BaseHtmlProvider.GetSafeString(restrictedTitle) + @"</a></h4>";
            }
            else
            {
                html += @"<h4 class=""common-title"" 
                                            title=""" + tooltip + @""" ><a onclick=""OpenAssetUrl('" + item.AssetID + "','" + item.Type.ToString() + "', '" + item.SubType.ToString() + @"' )""
                                               href=""javascript:void(0);"" >" + BaseHtmlProvider.GetSafeString(restrictedTitle) + @"</a></h4>";
            }
            if (!string.IsNullOrEmpty(recommendBy))
            {
                // With one recommender the name is shown in full. The title attribute always holds
                // the whole HTML-encoded list.
                if (recommendedBy.Count == 1)
                {
                    html += @"<h4 class=""common-title-recommend"" title=""" + WebUtility.HtmlEncode(recommendBy) + @""" >Recommended By: " + BaseHtmlProvider.GetHtmlEncodedString(recommendedBy[0]) + "</h4>";
                }
                else
                {
                    // With several recommenders, only the first word of the first name is shown,
                    // followed by a count of the rest: ["X Y", "Z"] renders "Recommended By: X and
                    // +1".
                    var recommendedByFirstPart = recommendedBy[0].Split(' ')[0];
                    string displayRecommendedBy = string.IsNullOrEmpty(recommendedByFirstPart) ? recommendedBy[0] : recommendedByFirstPart;
                    html += @"<h4 class=""common-title-recommend"" title=""" + WebUtility.HtmlEncode(recommendBy) + @""" >Recommended By: " + BaseHtmlProvider.GetHtmlEncodedString(displayRecommendedBy) + " and +" + (recommendedBy.Count - 1) + "</h4>";
                }
            }
            // The body text is empty in compact UI. Otherwise it is the full description when
            // IsDisplayEntire is set, else the restricted one. The footer paragraph is emitted
            // empty.
            html += @"<p class=""common-description"" title=""" + description.Replace("\"", "&quot;") + @""">" + (CASessionInformation.SessionComData.UseCompactUI ? "" : (CASessionInformation.IsDisplayEntire ? BaseHtmlProvider.GetSafeString(item.Description) : BaseHtmlProvider.GetSafeString(restrictedDescription))) + @"</p>
                                
                                <!-- footer items -->
                                    <p class=""common-info"">
                                    </p>

                            </div>
                            ";

            return html;
        }

    }
}
