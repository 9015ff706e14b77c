/*
 * Builds HTML for YouTube items: a card fragment for one item in a list, and a full HTML document
 * that embeds the video player. One shared instance is created on first use through a lock-guarded
 * property. GetDefaultHTMLMarkup turns an item's recommenders, status, title, description and date
 * into a div whose title link calls the script function GetVideo with the escaped video id.
 * GetYouTubeVideoDocument wraps an embed URL for a video id in the base document template. Session
 * settings on CASessionInformation choose compact or full layout and the truncation lengths.
 */
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.Entity.YouTubeModel;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Bentley.Connect.Advisor.UI.HtmlProviders
{
    /// <summary>
    /// Represents all YouTube's HTML markup helper methods.
    /// </summary>
    public class YouTubeHtmlProvider
    {
        #region fields
        /// <summary>
        /// Shared lock object, so that threads reading Instance at the same time for the first time
        /// still create only one provider.
        /// </summary>
        private static readonly object padlock = new object();
        private static YouTubeHtmlProvider instance = null;
        #endregion end of fields


        #region constructors
        #endregion end of constructors


        #region properties

        /// <summary>
        /// Gets the YouTubeHtmlProvider singleton instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static YouTubeHtmlProvider Instance
        {
            get
            {
                // The lock is taken on every read, not only on the first, so each access to
                // Instance pays for it.
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new YouTubeHtmlProvider();
                    }
                    return instance;
                }
            }
        }
        #endregion  end of properties


        #region methods

        /// <summary>
        /// Gets the default HTML markup to be displayed for YouTube
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>Returns the default HTML markup that to be displayed for YouTube item.</returns>
        public string GetDefaultHTMLMarkup(YouTubeItem item)
        {
            string recommendationString = string.Empty;
            List<string> recommendedByList = null;

            if (!string.IsNullOrEmpty(item.RecommendedBy))
            {
                // Names are split on commas, trimmed and deduplicated in order. For example, "Ann
                // Lee, Bob ,Ann Lee" becomes ["Ann Lee", "Bob"].
                recommendedByList = new List<string>(item.RecommendedBy.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(name => name.Trim()).Distinct());

                recommendationString = "Recommended By: ";
                // A separator goes between names but not after the last one, so the list above
                // gives "Recommended By: Ann Lee, Bob".
                for (int i = 0; i < recommendedByList.Count; i++)
                {
                    recommendationString += recommendedByList[i].Trim();
                    if (i < recommendedByList.Count - 1)
                    {
                        recommendationString += ", ";
                    }
                }
            }

            string statusDisplayMarkup = string.Empty;
            // The comparison is ordinal and case-sensitive, so only the exact lowercase "not
            // viewed" adds the badge. The badge is only written in the title variant used when
            // recommenders exist.
            if (!string.IsNullOrEmpty(item.StatusForRecommend) && item.StatusForRecommend.Equals("not viewed"))
            {
                statusDisplayMarkup = "id=\"badgeCompleted\" data-badge=\"\"";
            }

            // Precomputed restricted text on the item takes precedence. Otherwise the title and
            // description are shortened to the session's configured lengths.
            string restrictTitle = item.RestrictedTitle == null ? StringHelper.GetRestrictedString(item.Title, CASessionInformation.RestrictedTitleLength) : item.RestrictedTitle;
            string restrictedDescription = item.RestrictedDescription == null ? StringHelper.GetRestrictedString(item.Description, CASessionInformation.RestrictedDescriptionLength) : item.RestrictedDescription;

            // A null description becomes empty so that the later Replace calls on it cannot throw.
            string description = item.Description == null ? "" : item.Description;
            string videoIdAttribute = WebUtility.HtmlEncode(item.VideoId);
            // The id is placed in a single-quoted script literal inside a double-quoted onclick
            // attribute, so it is script-escaped first and HTML-encoded second. Backslashes are
            // doubled before quotes are escaped, so the added backslashes are not doubled again.
            // For example, a'b becomes a\'b and then a\&#39;b, which the browser decodes back to
            // a\'b before running the script.
            string videoIdArgument = WebUtility.HtmlEncode((item.VideoId ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n"));
            string recommendationAttribute = WebUtility.HtmlEncode(recommendationString);
            // In compact mode the tooltip carries the title and the description, separated by a
            // blank line, because the description paragraph below is left empty. Only double
            // quotes are replaced, because the value sits in a double-quoted attribute.
            string formattedTitle = CASessionInformation.SessionComData.UseCompactUI ? item.Title.Replace("\"", "&quot;") + "\n\n" + description.Replace("\"", "&quot;") : item.Title.Replace("\"", "&quot;");
            string markup = $@"
                            <div class=""common-item"" itemType=""{item.Type.ToString()}"" itemID=""{videoIdAttribute}"" itemSubType=""{item.SubType.ToString()}"">

                                <!-- icon -->
                                <img class=""content-icon"" 
                                     src=""{ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameYouTube)}"" 
                                     title=""{item.Type.ToString()}"" />";
            // The two title variants differ only in the status badge attributes.
            if (!string.IsNullOrEmpty(recommendationString))
            {
                markup += $@"<!-- title -->
                                <h4 class=""common-title""{statusDisplayMarkup} style=""margin-bottom:0px""
                                    title=""{formattedTitle}"" ><a onclick=""GetVideo('{videoIdArgument}', '{item.Type.ToString()}', '{item.SubType.ToString()}')"" 
                                       href=""javascript:void(0);"" >{restrictTitle.GetSafeString()}</a></h4>";
            }
            else
            {
                markup += $@"<!-- title -->
                                <h4 class=""common-title"" 
                                    title=""{formattedTitle}"" ><a onclick=""GetVideo('{videoIdArgument}', '{item.Type.ToString()}', '{item.SubType.ToString()}')"" 
                                       href=""javascript:void(0);"" >{restrictTitle.GetSafeString()}</a></h4>";
            }

            if (!string.IsNullOrEmpty(recommendationString))
            {
                // A single recommender is shown in full. With more, the first word of the first
                // name is shown with a count of the rest, so ["Ann Lee", "Bob"] shows "Ann and
                // +1". The tooltip still holds the complete list.
                if (recommendedByList.Count == 1)
                {
                    markup += $@"<h4 class=""common-title-recommend"" title=""{recommendationAttribute}"" >Recommended By: {recommendedByList[0].GetHtmlEncodedString()}</h4>";
                }
                else
                {
                    string firstname = recommendedByList[0].Split(' ')[0];
                    // Falls back to the whole first entry when its first word is empty.
                    string showNameFormat = string.IsNullOrEmpty(firstname) ? recommendedByList[0] : firstname;
                    markup += $@"<h4 class=""common-title-recommend"" title=""{recommendationAttribute}"" >Recommended By: {showNameFormat.GetHtmlEncodedString()} and +{(recommendedByList.Count - 1).ToString()}</h4>";
                }
            }

            // The paragraph body is empty in compact mode. Otherwise it holds the full description
            // when IsDisplayEntire is set, or the truncated one when it is not. Recommended items
            // show RecommendedDate formatted with the invariant culture; other items show
            // PublishedDate unchanged.
            markup += $@"<!-- description -->
                                <p class=""common-description""title=""{description.Replace("\"", "&quot;")}"">{(CASessionInformation.SessionComData.UseCompactUI ? "" : CASessionInformation.IsDisplayEntire ? item.Description.GetSafeString() : restrictedDescription.GetSafeString())}</p>

                                <!-- footer items -->
                                <p class=""common-info"">

                                    <!-- date -->
                                    <img class=""common-logoinfo-img"" 
                                         width=""15px"" 
                                         src=""{ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameCalendar)}"" />

                                    <span class=""common-logoinfo-text"">{(!string.IsNullOrEmpty(item.RecommendedBy) ? item.RecommendedDate.ToString(Constants.DateTimeFormatter2, System.Globalization.DateTimeFormatInfo.InvariantInfo) : item.PublishedDate)}</span>
                                </p>
                            </div>";

            return markup;
        }

        /// <summary>
        /// Gets the YouTube video document.
        /// </summary>
        /// <param name="videoId">The ID of the YouTube video.</param>
        public string GetYouTubeVideoDocument(string videoId)
        {
            // The id is URI-escaped so that it stays one path segment of the embed URL. It is then
            // HTML-encoded so that it cannot break out of the single-quoted attributes.
            videoId = WebUtility.HtmlEncode(Uri.EscapeDataString(videoId ?? string.Empty));
            string content = $@"
                                                    <object width='100%' height='100%'> 
                                                       <param name='movie' value='https://www.youtube.com/embed/{videoId}' ></param>
                                                       <param name='allowFullScreen' value='true'></param>
                                                       <param name='allowscriptaccess' value='always'></param>
                                                       <iframe src='https://www.youtube.com/embed/{videoId}?autoplay=1&fs=0' 
                                                              type='application/x-shockwave-flash' allowscriptaccess='always'
                                                              allowfullscreen='true' width='100%' height='100%'>
                                                       </iframe>
                                                    </object>
                                                    ";

            // The player markup is wrapped in the shared document template with the custom
            // stylesheet and the video-container class.
            string document = BaseHtmlProvider.GetHTMLDocument(BaseHtmlProvider.CSSCustom, content, "video-container");
            // Replaces the IE=9 compatibility value with IE=10, but only if the template contains
            // that exact attribute text.
            document = document.Replace(@"content=""IE=9""", @"content=""IE=10""");
            return document;
        }

        #endregion end of methods
    }
}
