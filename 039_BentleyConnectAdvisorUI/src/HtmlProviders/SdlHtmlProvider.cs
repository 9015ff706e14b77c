/*
 * Builds the HTML card for one SDL item. The card has an icon, a title link that calls the page
 * script GetLiveContent with the item's link, type and subtype, an optional "Recommended By" line,
 * a description and a dated footer. The comma-separated RecommendedBy value is split, trimmed and
 * de-duplicated. Whether it is present switches the title styling, adds the recommender line, and
 * moves the footer date from PubDate to a formatted RecommendedDate. A single lock-guarded
 * instance is shared.
 */
using Bentley.Connect.Advisor.Entity;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Bentley.Connect.Advisor.Entity.Globals;

namespace Bentley.Connect.Advisor.UI.HtmlProviders
{
    public class SdlHtmlProvider
    {
        #region Singleton Instance

        private static readonly object padlock = new object();
        private static SdlHtmlProvider instance = null;

        /// <summary>
        /// The instance is created lazily, and the lock makes concurrent first callers share one
        /// object.
        /// </summary>
        public static SdlHtmlProvider Instance
        {
            get
            {
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new SdlHtmlProvider();
                    }
                    return instance;
                }
            }
        }
        #endregion

        #region Private Method
        /// <summary>
        /// The icon's title attribute is the item's type name, and unlike the PDF card no overlay
        /// image is added.
        /// </summary>
        private string GetIconMarkup(SDLItem item)
        {
            string iconPath = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameOnlineDoc);
            string altText = item.Type.ToString();
            var result = $@"
                        <div>
                            <img class=""content-icon"" 
                                 src=""{iconPath}"" 
                                 title=""{altText}"" />
                        </div>";
            return result;
        }

        /// <summary>
        /// Doubles backslashes before escaping quotes and line breaks, then HTML-encodes the result
        /// so it fits inside the double-quoted onclick attribute.
        /// </summary>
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

        public string GetDefaultHTMLMarkup(SDLItem item)
        {
            var badgeClass = string.Empty;
            #region RecommendedByUser Status
            var recommendedByUser = string.Empty;
            List<string> recommendBy = null;
            if (!string.IsNullOrEmpty(item.RecommendedBy))
            {
                // Distinct runs after Trim, so entries that differ only by surrounding spaces
                // merge, but ones differing in letter case do not. For example, "Ann Lee, Bob
                // Ray,,Ann Lee " yields ["Ann Lee", "Bob Ray"] and the text "Recommended By: Ann
                // Lee, Bob Ray".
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
            #endregion

            // The badge attribute applies only when the status is exactly the lowercase "not
            // viewed". It is inserted into the title only in the recommended branch below.
            if (!string.IsNullOrEmpty(item.StatusForRecommend) && item.StatusForRecommend.Equals("not viewed"))
            {
                badgeClass = "id=\"badgeCompleted\" data-badge=\"\"";
            }
            var desc = item.Description == null ? "" : item.Description;
            var fullToolTip = Globals.CASessionInformation.SessionComData.UseCompactUI ? item.Title.Replace("\"", "&quot;") + $"\n\n{desc.Replace("\"", "&quot;")}" : item.Title.Replace("\"", "&quot;");



            string html = $@"
                            <div class=""common-item"" >

                                <!-- icon -->
                                {GetIconMarkup(item)}";
            // The two title variants differ only by the badge attribute and a zero bottom margin.
            // The margin pulls the recommender line up under the title.
            if (!string.IsNullOrEmpty(recommendedByUser))
            {
                html = html + $@"<!-- title -->
                                <h4 class=""common-title""{badgeClass} style=""margin-bottom:0px""
                                    title=""{fullToolTip}"" ><a onclick=""GetLiveContent('{EncodeJsStringAttribute(item.Link)}', '{item.Type.ToString()}', '{item.SubType.ToString()}' )"" 
                                       href=""javascript:void(0);"" >{BaseHtmlProvider.GetSafeString(item.RestrictedTitle)}</a></h4>";

            }
            else
            {
                html = html + $@"<!-- title -->
                                <h4 class=""common-title"" 
                                    title=""{fullToolTip}"" ><a onclick=""GetLiveContent('{EncodeJsStringAttribute(item.Link)}', '{item.Type.ToString()}', '{item.SubType.ToString()}' )"" 
                                       href=""javascript:void(0);"" >{BaseHtmlProvider.GetSafeString(item.RestrictedTitle)}</a></h4>";
            }

            if (!string.IsNullOrEmpty(recommendedByUser))
            {
                // One recommender is shown by full name. Several show the first word of the first
                // name plus a count of the others, with the full list kept in the tooltip. For
                // example, ["Ann Lee", "Bob Ray", "Cy"] shows "Recommended By: Ann and +2".
                if (recommendBy.Count==1)
                {
                    html = html + $@"<h4 class=""common-title-recommend"" title=""{WebUtility.HtmlEncode(recommendedByUser)}"" >Recommended By: {BaseHtmlProvider.GetHtmlEncodedString(recommendBy[0])}</h4>";
                }
                else
                {
                    var fname = recommendBy[0].Split(' ')[0];
                    // Falls back to the whole entry when its first space-separated word is empty.
                    var name = string.IsNullOrEmpty(fname) ? recommendBy[0] : fname;
                    html = html + $@"<h4 class=""common-title-recommend"" title=""{WebUtility.HtmlEncode(recommendedByUser)}"" >Recommended By: {BaseHtmlProvider.GetHtmlEncodedString(name)} and +{(recommendBy.Count - 1).ToString()}</h4>";;
                }
            }

            // The title link shows item.RestrictedTitle as given, with no shortening done here.
            // Without recommenders the footer shows PubDate unchanged. Otherwise it shows
            // RecommendedDate formatted with Constants.DateTimeFormatter2 and the invariant
            // culture, so the text does not depend on the machine's culture settings.
            html = html + $@"<!-- description -->
                                <p class=""common-description""title=""{desc.Replace("\"", "&quot;")}"">{(Globals.CASessionInformation.SessionComData.UseCompactUI ? "" : (Globals.CASessionInformation.IsDisplayEntire ? BaseHtmlProvider.GetSafeString(item.Description) : BaseHtmlProvider.GetSafeString(item.RestrictedDescription)))}</p>
                                
                                <!-- footer items -->
                                <p class=""common-info"">

                                    <!-- date -->
                                    <img class=""common-logoinfo-img"" 
                                         width=""15px"" 
                                         src=""{ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameCalendar)}"" />

                                    <span class=""common-logoinfo-text"">{WebUtility.HtmlEncode(string.IsNullOrEmpty(item.RecommendedBy) ? item.PubDate : item.RecommendedDate.ToString(Constants.DateTimeFormatter2, DateTimeFormatInfo.InvariantInfo))}</span></p>
                            </div>
                            ";

            return html;
        }

        #endregion


    }
}
