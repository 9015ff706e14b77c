/*
 * Builds complete HTML page strings for an embedded browser view of SharePoint learning items:
 * item cards, a collapsible module list, video and PDF players, a jsTree tree and message-only
 * pages. Each public Get...Document method concatenates a head of CSS and script includes from
 * BaseHtmlProvider with body markup, then passes both to BaseHtmlProvider.GetHTMLDocument with a
 * container class. Cards and panels are assembled from private helpers for icons, size or duration
 * and course level. Display choices come from the shared Globals.CASessionInformation state and,
 * for video, the executable's app settings.
 */
using Bentley.Connect.Advisor.Business.Plugin;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Common.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using PluginContract;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Reflection;

namespace Bentley.Connect.Advisor.UI.HtmlProviders
{
    /// <summary>
    /// Holds no state apart from the singleton and logger fields; every method reads its arguments
    /// and the session globals and returns a new string.
    /// </summary>
    class SharepointHtmlProvider
    {
        #region Singleton Pattern
        /// <summary>
        /// Lock object for the lazy creation of instance; it is private, so no outside code can
        /// lock on it.
        /// </summary>
        private static readonly Object padlock = new Object();
        /// <summary>
        /// Set on the first read of Instance and kept for the life of the process.
        /// </summary>
        private static SharepointHtmlProvider instance = null;

        /// <summary>
        /// The shared provider that callers use.
        /// </summary>
        public static SharepointHtmlProvider Instance
        {
            get
            {
                // The lock is taken on every read, not only the first, so two threads arriving
                // together cannot both see null and each build a provider.
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new SharepointHtmlProvider();
                    }

                    return instance;
                }
            }
        }
        #endregion

        #region Icon Markup
        /// <summary>
        /// Returns the small icon img fragment for a module header in GetCollapsableHtmlMarkup.
        /// FileType is lower-cased and chooses the image: mp4 or wmv a lecture icon; pdf, docx, ppt
        /// or pptx their own icons; url a link icon. Any other extension leaves src empty, but the
        /// img tag is still returned. An exception, such as ToLower on a null FileType, is logged
        /// and an empty string is returned.
        /// </summary>
        private string GetIconMarkup(SharepointItem item)
        {
            try
            {
                // Stays empty unless a branch below matches; the extensions tested are distinct,
                // so at most one branch assigns it.
                string fileName = string.Empty;
                // Default tooltip for every file icon; only the url branch replaces it.
                string fileNameToolTip = PluginHostProviderCA.OrgData;

                // A null item skips every branch, which gives an empty src with the default
                // tooltip rather than an exception.
                if (item is object)
                {
                    if (item.FileType.ToLower().Equals("mp4") || item.FileType.ToLower().Equals("wmv"))
                    {
                        fileName = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameLectureIcon);
                    }
                }

                if (item is object && item.FileType.ToLower().Equals("pdf"))
                {
                    fileName = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNamePdfIcon);
                }

                if (item is object && item.FileType.ToLower().Equals("docx"))
                {
                    fileName = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameWordIcon);
                }

                if (item is object)
                {
                    if (item.FileType.ToLower().Equals("pptx") || item.FileType.ToLower().Equals("ppt"))
                    {
                        fileName = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNamePPTIcon);
                    }
                }

                // The link type is the only one that also changes the tooltip, to the localized
                // SharePoint link text.
                if (item is object && item.FileType.ToLower().Equals("url"))
                {
                    fileNameToolTip = Resources.SharePointLink;
                    fileName = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameLink);
                }

                // The leading CRLF and indentation only shape the generated source text; the
                // browser ignores them when rendering.
                return "\r\n" +
                        "                        <!-- icon -->\r\n" +
                        "                            <img class=\"content-icon-small\" \r\n" +
                        "                                 src=\"" + fileName + "\" \r\n" +
                        "                                 title=\"" + fileNameToolTip + "\" /> \r\n" +
                        "                        ";

            }
            catch (Exception ex)
            {
                Logger.Error("Error during creating html markup for learn item. " + ex);
            }

            return "";
        }

        /// <summary>
        /// Returns a user icon followed by the author name passed through
        /// BaseHtmlProvider.GetSafeString. A null or empty author gives an empty string, so no
        /// empty author badge is drawn.
        /// </summary>
        private string GetAuthorMarkup(string author)
        {
            string sValue = string.Empty;
            if (!string.IsNullOrEmpty(author))
            {
                sValue = sValue +
                                "\r\n" +
                        "                                    <!-- author -->\r\n" +
                        "                                    <img class=\"common-logoinfo-img\" \r\n" +
                        "                                         width=\"15px\" \r\n" +
                        "                                         src=\"" + ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameUser) + "\" />\r\n" +
                        "\r\n" +
                        "                                    <span class=\"common-logoinfo-text\">" + BaseHtmlProvider.GetSafeString(author) + "</span>\r\n" +
                        "                        ";
            }

            return sValue;
        }
        #endregion
        #region GetDefaultHTMLMarkup 
        /// <summary>
        /// Builds the card markup for one item in a list view: a table with a priority cell, an
        /// icon, a clickable title, an optional recommended-by line, the description and a footer
        /// with a date and course level. Recommendation data decides the title layout and badge;
        /// session flags decide the icon, the click handler and whether the description body is
        /// shown. item must not be null, and Title must not be null because it is always read for
        /// the hover text.
        /// </summary>
        public string GetDefaultHTMLMarkup(SharepointItem item)
        {
            // Stays empty when RecommendedBy is null or empty, which also keeps both the
            // recommended title layout and the recommended-by line off.
            string recommendedMarkup = string.Empty;
            // Stays null when nobody recommended the item; it is only read later under the same
            // non-empty recommendedMarkup condition.
            List<string> listNames = null;
            if (!string.IsNullOrEmpty(item.RecommendedBy))
            {
                // Splits on commas, drops empty pieces, trims each name and removes exact
                // duplicates. For example "X , Y,,X" gives [X, Y], and the loop below turns
                // recommendedMarkup into "Recommended By: X, Y".
                listNames = new List<string>(item.RecommendedBy.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(name => name.Trim()).Distinct()); ;
                recommendedMarkup = "Recommended By: ";
                // Joins the names with ", " and adds no separator after the last one.
                for (int i = 0; i < listNames.Count; i++)
                {
                    recommendedMarkup = recommendedMarkup + listNames[i].Trim();
                    if (i < listNames.Count - 1)
                        recommendedMarkup = recommendedMarkup + ", ";
                }
            }

            // Only an exact, case-sensitive "not viewed" status produces the badge attributes; any
            // other status leaves them empty.
            string completionBadge = string.Empty;
            if (!string.IsNullOrEmpty(item.StatusForRecommend))
                if (item.StatusForRecommend.Equals("not viewed"))
                    completionBadge = "id=\"badgeCompleted\" data-badge=\"\"";

            // Priority items get the priority-item class and a Priority tooltip on the leading
            // table cell; other items get a plain cell.
            string prioritized = string.Empty;
            if (item.Priority)
                prioritized = " class=\"priority-item\" title='Priority'";

            // Uses the downloaded SharePoint icon when the session says it was fetched and the
            // bundled default otherwise. A FileType of exactly "url", compared case-sensitively
            // here, overrides both with the link icon, the content-iconLink class and the link
            // tooltip.
            string itemIcon = string.Empty;
            string iconClass = "content-icon";
            string iconToolTip = PluginHostProviderCA.OrgData;
            if (Globals.CASessionInformation.IsSharePointIconDownloaded)
            {
                itemIcon = ResourceProvider.FileNameSharePointIcon;
            }
            else
            {
                itemIcon = ResourceProvider.FileNameDefaultSharePointIcon;
            }
            if (!string.IsNullOrEmpty(item.FileType) && item.FileType.Equals("url"))
            {
                iconClass = "content-iconLink";
                itemIcon = ResourceProvider.FileNameLink;
                iconToolTip = Resources.SharePointLink;
            }
            // A precomputed RestrictedTitle wins; otherwise GetRestrictedString derives one from
            // Title using the session's RestrictedTitleLength. The description gets the same
            // treatment with RestrictedDescriptionLength, and subDesc turns a null description
            // into an empty string so the Replace calls below cannot fail.
            string subTitle = (item.RestrictedTitle == null) ? (item.Title.GetRestrictedString(Globals.CASessionInformation.RestrictedTitleLength)) : item.RestrictedTitle;
            string restrictedDesc = (item.RestrictedDescription == null) ? (item.Description.GetRestrictedString(Globals.CASessionInformation.RestrictedDescriptionLength)) : item.RestrictedDescription;
            string subDesc = item.Description == null ? "" : item.Description;
            // In the compact UI the description is not shown on the card, so it is added to the
            // title tooltip, below a blank line. Double quotes are turned into &quot; so the text
            // cannot end the title attribute early.
            string hoverTitle = Globals.CASessionInformation.SessionComData.UseCompactUI ? (item.Title.Replace("\"", "&quot;") + "\n\n" + subDesc.Replace("\"", "&quot;")) : item.Title.Replace("\"", "&quot;");
            // Opens the card. UniqueId is HTML-encoded for the itemID attribute, while Type and
            // SubType are written as their ToString text.
            var sharePointItem = "\r\n" +
                      "                          <table class=\"common-item-table\">\r\n" +
                      "\r\n" +
                      "<td " + prioritized + "\"></td>\r\n" +
                      "<td>\r\n" +
                      "    <div class=\"common-item\" style=\"border-bottom:none;\" itemType=\"" + item.Type + "\" itemID=\"" + HtmlAttributeValue(item.UniqueId) + "\" itemSubType=\"" + item.SubType + "\">\r\n" +
                      "                                 \r\n" +
                      "                                <img class=\"" + iconClass + "\" \r\n" +
                      "                                     src=\"" + ResourceProvider.GetResourcesPathFromFileName(itemIcon) + "\" \r\n" +
                      "                                     title=\"" + iconToolTip + "\" />";

            // The recommended layout is used when someone recommended the item or when it is
            // marked not viewed. With names present, the badge attributes go on the h4 itself;
            // without names, they go on the separate span below, so the badge is written only
            // once.
            if (!string.IsNullOrEmpty(recommendedMarkup) || ((!string.IsNullOrEmpty(item.StatusForRecommend)) && item.StatusForRecommend.Equals("not viewed")))
            {
                sharePointItem = sharePointItem + "<!-- title -->\r\n" +
                                 "                                 <h4 class=\"common-title\"" + (!string.IsNullOrEmpty(recommendedMarkup) ? completionBadge : "") + "style=\"margin-bottom:0px;\"\r\n" +
                                 "                                    title=\"" + hoverTitle + "\" >";
                // With no names the badge was left off the h4, so it is written here on its own
                // tooltiptext span titled New. This point is reached only when the status is not
                // viewed.
                if (string.IsNullOrEmpty(recommendedMarkup))
                {
                    sharePointItem = sharePointItem + "<span class=\"tooltiptext\"" + completionBadge + " title=\"New\"></span>";
                }
                // Multilevel sessions route the click to the page's GetUserData function and all
                // others to GetVideo. Both receive the same four values as single-quoted, escaped
                // JavaScript strings.
                if (Globals.CASessionInformation.IsSharePointMultilevel)
                {
                    sharePointItem = sharePointItem + "<a onclick=\"GetUserData(" + JsStringLiteral(item.UniqueId) + ", " + JsStringLiteral(item.Type) + ", " + JsStringLiteral(item.SubType) + ", " + JsStringLiteral(item.FileType) + ")\" \r\n" +
                                     "                                       href=\"javascript:void(0);\" >" + BaseHtmlProvider.GetSafeString(subTitle) + "</a></h4>";
                }
                else
                {
                    sharePointItem = sharePointItem + "<a onclick=\"GetVideo(" + JsStringLiteral(item.UniqueId) + ", " + JsStringLiteral(item.Type) + ", " + JsStringLiteral(item.SubType) + ", " + JsStringLiteral(item.FileType) + ")\" \r\n" +
                                     "                                       href=\"javascript:void(0);\" >" + BaseHtmlProvider.GetSafeString(subTitle) + "</a></h4>";
                }
            }
            else
            {
                sharePointItem = sharePointItem + "<!-- title -->\r\n" +
                                 "                                <h4 class=\"common-title\" \r\n" +
                                 "                                    title=\"" + hoverTitle + "\" >";
                // The plain layout carries no badge, but its click routing matches the recommended
                // layout.
                if (Globals.CASessionInformation.IsSharePointMultilevel)
                {
                    sharePointItem = sharePointItem + "<a onclick=\"GetUserData(" + JsStringLiteral(item.UniqueId) + ", " + JsStringLiteral(item.Type) + ", " + JsStringLiteral(item.SubType) + ", " + JsStringLiteral(item.FileType) + ")\" \r\n" +
                                     "                                       href=\"javascript:void(0);\" >" + BaseHtmlProvider.GetSafeString(subTitle) + "</a></h4>";
                }
                else
                {
                    sharePointItem = sharePointItem + "<a onclick=\"GetVideo(" + JsStringLiteral(item.UniqueId) + ", " + JsStringLiteral(item.Type) + ", " + JsStringLiteral(item.SubType) + ", " + JsStringLiteral(item.FileType) + ")\"  \r\n" +
                                     "                                       href=\"javascript:void(0);\" >" + BaseHtmlProvider.GetSafeString(subTitle) + "</a></h4>";
                }
            }

            // With one recommender the full name is shown. With more, only the first word of the
            // first name is shown, followed by a count of the others: ["First Last", "Other"]
            // gives "Recommended By: First and +1". The title attribute always holds the full,
            // encoded list.
            if (!string.IsNullOrEmpty(recommendedMarkup))
            {
                if (listNames.Count == 1)
                {
                    sharePointItem = sharePointItem + "<h4 class=\"common-title-recommend\" title=\"" + WebUtility.HtmlEncode(recommendedMarkup) + "\" >Recommended By: " + BaseHtmlProvider.GetHtmlEncodedString(listNames[0]) + "</h4>";
                }
                else
                {
                    // Keeps the first space-separated word of the first name; the count appended
                    // after it is the number of other distinct names.
                    string[] firstRecd = listNames[0].Split(' ');
                    string InitPart = (string.IsNullOrEmpty(firstRecd[0])) ? listNames[0] : firstRecd[0];
                    sharePointItem = sharePointItem + "<h4 class=\"common-title-recommend\" title=\"" + WebUtility.HtmlEncode(recommendedMarkup) + "\" >Recommended By: " + BaseHtmlProvider.GetHtmlEncodedString(InitPart) + " and +" + ((listNames.Count - 1).ToString()) + "</h4>";
                }
            }

            // The description div's title always holds the full description. Its body is empty in
            // the compact UI, the restricted description for HTML5Content items and the full
            // description otherwise. The footer shows RecommendedDate in the invariant
            // DateTimeFormatter2 format when RecommendedBy is set, and the LastUpdatedDate string
            // when it is not. Only a non-empty CourseLevel wraps the date and the level in left-
            // and right-aligned divs.
            sharePointItem = sharePointItem + "<!-- description -->\r\n" +
                             "                                <div class=\"common-description " + item.Type.ToString().ToLower() + "\"title=\"" + (subDesc.Replace("\"", "&quot;")) + "\">" + (Globals.CASessionInformation.SessionComData.UseCompactUI ? "" : (item.Type == Entity.Enums.ContentType.HTML5Content) ? (BaseHtmlProvider.GetSafeString(restrictedDesc)) : BaseHtmlProvider.GetSafeString(item.Description)) + "</div>\r\n" +
                             "                                \r\n" +
                             "                                <!-- footer items -->\r\n" +
                             "                                <p class=\"common-info\">\r\n" +
                             "\r\n" +
                             "                                    <!-- date -->\r\n" +
                             "                                    " + ((string.IsNullOrEmpty(item.CourseLevel)) ? string.Empty : BaseHtmlProvider.GetFloatLeftDiv()) + " \r\n" +
                             "                                        <img class=\"common-logoinfo-img\" \r\n" +
                             "                                             width=\"15px\" \r\n" +
                             "                                             src=\"" + ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameCalendar) + "\" />\r\n" +
                             "\r\n" +
                             "                                        <span class=\"common-logoinfo-text\">" + (!string.IsNullOrEmpty(item.RecommendedBy) ? item.RecommendedDate.ToString(Constants.DateTimeFormatter2, System.Globalization.DateTimeFormatInfo.InvariantInfo) : item.LastUpdatedDate) + "</span>" + (string.IsNullOrEmpty(item.CourseLevel) ? string.Empty : BaseHtmlProvider.EndDiv()) + (string.IsNullOrEmpty(item.CourseLevel) ? string.Empty : BaseHtmlProvider.GetRightAlignDiv()) + GetCourseLevelMarkup(item.CourseLevel) + (string.IsNullOrEmpty(item.CourseLevel) ? string.Empty : BaseHtmlProvider.EndDiv()) + "\r\n" +
                             "\r\n" +
                             "                                </p></div> </td></table>\r\n" +
                             "                            ";

            return sharePointItem;
        }

        private static string JsStringLiteral(object value)
        {
            return JsonConvert.ToString(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), '\'', StringEscapeHandling.EscapeHtml);
        }

        /// <summary>
        /// HTML-encodes the invariant-culture text of a value for a double-quoted attribute. For
        /// example, a"b&amp;c becomes a&amp;quot;b&amp;amp;c, and null becomes an empty string.
        /// </summary>
        private static string HtmlAttributeValue(object value)
        {
            return WebUtility.HtmlEncode(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
        }
        #endregion
        #region Duration and Level
        /// <summary>
        /// Returns the footer fragment for size or duration. For a file type in
        /// SharePointSupportedVideo, the value is a number of seconds shown as hh:mm:ss; for one in
        /// SharePointSupportedDoc, it is a number of bytes shown as rounded kilobytes. An empty
        /// value, or a type in neither list, gives an empty string. fileType must not be null when
        /// duration is set.
        /// </summary>
        private string GetDurationMarkup(string duration, string fileType)
        {
            string sValue = string.Empty;
            if (!string.IsNullOrEmpty(duration))
            {
                // The lists are compared with the lower-cased file type, so only lower-case
                // entries in them can ever match.
                if (Globals.CASessionInformation.SharePointSupportedVideo.Any(i => i.Equals(fileType.ToLower())))
                {
                    // Parsed with the invariant culture so the decimal separator does not depend
                    // on the user's locale. For example, 3725 seconds gives 1 hour, 2 minutes and
                    // 5 seconds, written as 01:02:05.
                    TimeSpan timeSpan = TimeSpan.FromSeconds(double.Parse(duration, System.Globalization.CultureInfo.InvariantCulture));
                    duration = timeSpan.Hours.ToString("00") + ":" + timeSpan.Minutes.ToString("00") + ":" + timeSpan.Seconds.ToString("00");
                    sValue = sValue +
                                    "\r\n" +
                        "                                    <!-- duration -->\r\n" +
                        "                                    <img class=\"common-logoinfo-img\" \r\n" +
                        "                                         width=\"15px\" \r\n" +
                        "                                         src=\"" + ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameClock) + "\" />\r\n" +
                        "\r\n" +
                        "                                    <span class=\"common-logoinfo-text\" >" + duration + "</span>\r\n" +
                        "                        ";
                }
                if (Globals.CASessionInformation.SharePointSupportedDoc.Any(i => i.Equals(fileType.ToLower())))
                {
                    // Converts bytes to kilobytes: 2048 gives 2KB. Math.Round rounds halves to
                    // even, so 1536 bytes (1.5) and 2560 bytes (2.5) both show 2KB.
                    duration = Math.Round((double.Parse(duration) / 1024)).ToString() + "KB";
                    sValue = sValue +
                                    "\r\n" +
                        "                                    <!-- duration -->\r\n" +
                        "                                    <img class=\"common-logoinfo-img\" \r\n" +
                        "                                         width=\"15px\" \r\n" +
                        "                                         src=\"" + ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameAssessmentIcon) + "\" />\r\n" +
                        "                                    <span class=\"common-logoinfo-text\" >" + duration + "</span>\r\n" +
                        "                        ";
                }
            }

            return sValue;
        }

        /// <summary>
        /// Picks the level image. Exactly "Intermediate" and "Advanced" get the second and third
        /// images; any other non-empty level, such as "Beginner" or a differently cased value,
        /// falls back to the first. The level text is HTML-encoded, and null or empty gives an
        /// empty string.
        /// </summary>
        private string GetCourseLevelMarkup(string courseLevel)
        {
            string sValue = string.Empty;
            if (!string.IsNullOrEmpty(courseLevel))
            {
                string fileName = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameExpert1);
                if (courseLevel.Equals("Intermediate"))
                {
                    fileName = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameExpert2);
                }
                else if (courseLevel.Equals("Advanced"))
                {
                    fileName = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameExpert3);
                }
                sValue = sValue +
                                "\r\n" +
                        "                         <!-- courseLevel -->\r\n" +
                        "                         <img height=\"10px\" \r\n" +
                        "                              src=\"" + fileName + "\" />\r\n" +
                        "\r\n" +
                        "                         <span class=\"common-logoinfo-text\" >" + WebUtility.HtmlEncode(courseLevel) + "</span>\r\n" +
                        "                        ";
            }

            return sValue;
        }
        #endregion

        #region Course Content
        /// <summary>
        /// Builds one accordion panel for a module: a header with the file icon, a title link and
        /// an expander image, and a body with the description and a footer for size or duration and
        /// course level. The title link both calls PlaySharePointVideo with the item's UniqueId and
        /// toggles the body through Bootstrap's collapse. data-parent #accordion ties every panel
        /// to the container built in GetCourseModulesDocument.
        /// </summary>
        private string GetCollapsableHtmlMarkup(SharepointItem item, bool isExpanded = false)
        {
            // When expanded, the collapsed classes are left out, the collapse image is shown and
            // the body gets Bootstrap's in class; when not expanded, the reverse applies. The body
            // id and both data-target values are built from the same encoded UniqueId, so they
            // must stay in step. Document types pass FileSize to GetDurationMarkup, and all other
            // types pass MediaLength.
            string sValue = "\r\n" +
                        "                            <div class=\"panel common-item\" >\r\n" +
                        "\r\n" +
                        "                                <div class=\"common-item-header\" >" + GetIconMarkup(item) + "\r\n" +
                        "                                    <!-- title -->\r\n" +
                        "                                    <h5 class=\"common-title-small\" \r\n" +
                        "                                        title=\"" + item.Title.Replace("\"", "&quot;") + "\" ><a class=\"common-title-link " + (isExpanded ? "" : "collapsed") + " pointer\" \r\n" +
                        "                                           href=\"javascript:void(0);\" \r\n" +
                        "                                           onclick=\"PlaySharePointVideo(" + JsStringLiteral(item.UniqueId) + ")\"\r\n" +
                        "                                           data-toggle=\"collapse\" \r\n" +
                        "                                           data-parent=\"#accordion\" \r\n" +
                        "                                           data-target=\"#collapse-content-" + HtmlAttributeValue(item.UniqueId) + "\" >" + BaseHtmlProvider.GetSafeString(item.Title.Replace("\"", "&quot;")) + "</a></h5>\r\n" +
                        "\r\n" +
                        "                                    <!-- expander icon -->\r\n" +
                        "                                    <img class=\"expander-icon " + (isExpanded ? "" : "collapsed") + " pointer\" \r\n" +
                        "                                         src='" + ResourceProvider.GetResourcesPathFromFileName(isExpanded ? ResourceProvider.FileNameCollapse : ResourceProvider.FileNameExpand) + "'\r\n" +
                        "                                         data-toggle=\"collapse\" \r\n" +
                        "                                         data-parent=\"#accordion\" \r\n" +
                        "                                         data-target=\"#collapse-content-" + HtmlAttributeValue(item.UniqueId) + "\" />\r\n" +
                        "\r\n" +
                        "                                </div>\r\n" +
                        "\r\n" +
                        "                                <div id=\"collapse-content-" + HtmlAttributeValue(item.UniqueId) + "\" \r\n" +
                        "                                     class=\"common-item-content collapse " + (isExpanded ? "in" : "") + "\" >\r\n" +
                        "\r\n" +
                        "                                    <!-- description -->\r\n" +
                        "                                    <p class=\"common-description\">" + BaseHtmlProvider.GetSafeString(item.Description) + "</p>\r\n" +
                        "\r\n" +
                        "                                    <!-- footer items -->\r\n" +
                        "                                    <p class=\"common-info\">" + BaseHtmlProvider.GetFloatLeftDiv() + GetDurationMarkup(Globals.CASessionInformation.SharePointSupportedDoc.Any(i => i.Equals(item.FileType.ToLower())) ? item.FileSize : item.MediaLength, item.FileType)
                        + BaseHtmlProvider.EndDiv() + BaseHtmlProvider.GetRightAlignDiv() + GetCourseLevelMarkup(item.CourseLevel)
                        + BaseHtmlProvider.EndDiv() + "\r\n" +
                        "                                    </p>\r\n" +
                        "\r\n" +
                        "                                </div></div>\r\n" +
                        "                            ";
            return sValue;
        }

        /// <summary>
        /// Returns a page showing only the localized prompt to select a SharePoint video, in the
        /// white container. Any failure is logged and then rethrown to the caller.
        /// </summary>
        public string GetSelectVideoDocument(List<SharepointItem> courseModules)
        {
            // The head holds fonts and styles, jQuery, the shared custom script and the
            // ExpandCollapseModulesPlaylist callback markup with no parameters.
            var learnHtml = BaseHtmlProvider.CSSOpenSansFont +
                            BaseHtmlProvider.CSSBootstrap +
                            BaseHtmlProvider.CSSBentleyUILibrary +
                            BaseHtmlProvider.CSSCustom +
                            BaseHtmlProvider.JSJquery +
                            BaseHtmlProvider.JSCustom +
                            BaseHtmlProvider.GetJSCallbackMarkup("ExpandCollapseModulesPlaylist", null);
            string invalidVideoLink = string.Empty;
            try
            {
                // The resource lookup is inside the try, so a failure there is also logged before
                // it propagates.
                invalidVideoLink = Resources.TextSelectSharePointVideo;
                var selecVideo = "\r\n" +
                                "                            <div>\r\n" +
                                "                                <h4 class=\"text-centered\" >" + invalidVideoLink + "</h4>\r\n" +
                                "                            </div> \r\n" +
                                "                            ";
                return BaseHtmlProvider.GetHTMLDocument(learnHtml, selecVideo, "video-container-white");
            }
            catch (Exception ex)
            {
                Logger.Error("Error during video window dialog content creation. " + ex);
                throw ex;
            }
        }

        /// <summary>
        /// Returns the module list page, with one collapsible panel per item inside the #accordion
        /// container that each panel's data-parent refers to. An empty list gives an empty
        /// container.
        /// </summary>
        public string GetCourseModulesDocument(List<SharepointItem> itemsList, bool isExpanded = false)
        {
            // JSBootstrap is included here because the panels use Bootstrap's collapse toggles.
            // The PlaySharePointVideo callback is registered with a UniqueId parameter to match
            // the call in each panel link.
            var learnHtml = BaseHtmlProvider.CSSOpenSansFont +
                            BaseHtmlProvider.CSSBootstrap +
                            BaseHtmlProvider.CSSBentleyUILibrary +
                            BaseHtmlProvider.CSSCustom +
                            BaseHtmlProvider.JSJquery +
                            BaseHtmlProvider.JSBootstrap +
                            BaseHtmlProvider.JSCustom +
                            BaseHtmlProvider.GetJSCallbackMarkup("PlaySharePointVideo", new List<string> { "UniqueId" });
            // Panels are appended in list order into the single accordion container.
            var learnItems = "<div id=\"accordion\" class=\"list-container\" >";
            foreach (SharepointItem item in itemsList)
            {
                learnItems += GetCollapsableHtmlMarkup(item, isExpanded);
            }
            learnItems += "</div>";
            return BaseHtmlProvider.GetHTMLDocument(learnHtml, learnItems, string.Empty);
        }

        /// <summary>
        /// Returns a player page for videoUrl. The executable's IsEmbedOrVideo app setting chooses
        /// an HTML5 video element for "video" or a Flash object and embed pair for "embed". Any
        /// other value leaves the body null when it is passed to GetHTMLDocument.
        /// </summary>
        public string GetSharepointVideoDocument(string videoUrl, bool isCollapsed)
        {
            // Encoded once, up front, because the URL is placed in single-quoted attributes below;
            // WebUtility.HtmlEncode turns ' into &#39; and & into &amp;.
            videoUrl = WebUtility.HtmlEncode(videoUrl);
            var learnHtml = BaseHtmlProvider.CSSOpenSansFont +
                            BaseHtmlProvider.CSSBootstrap +
                            BaseHtmlProvider.CSSCustom +
                            BaseHtmlProvider.JSJquery +
                            BaseHtmlProvider.JSCustom +
                            BaseHtmlProvider.JSUserTranscript +
                            BaseHtmlProvider.GetJSCallbackMarkup("ExpandCollapseModulesPlaylist", null);
            string videoContent = null;

            // Opens the configuration file of the executing assembly's executable on each call,
            // rather than using the cached AppSettings.
            System.Configuration.Configuration reginiConfigFile = System.Configuration.ConfigurationManager.OpenExeConfiguration(Assembly.GetExecutingAssembly().Location);
            // The setting's value is lower-cased before the comparison, so "Video" or "VIDEO" also
            // select the HTML5 player.
            if (reginiConfigFile.AppSettings.Settings["IsEmbedOrVideo"].Value.ToLower() == "video")
            {
                videoContent = "\r\n" +
                                "                            <div style='height:100%;width:100%'>\r\n" +
                                "                                <video id='SharepointItem' width='100%' height='100%' onloadstart='' autoplay='' controls='' data-init='1'>\r\n" +
                                "                                <source src='" + videoUrl + "' type='video/mp4' data-label=''>\r\n" +
                                "                                </video>\r\n" +
                                "                            </div>\r\n\t\t\t\t\t\t\t";
            }
            else if (reginiConfigFile.AppSettings.Settings["IsEmbedOrVideo"].Value.ToLower() == "embed")
            {
                // Embed mode gives the movie twice, as an object param and as an embed src with
                // ?autoplay=1 appended, with full screen and script access allowed.
                videoContent = "  <object width='100%' height='100%'> \r\n" +
                                            "                                           <param name='movie' value='" + videoUrl + "' ></param>\r\n" +
                                            "                                           <param name='allowFullScreen' value='true'></param>\r\n" +
                                            "                                           <param name='allowscriptaccess' value='always'></param>\r\n" +
                                            "                                           <embed src='" + videoUrl + "?autoplay=1' \r\n" +
                                            "                                                  type='application/x-shockwave-flash' allowscriptaccess='always'\r\n" +
                                            "                                                  allowfullscreen='true' width='100%' height='100%'>\r\n" +
                                            "                                           </embed>\r\n" +
                                            "                                        </object>\r\n" +
                                            "                                        ";
            }
            return BaseHtmlProvider.GetHTMLDocument(learnHtml, videoContent, "video-container");

        }

        /// <summary>
        /// Returns a PDF viewer page chosen by the session's PDFViewOption. Empty gives a plain
        /// embed; "option1" gives the same embed with the document's IE=9 compatibility value
        /// raised to IE=10; "option2" gives a standalone page driven by PDFObject. The option is
        /// lower-cased before it is compared, and any other value returns an empty string.
        /// </summary>
        public string GetSharepointPDFDocument(string pdfUrl, bool isCollapsed)
        {
            string pdfHtml = string.Empty;

            // A null or empty view option takes the default embed page.
            if (string.IsNullOrEmpty(Globals.CASessionInformation.PDFViewOption))
            {
                var learnHtml = BaseHtmlProvider.CSSOpenSansFont +
                                BaseHtmlProvider.CSSBootstrap +
                                BaseHtmlProvider.CSSCustom +
                                BaseHtmlProvider.JSJquery +
                                BaseHtmlProvider.JSCustom +
                                BaseHtmlProvider.GetJSCallbackMarkup("ExpandCollapseModulesPlaylist", null);
                // #toolbar=0&navpanes=0 are PDF open parameters that ask the viewer to hide its
                // toolbar and navigation pane. The URL itself is HTML-encoded for the
                // single-quoted src.
                var pdfContent = "\r\n" +
                                "                            <div style='height:100%;width:100%'>\r\n" +
                                "                                <embed src='" + WebUtility.HtmlEncode(pdfUrl) + "#toolbar=0&navpanes=0' type='application/pdf' style='width:100%;height:100%' />\r\n" +
                                "                                \r\n" +
                                "                            </div>\r\n" +
                                "                            ";
                pdfHtml = BaseHtmlProvider.GetHTMLDocument(learnHtml, pdfContent, "video-container");

            }
            else if (Globals.CASessionInformation.PDFViewOption.ToLower().Equals("option1"))
            {
                var learnHtml = BaseHtmlProvider.CSSOpenSansFont +
                                BaseHtmlProvider.CSSBootstrap +
                                BaseHtmlProvider.CSSCustom +
                                BaseHtmlProvider.JSJquery +
                                BaseHtmlProvider.JSCustom +
                                BaseHtmlProvider.GetJSCallbackMarkup("ExpandCollapseModulesPlaylist", null);
                var pdfContent = "\r\n" +
                                "                            <div style='height:100%;width:100%'>\r\n" +
                                "                                <embed src='" + WebUtility.HtmlEncode(pdfUrl) + "#toolbar=0&navpanes=0' type='application/pdf' style='width:100%;height:100%' />\r\n" +
                                "                                \r\n" +
                                "                            </div>\r\n" +
                                "                            ";
                // Replace works on the finished document text, so it changes something only if
                // GetHTMLDocument writes content="IE=9" in exactly that form.
                pdfHtml = BaseHtmlProvider.GetHTMLDocument(learnHtml, pdfContent, "video-container").Replace("content=\"IE=9\"", "content=\"IE=10\"");
            }
            else if (Globals.CASessionInformation.PDFViewOption.ToLower().Equals("option2"))
            {
                // This page bypasses GetHTMLDocument and the shared CSS. It sets IE=11
                // compatibility itself, loads pdfobject.min.js from the HTML resources path, and
                // embeds the PDF into #pdf1 at page 1, fitted to width, without navigation panes
                // or a toolbar. The URL goes in as an escaped JavaScript literal.
                pdfHtml = "<!DOCTYPE html>\r\n" +
                                    "                                    <html lang='en'>\r\n" +
                                    "                                    <head>\r\n" +
                                    "                                    <meta http-equiv='X-UA-Compatible' content='IE=11' >\r\n" +
                                    "                                    <meta charset='UTF-8' />\r\n" +
                                    "                                    <meta name='viewport' content='width=device-width, initial-scale=1' />\r\n" +
                                    "                                    <style>\r\n" +
                                    "                                    .pdfobject-container {\r\n" +
                                    "                                        width: 100%;\r\n" +
                                    "                                        height: 600px;\r\n" +
                                    "                                        margin: 2em 0;\r\n" +
                                    "                                    }\r\n" +
                                    "                                    .pdfobject { border: solid 1px #666; }\r\n" +
                                    "                                    </style>\r\n" +
                                    "                                    </head>\r\n" +
                                    "                                    <body>\r\n" +
                                    "                                    <div id='pdf1'></div>\r\n" +
                                    "                                    <script src='" + ResourceProvider.GetHtmlResourcesPath + "pdfobject.min.js' ></script>\r\n" +
                                    "                                    <script>\r\n" +
                                    "                                    var options = {\r\n" +
                                    "\t                                    page: 1,\r\n" +
                                    "\t                                    pdfOpenParams: {\r\n" +
                                    "\t\t                                    navpanes: 0,\r\n" +
                                    "\t\t                                    view: 'FitH',\r\n" +
                                    "\t\t                                    pagemode: 'none',\r\n" +
                                    "                                            toolbar: 0\r\n" +
                                    "\t                                    }\r\n" +
                                    "                                    };\r\n" +
                                    "                                    PDFObject.embed(" + JsStringLiteral(pdfUrl) + ", '#pdf1', options);\r\n" +
                                    "                                    </script>\r\n" +
                                    "                                    </body>\r\n" +
                                    "                                    </html>";

            }
            return pdfHtml;
        }

        /// <summary>
        /// Returns a message-only page saying the course has no SharePoint modules; it registers no
        /// callbacks.
        /// </summary>
        public string GetNoLearnModulesInCourseDocument()
        {
            var moduleHeader = BaseHtmlProvider.CSSOpenSansFont +
                            BaseHtmlProvider.CSSBootstrap +
                            BaseHtmlProvider.CSSBentleyUILibrary +
                            BaseHtmlProvider.CSSCustom +
                            BaseHtmlProvider.JSJquery +
                            BaseHtmlProvider.JSCustom;
            // The message is localized resource text placed in a centered heading, the same shape
            // as the other message pages.
            var moduleHtml = "\r\n" +
                        "                            <div>\r\n" +
                        "                                <h4 class=\"text-centered\" >" + Resources.TextNoSharePointModule + "</h4>\r\n" +
                        "                            </div> \r\n" +
                        "                            ";
            return BaseHtmlProvider.GetHTMLDocument(moduleHeader, moduleHtml, "video-container-white");
        }

        /// <summary>
        /// Returns a message-only page for an expired SharePoint cookie, built the same way as the
        /// no-modules page.
        /// </summary>
        public string GetCookieExpireDocument()
        {
            var learnHtml = BaseHtmlProvider.CSSOpenSansFont +
                            BaseHtmlProvider.CSSBootstrap +
                            BaseHtmlProvider.CSSBentleyUILibrary +
                            BaseHtmlProvider.CSSCustom +
                            BaseHtmlProvider.JSJquery +
                            BaseHtmlProvider.JSCustom;
            var learnItems = "\r\n" +
                        "                            <div>\r\n" +
                        "                                <h4 class=\"text-centered\" >" + Resources.TextSharePointCookieExpire + "</h4>\r\n" +
                        "                            </div> \r\n" +
                        "                            ";
            return BaseHtmlProvider.GetHTMLDocument(learnHtml, learnItems, "video-container-white");
        }

        /// <summary>
        /// Parameterless form of the select-video page. It gives the same message and head and also
        /// logs and rethrows on failure.
        /// </summary>
        public string GetSelectVideoDocument()
        {
            var learnHtml = BaseHtmlProvider.CSSOpenSansFont +
                            BaseHtmlProvider.CSSBootstrap +
                            BaseHtmlProvider.CSSBentleyUILibrary +
                            BaseHtmlProvider.CSSCustom +
                            BaseHtmlProvider.JSJquery +
                            BaseHtmlProvider.JSCustom +
                            BaseHtmlProvider.GetJSCallbackMarkup("ExpandCollapseModulesPlaylist", null);
            string invalidVideoLink = string.Empty;
            try
            {
                invalidVideoLink = Resources.TextSelectSharePointVideo;
                var selecVideo = "\r\n" +
                                "                            <div>\r\n" +
                                "                                <h4 class=\"text-centered\" >" + invalidVideoLink + "</h4> \r\n" +
                                "                            </div>";
                return BaseHtmlProvider.GetHTMLDocument(learnHtml, selecVideo, "video-container-white");
            }
            catch (Exception ex)
            {
                Logger.Error("Error during video window dialog content creation. " + ex);
                throw ex;
            }
        }

        /// <summary>
        /// One logger, named after this class, shared by every method.
        /// </summary>
        private static ILog Logger = LogManager.GetLogger(typeof(SharepointHtmlProvider));

        #region Kmap Methods
        /// <summary>
        /// Wraps GetCreateTreeView. A failure is logged here and an empty string is returned
        /// instead of an exception.
        /// </summary>
        public string GetTreeStructureDocument(List<TreeItem> treeItems)
        {
            var learnItems = string.Empty;
            try
            {
                learnItems = GetCreateTreeView(treeItems);
            }
            catch (Exception e)
            {
                Logger.Error("Failed in GetTreeStructureDocument", e);
            }


            return learnItems;
        }
        /// <summary>
        /// Derives from Json.NET's DefaultContractResolver and changes property names in
        /// CreateProperty after the default contract has been built.
        /// </summary>
        public class CustomDataContractResolverForSharePointModules : DefaultContractResolver
        {
            /// <summary>
            /// The value that JSONForTreeView passes to the serializer as its ContractResolver; it
            /// is created once and shared.
            /// </summary>
            public static readonly CustomDataContractResolver Instance = new CustomDataContractResolver();

            /// <summary>
            /// Starts from the default contract and, when the declaring-type check holds, renames
            /// Title to text and Type to type, matched case-insensitively. jsTree reads a node's
            /// label from text and its type from type.
            /// </summary>
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                if (property.DeclaringType == typeof(List<TreeItem>))
                {
                    if (property.PropertyName.Equals("Title", StringComparison.OrdinalIgnoreCase))
                    {
                        property.PropertyName = "text";
                    }

                    if (property.PropertyName.Equals("data", StringComparison.OrdinalIgnoreCase))
                    {
                        property.PropertyName = "data";
                    }

                    if (property.PropertyName.Equals("Type", StringComparison.OrdinalIgnoreCase))
                    {
                        property.PropertyName = "type";
                    }
                }

                return property;
            }
        }
        /// <summary>
        /// Link tag for the jsTree stylesheet, style.min.css, from the local HTML resources path.
        /// </summary>
        public static string CSSTreeViewStyle
        {
            get
            {
                return "<link rel=\"stylesheet\" href=\"" + ResourceProvider.GetHtmlResourcesPath + "style.min.css\">";
            }
        }
        /// <summary>
        /// Script tag for jstree.min.js from the same path. It must follow jQuery in the head
        /// because jsTree is a jQuery plugin.
        /// </summary>
        public static string KnowledgeMapTreeJs
        {
            get
            {
                return "\r\n" +
                        "                         <script src=\"" + ResourceProvider.GetHtmlResourcesPath + "jstree.min.js\"></script>\r\n" +
                        "                        ";
            }
        }
        /// <summary>
        /// Builds the tree page. The head adds the tree stylesheet and script after jQuery,
        /// registers the GetKnowledgeMapVideo callback with a kMapJSON parameter and the playlist
        /// callback, and adds inline layout CSS. The body is the #ajax1 container followed by the
        /// script from JSONForTreeView; the container comes first because the script looks it up as
        /// soon as it runs. Failures propagate to the caller.
        /// </summary>
        public string GetCreateTreeView(List<TreeItem> treeItems)
        {
            string kMapTreeBody;
            string sharepointHead = BaseHtmlProvider.CSSOpenSansFont +
                                    BaseHtmlProvider.CSSBootstrap +
                                    BaseHtmlProvider.CSSBentleyUILibrary +
                                    BaseHtmlProvider.CSSCustom +
                                    CSSTreeViewStyle +
                                    BaseHtmlProvider.JSJquery +
                                    BaseHtmlProvider.JSCustom +
                                    KnowledgeMapTreeJs +
                                    BaseHtmlProvider.GetJSCallbackMarkup("GetKnowledgeMapVideo", new List<string> { "kMapJSON" }) +
                                    BaseHtmlProvider.GetJSCallbackMarkup("ExpandCollapseModulesPlaylist", null) +
                                    "\r\n" +
                        "    <style>\r\n" +
                        "        html {\r\n" +
                        "            margin: 0;\r\n" +
                        "            padding: 0;\r\n" +
                        "            font-size: 62.5%;\r\n" +
                        "        }\r\n" +
                        "\r\n" +
                        "        body {\r\n" +
                        "            min-height: 670px margin:0 auto;\r\n" +
                        "            font-size: 14px;\r\n" +
                        "            font-size: 1.4em;\r\n" +
                        "        }\r\n" +
                        "\r\n" +
                        "        h1 {\r\n" +
                        "            font-size: 1.8em;\r\n" +
                        "        }\r\n" +
                        "\r\n" +
                        "        .demo {\r\n" +
                        "            overflow: auto;\r\n" +
                        "            border: 1px solid silver;\r\n" +
                        "            min-height: 450px;\r\n" +
                        "        }\r\n" +
                        "        /* Create two equal columns that floats next to each other */\r\n" +
                        "        .column {\r\n" +
                        "            float: left;\r\n" +
                        "            width: 100%;\r\n" +
                        "            padding: 10px;\r\n" +
                        "            height: 100%;\r\n" +
                        "            overflow-y: auto;\r\n" +
                        "        }\r\n" +
                        "        \r\n" +
                        "        /* Clear floats after the columns */\r\n" +
                        "        .row:after {\r\n" +
                        "            content: \";\r\n" +
                        "            display: table;\r\n" +
                        "            clear: both;\r\n" +
                        "        }\r\n" +
                        "    </style>";
            var learnItems = string.Empty;
            try
            {
                kMapTreeBody = "<div id=\"ajax1\" class=\"column\"></div>";
                kMapTreeBody = kMapTreeBody + JSONForTreeView(treeItems);

                var learnItemss = BaseHtmlProvider.GetHTMLDocument(sharepointHead, kMapTreeBody, "video-container-white");
                return learnItemss;

            }
            catch (Exception ex)
            {

                throw ex;
            }
        }

        /// <summary>
        /// Serializes the tree items and returns a script block that builds the jsTree in #ajax1
        /// from that data, maps node types to icon classes, and wires up selection and hover.
        /// </summary>
        public static string JSONForTreeView(List<TreeItem> treeItems)
        {
            string JSONData = JsonConvert.SerializeObject(treeItems, new JsonSerializerSettings { ContractResolver = CustomDataContractResolverForSharePointModules.Instance, StringEscapeHandling = StringEscapeHandling.EscapeHtml });
            // An empty list serializes to [], which is replaced with a single placeholder node so
            // the tree is never blank.
            if (string.IsNullOrEmpty(JSONData) || JSONData.Equals("[]"))
            {
                JSONData = "[{'text':'No learn modules found for this configuration!'}]";
            }
            // check_callback false blocks tree-changing operations such as create, rename, move
            // and delete. The types map gives each listed file extension and folder its own icon
            // class, so a node gets a specific icon only when its type is one of those keys. The
            // search plugin shows only matching nodes. Selecting a node sends
            // node.original.UniqueId and the node text to window.external.OpenSharePointItem in
            // the host and alerts any error. Hovering sets the node's title to data.description.
            return @"                       <script>
                $('#ajax1').jstree({
		        'core' : {
                    'check_callback': false,

                    'data' : " + JSONData + @"
		        },
                'types':{
                     'file':{
                     'icon':'jstree-default jstree-file'
                        },
                    'mp4':{
                     'icon':'jstree-default jstree-video'
                        },
                    'wmv':{
                     'icon':'jstree-default jstree-video'
                        },
                    'pdf':{
                     'icon':'jstree-default jstree-pdf'
                        },
                    'docx':{
                     'icon':'jstree-default jstree-word'
                        },
                    'ppt':{
                     'icon':'jstree-default jstree-ppt'
                        },
                    'pptx':{
                     'icon':'jstree-default jstree-pptx'
                        },
                    'url':{
                     'icon':'jstree-default jstree-url'
                        },
					 'folder':{
                     'icon':'jstree-default jstree-folder'
                        }
                 },
                'plugins': [""types"", ""changed"", ""search""], ""search"": { ""show_only_matches"" : true }
                });

                                       

        //Function to remove additional properties appended in the json object by jstree plugin(get_json function)
        function removeProp(obj, propName) {
            for (var p in obj) {
                if (obj.hasOwnProperty(p)) {
                    if (p == propName) {
                        delete obj[p];
                    } else if (typeof obj[p] == 'object') {
                        removeProp(obj[p], propName);
                    }
                }
            }
            return obj;
        }
        //////////////////////////////////////////////////////////

        		//Function to add properties to JSON.
        function addProp(obj) {
            for (var p in obj) {
                if (obj.hasOwnProperty(p)) {
                    if (p == 'text') {
                        var txt = obj[p];
                        var init = txt.lastIndexOf('(');
                        var fin = txt.lastIndexOf(')');
                        var courseId = txt.substr(init + 1, fin - init - 1);
                        if (courseId != '')
                            obj['CourseId'] = courseId;
                        else
                            obj['CourseId'] = '';
            } else if (typeof obj[p] == 'object') {
                        addProp (obj[p]);
                }
                }
            }
        }

                                    function OpenSharePointItem(uniqueid, title)
                                       {
                                           try
                                           {
                                               window.external.OpenSharePointItem(uniqueid, title);
                                           }
                                           catch(err)
                                           {
                                               alert(err);
                                           }
                                       }
        //Download JSON.
        //$('#ajax1').on (""click"", function() {
        //    if ($('#ajax1').is(':empty')) {
        //        alert('Create Tree!');
        //        return;
        //        }

        //    var s = $('Div#ajax1').jstree(true).get_json();
        //    removeProp(s, 'icon');
        //    removeProp(s, 'li_attr');
        //    removeProp(s, 'a_attr');
        //    removeProp(s, 'state');
        //    removeProp(s, 'data');
        //    //addProp(s[0].children);
        //    addProp(s);
        //    //s[0].ProductId = 'Prod';
        //    //s[0].ReleaseLabel = 'RLabel';
        //    //s[0].Generation = 'Gen';
        //    //s[0].Level = 'Level';
        //    //s[0].Tags = 'Tags';
        //    //s[0].Description = 'Descrip';
        //    var data = JSON.stringify(s);
        //    OpenSharePointItem(data);
        //}); 

       $('#ajax1').on(""select_node.jstree"", function (e, data) 
        {
            OpenSharePointItem(data.node.original.UniqueId, data.node.text);
        });

      $('#ajax1').on(""hover_node.jstree"", function (e, data) 
        {
        $('#'+data.node.id).prop('title', data.node.data.description)
         });
</script>";
        }
        #endregion
        #endregion
    }
}
