/*
 * Builds complete HTML documents, as strings, for the Learn panels: a collapsible list of course
 * modules, a prompt to pick a module, the video player pages, and fixed message and loading pages.
 * Each public Get…Document method joins the shared style and script blocks from BaseHtmlProvider
 * with page-specific script, builds the body markup, and hands both to
 * BaseHtmlProvider.GetHTMLDocument (or its IE11 variant) for the final page. Per-item markup comes
 * from private helpers that encode learn-item fields for their HTML or JavaScript context. Script
 * blocks such as ShowAlert expect element ids like "collapse-content-{courseID}" that only the
 * collapsible item markup produces, so the helpers and the scripts must keep the same id scheme.
 */
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.Entity.LearnModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;

namespace Bentley.Connect.Advisor.UI.HtmlProviders
{
    using Properties = Bentley.Connect.SmartAdvisor.UI.Properties;

    /// <summary>
    /// Callers reach it through Instance; it holds no per-document state, so one shared object
    /// serves every page build.
    /// </summary>
    public class LearnHtmlProvider
    {
        /// <summary>
        /// Shared logger for the failures that GetIconMarkup and GetSelectVideoDocument catch.
        /// </summary>
        private static readonly global::Common.Logging.ILog Logger = global::Common.Logging.LogManager.GetLogger(typeof(LearnHtmlProvider));

        #region Singleton

        /// <summary>
        /// Lock object that makes the lazy creation in Instance happen once even when threads race
        /// on first access.
        /// </summary>
        private static readonly object padlock = new object();
        private static LearnHtmlProvider instance = null;

        /// <summary>
        /// Takes the lock on every read, not only the first, so the null check and the assignment
        /// can never interleave across threads.
        /// </summary>
        public static LearnHtmlProvider Instance
        {
            get
            {

                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new LearnHtmlProvider();
                    }

                    return instance;
                }


            }
        }
        #endregion

        #region Utilities

        /// <summary>
        /// Prepares a value for a double-quoted HTML attribute; a null object becomes an empty
        /// string through Convert.ToString, so an absent CourseID yields an empty attribute rather
        /// than an exception.
        /// </summary>
        private static string AttrEncode(object value)
        {
            return WebUtility.HtmlEncode(Convert.ToString(value));
        }

        /// <summary>
        /// Prepares a value for a single-quoted JavaScript string literal that itself sits inside a
        /// double-quoted HTML attribute, as in the GetVideo and PlayLearnVideo onclick handlers.
        /// </summary>
        private static string JsEncode(object value)
        {
            string text = Convert.ToString(value);
            if (string.IsNullOrEmpty(text))
                return string.Empty;

            // Capacity is only a starting size; each escaped character grows the output from one
            // character to six.
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                if (c == '\\' || c == '\'' || c == '"' || c == '<' || c == '>' || c == '&' || c < 0x20 || c == '\u2028' || c == '\u2029')
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Supplies the client-side ShowAlert function for the course modules page. It removes any
        /// earlier alert and pending timer for the same course, inserts a coloured paragraph with
        /// an optional 18px icon right after that course's "common-info" footer, and removes it
        /// again after 5000 ms.
        /// </summary>
        private string GetJSAlertMarkup()
        {
            // The message is added with createTextNode, so it is displayed as plain text and never
            // parsed as HTML; any failure, such as the course panel not existing, is swallowed by
            // the outer catch.
            string alertJS = @"
                    <script>

                        var alertTimers = {};

                        function ShowAlert(courseID, message, color, icon) {
                            try {
                              // first remove existing alert if found.
                              var existingNode = document.getElementById(""alert-"" + courseID);
                              if ( existingNode )
                                {
                                if ( alertTimers[courseID] )
                                    {
                                    clearTimeout(alertTimers[courseID]);
                                    delete alertTimers[courseID];
                                    }
                                existingNode.parentNode.removeChild(existingNode);
                                }

                            // create node
                            var alertNode = document.createElement(""P"");
                            alertNode.id = ""alert-"" + courseID;
                            alertNode.style.color = color;

                            if ( icon )
                                {
                                var image = document.createElement(""img"");
                                image.src = icon;
                                image.style.width = ""18px"";
                                image.style.height = ""18px"";
                                image.style.marginRight = ""5px"";
                                alertNode.appendChild(image);
                                }

                            var text = document.createTextNode(message);
                            alertNode.appendChild(text);

                            // insert node
                            var courseContent = document.getElementById(""collapse-content-"" + courseID);
                            var courseCommonInfo = courseContent.getElementsByClassName(""common-info"")[0];
                            courseCommonInfo.parentNode.insertBefore(alertNode, courseCommonInfo.nextSibling);

                            // automatically remove after 5 seconds.
                            alertTimers[courseID] = setTimeout(function() {
                                try
                                    {
                                    var removeNode = document.getElementById(""alert-"" + courseID);
                                    removeNode.parentNode.removeChild(removeNode);
                                    delete alertTimers[courseID];
                                    }
                                catch ( err ) { }
                                }, 5000);
                            } catch (err) {}
                        }
                    </script>
                    ";

            return alertJS;
        }

        /// <summary>
        /// Supplies UpdateDownloadStatus, which replaces the contents of
        /// "download-status-{courseID}" with the given markup as HTML, so callers must pass markup
        /// already encoded. When isDownloading is true it starts the loadingdots jQuery plugin on
        /// ".loadingdots-{courseID}", which needs that plugin defined on the page; if it is absent
        /// the call throws inside the try and is ignored.
        /// </summary>
        private string GetJSUpdateDownloadStatusMarkup()
        {
            string updateDownloadJS = @"
                    <script>
                        function UpdateDownloadStatus(courseID, markup, isDownloading) {
                            try {
                                // first find root download status node.
                                var rootNode = document.getElementById(""download-status-"" + courseID);
                                if ( rootNode ) {
                                    rootNode.innerHTML = markup;
                                }
                                if (isDownloading == true) {
                                    $( '.loadingdots-' + courseID ).loadingdots();
                                }
                            } catch (err) {}
                        }
                    </script>
                    ";

            return updateDownloadJS;
        }

        /// <summary>
        /// Supplies UpdateDownloadProgress, which writes " (NN%)" into
        /// "download-progress-{courseID}" when that element exists and silently does nothing
        /// otherwise.
        /// </summary>
        private string GetJSUpdateDownloadProgressMarkup()
        {
            string updateProgessJS = @"
                    <script>
                        function UpdateDownloadProgress(courseID, percentage) {
                            try {
                                // find download progress node.
                                var rootNode = document.getElementById(""download-progress-"" + courseID);
                                if ( rootNode ) {
                                    rootNode.innerHTML = ' (' + percentage + '%)';
                                }
                            } catch (err) {}
                        }
                    </script>
                    ";

            return updateProgessJS;
        }

        /// <summary>
        /// Returns an empty string for a null or empty duration, so the footer simply shows no
        /// clock icon.
        /// </summary>
        private string GetDurationMarkup(string duration)
        {
            string durationMarkup = string.Empty;

            if (!string.IsNullOrEmpty(duration))
            {
                // Duration is a count of seconds in invariant format, for example "3725" or
                // "3725.0"; a value that is not a number makes double.Parse throw a
                // FormatException to the caller.
                TimeSpan ts = TimeSpan.FromSeconds(double.Parse(duration, CultureInfo.InvariantCulture));
                // Formats as two-digit hours, minutes and seconds: 3725 seconds gives 01:02:05.
                duration = ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
                durationMarkup += $@"
                                    <!-- duration -->
                                    <img class=""common-logoinfo-img"" 
                                         width=""15px"" 
                                         src=""{ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameClock)}"" />

                                    <span class=""common-logoinfo-text"" >{duration}</span>
                        ";
            }

            return durationMarkup;
        }
        /// <summary>
        /// Picks one of three level icons and shows the level label next to it; null or empty input
        /// yields no markup.
        /// </summary>
        private string GetCourseLevelMarkup(string courseLevel)
        {
            string courseLevelMarkup = string.Empty;

            if (!string.IsNullOrEmpty(courseLevel))
            {
                // Any non-empty level that is neither "Intermediate" nor "Advanced" keeps this
                // first icon.
                string levelPath = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameExpert1);
                // The comparisons are exact and case-sensitive, so "intermediate" in lower case
                // also falls back to the first icon.
                if (courseLevel.Equals("Intermediate"))
                {
                    levelPath = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameExpert2);
                }
                else if (courseLevel.Equals("Advanced"))
                {
                    levelPath = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameExpert3);
                }
                // The label is HTML-encoded, while the icon path from ResourceProvider is inserted
                // as it is.
                courseLevelMarkup += $@"
                         <!-- courseLevel -->
                         <img height=""10px"" 
                              src=""{levelPath}"" />

                         <span class=""common-logoinfo-text"" >{WebUtility.HtmlEncode(courseLevel)}</span>
                        ";
            }

            return courseLevelMarkup;
        }

        #endregion

        #region HTML Markup

        /// <summary>
        /// Builds the card for one learn item: icon, clickable title, optional "Recommended By"
        /// line, description and a footer with a date and the course level. Clicking the title
        /// calls the client-side GetVideo function with the JS-encoded CourseID and the item's Type
        /// and SubType.
        /// </summary>
        public string GetDefaultHTMLMarkup(LearnItem item)
        {
            string recommendedByTitle = string.Empty;
            List<string> recommenders = null;

            if (!string.IsNullOrEmpty(item.RecommendedBy))
            {
                // Splits the comma-separated recommender names, trims them and drops exact
                // duplicates; "Ann Lee, Bob, Ann Lee" becomes ["Ann Lee", "Bob"] and the tooltip
                // text becomes "Recommended By: Ann Lee, Bob".
                recommenders = new List<string>(item.RecommendedBy.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(name => name.Trim()).Distinct());
                recommendedByTitle = "Recommended By: ";
                for (int i = 0; i < recommenders.Count; i++)
                {
                    recommendedByTitle += recommenders[i].Trim();
                    // Adds a separator after every name except the last.
                    if (i < recommenders.Count - 1)
                        recommendedByTitle += ", ";
                }
            }

            string completedStatus = string.Empty;
            // The badge attribute is added only for the exact lower-case status "not viewed".
            if (!string.IsNullOrEmpty(item.StatusForRecommend) && item.StatusForRecommend.Equals("not viewed"))
            {
                completedStatus = $@"id=""badgeCompleted"" data-badge=""""";
            }

            // A precomputed RestrictedTitle or RestrictedDescription on the item wins; otherwise
            // the text is shortened with the session's length limit through
            // StringHelper.GetRestrictedString.
            string title = item.RestrictedTitle == null ? Entity.Globals.StringHelper.GetRestrictedString(item.Title, CASessionInformation.RestrictedTitleLength) : item.RestrictedTitle;
            string description = item.RestrictedDescription == null ? Entity.Globals.StringHelper.GetRestrictedString(item.Description, CASessionInformation.RestrictedDescriptionLength) : item.RestrictedDescription;
            string desc = item.Description == null ? "" : item.Description;
            // In compact UI the tooltip also carries the description, because the description
            // paragraph below is left empty in that mode. Only double quotes are replaced, which
            // is what keeps the text inside the double-quoted title attribute.
            string itemTooltip = CASessionInformation.SessionComData.UseCompactUI ?
                                    item.Title.Replace("\"", "&quot;") + "\n\n" + desc.Replace("\"", "&quot;") :
                                    item.Title.Replace("\"", "&quot;");
            // Type and SubType are written through ToString without encoding, while the CourseID
            // in itemID is attribute-encoded.
            string markup = $@"
                            <div class=""common-item"" itemType=""{item.Type.ToString()}"" itemID=""{AttrEncode(item.CourseID)}"" itemSubType=""{item.SubType.ToString()}"">
                                <!-- icon -->
                                <img class=""content-icon"" 
                                     src=""{ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameLearn)}"" 
                                     title=""{item.Type.ToString()}"" />";


            // Only the recommended variant of the heading carries the "not viewed" badge
            // attribute; the other variant ignores completedStatus.
            if (!string.IsNullOrEmpty(recommendedByTitle))
            {
                markup += $@"<!--title-->
                                <h4 class=""common-title""{completedStatus} style=""margin-bottom:0px margin-right:5px""
                                    title=""{itemTooltip}"" ><a onclick = ""GetVideo ('{JsEncode(item.CourseID)}', '{item.Type.ToString()}', '{item.SubType.ToString()}')"" 
                                       href=""javascript:void(0);"" >{BaseHtmlProvider.GetSafeString(title)}</a></h4>";
            }
            else
            {
                markup += $@"<!--title-->
                                <h4 class=""common-title""           title =""{itemTooltip}"" ><a onclick = ""GetVideo ('{JsEncode(item.CourseID)}', '{item.Type.ToString()}', '{item.SubType.ToString()}')"" 
                                    href=""javascript:void(0);"" >{BaseHtmlProvider.GetSafeString(title)}</a></h4>";
            }

            if (!string.IsNullOrEmpty(recommendedByTitle))
            {

                // A single recommender is shown by full name. With more, only the part of the
                // first name before its first space is shown plus a count of the rest: ["Ann Lee",
                // "Bob", "Cy"] shows "Ann and +2", while the full list stays in the tooltip.
                if (recommenders.Count == 1)
                {
                    markup += $@"<h4 class=""common-title-recommend"" title=""{WebUtility.HtmlEncode(recommendedByTitle)}"" >Recommended By: {BaseHtmlProvider.GetHtmlEncodedString(recommenders[0])}</h4>";
                }
                else
                {
                    string firstPart = recommenders[0].Split(' ')[0];
                    // Falls back to the whole name when it starts with a space, because the split
                    // then yields an empty first part.
                    string by = string.IsNullOrEmpty(firstPart) ? recommenders[0] : firstPart;
                    markup += $@"<h4 class=""common-title-recommend"" title=""{WebUtility.HtmlEncode(recommendedByTitle)}"" >Recommended By: {BaseHtmlProvider.GetHtmlEncodedString(by)} and +{(recommenders.Count - 1).ToString()}</h4>";
                }

            }
            // The paragraph is empty in compact UI; otherwise IsDisplayEntire chooses between the
            // full description and the shortened one. The footer date is the formatted
            // RecommendedDate for recommended items and LastUpdatedDate as stored for all others.
            markup += $@"<!-- description -->
                                <p class=""common-description"" title=""{desc.Replace("\"", "&quot;")}"">{(CASessionInformation.SessionComData.UseCompactUI ? ("") : CASessionInformation.IsDisplayEntire ? (BaseHtmlProvider.GetSafeString(item.Description)) : (BaseHtmlProvider.GetSafeString(description)))}</p>

                                <!-- footer items -->
                                <p class=""common-info"" >

                                    <!-- date -->
                                    {BaseHtmlProvider.GetFloatLeftDiv()} 
                                        <img class=""common-logoinfo-img"" 
                                             width=""15px"" 
                                             src=""{ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameCalendar)}"" />

                                        <span class=""common-logoinfo-text"">{(!string.IsNullOrEmpty(item.RecommendedBy) ? (item.RecommendedDate.ToString(Properties.Constants.DateTimeFormatter2, DateTimeFormatInfo.InvariantInfo)) : ((item as LearnItem).LastUpdatedDate))}</span>{BaseHtmlProvider.EndDiv()}{BaseHtmlProvider.GetRightAlignDiv()}{GetCourseLevelMarkup((item as LearnItem).CourseLevel)}{BaseHtmlProvider.EndDiv()}
                                    </p>

                            </div>
                            ";

            return markup;
        }

        /// <summary>
        /// Builds one Bootstrap collapsible panel for a course module. Both the title link and the
        /// expander image toggle the same "collapse-content-{courseId}" body, and
        /// data-parent="#accordion" ties the panel to the container built in
        /// GetCourseModulesDocument, so opening one panel closes the others.
        /// </summary>
        private string GetCollapsableHtmlMarkup(LearnItem item, bool isExpanded = false)
        {
            // Clicking the title also calls PlayLearnVideo, the callback that
            // GetCourseModulesDocument registers with its single courseID argument.
            string onClickFunctionCall = $@"PlayLearnVideo('{JsEncode(item.CourseID)}')";
            // The same encoded id is used in the data-target selectors and in the body's id, so
            // they always match; the ShowAlert script looks the body up by the same
            // "collapse-content-" prefix.
            string courseId = AttrEncode(item.CourseID);
            // isExpanded drives three details together: the "collapsed" class on the link and
            // icon, which icon is shown, and Bootstrap's "in" class on the body. All three must
            // agree, or the icon shows the wrong state after the first toggle.
            string markup = $@"
                            <div class=""panel common-item"" >

                                <div class=""common-item-header"" >{GetIconMarkup(item)}
                                    <!-- title -->
                                    <h5 class=""common-title-small"" 
                                        title=""{item.Title.Replace("\"", "&quot;")}"" ><a class=""common-title-link {(isExpanded ? string.Empty : "collapsed")} pointer"" 
                                           href=""javascript:void(0);"" 
                                           onclick=""{onClickFunctionCall}""
                                           data-toggle=""collapse"" 
                                           data-parent=""#accordion"" 
                                           data-target=""#collapse-content-{courseId}"" >{BaseHtmlProvider.GetSafeString(item.Title.Replace("\"", "&quot;"))}</a></h5>

                                    <!-- expander icon -->
                                    <img class=""expander-icon {(isExpanded ? string.Empty : "collapsed")} pointer"" 
                                         src='{ResourceProvider.GetResourcesPathFromFileName(isExpanded ? ResourceProvider.FileNameCollapse : ResourceProvider.FileNameExpand)}'
                                         data-toggle=""collapse"" 
                                         data-parent=""#accordion"" 
                                         data-target=""#collapse-content-{courseId}"" />

                                </div>

                                <div id=""collapse-content-{courseId}"" 
                                     class=""common-item-content collapse {(isExpanded ? "in" : "")}"" >

                                    <!-- description -->
                                    <p class=""common-description"">{BaseHtmlProvider.GetSafeString(item.Description)}</p><!-- footer items -->
                                    <p class=""common-info"">{BaseHtmlProvider.GetFloatLeftDiv()}{GetDurationMarkup(item.Duration)}{BaseHtmlProvider.EndDiv()}{BaseHtmlProvider.GetRightAlignDiv()}{GetCourseLevelMarkup(item.CourseLevel)}{BaseHtmlProvider.EndDiv()}
                                    </p>

                                </div>

                            </div>
                            ";

            return markup;
        }
        /// <summary>
        /// Chooses the small module icon by CourseType, compared without regard to case; an
        /// unrecognised type yields an img with an empty src.
        /// </summary>
        private string GetIconMarkup(LearnItem item)
        {
            try
            {
                string resourcesPath = "";
                // A null item or a null CourseType throws here; the catch logs it and the method
                // returns an empty string, so the panel renders without an icon instead of
                // failing.
                if (item != null && item.CourseType.ToLower().Equals("Lecture".ToLower()))
                {
                    resourcesPath = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameLectureIcon);
                }
                else if (item != null && item.CourseType.ToLower().Equals("Hands-On".ToLower()))
                {
                    resourcesPath = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameHandsOnIcon);
                }
                else if (item != null && item.CourseType.ToLower().Equals("Assessment".ToLower()))
                {
                    resourcesPath = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameAssessmentIcon);
                }
                return $@"
                        <!-- icon -->
                            <img class=""content-icon-small"" 
                                 src=""{resourcesPath}"" 
                                 title=""{AttrEncode(item.CourseType)}"" /> 
                        ";
            }
            catch (Exception ex)
            {
                Logger.Error("Error during creating html markup for learn item. " + ex);
            }
            return "";
        }

        #endregion

        #region CourseModules List Document

        /// <summary>
        /// Builds the course modules page: shared styles and scripts, the ShowAlert helper, and a
        /// PlayLearnVideo callback taking courseID, followed by one collapsible panel per item
        /// inside the "accordion" container.
        /// </summary>
        public string GetCourseModulesDocument(List<LearnItem> itemsList, bool isExpanded = false)
        {
            // jQuery is included before Bootstrap's script because Bootstrap's collapse plugin
            // depends on jQuery being loaded first.
            string jsContent = BaseHtmlProvider.CSSOpenSansFont +
                               BaseHtmlProvider.CSSBootstrap +
                               BaseHtmlProvider.CSSBentleyUILibrary +
                               BaseHtmlProvider.CSSCustom +
                               BaseHtmlProvider.JSJquery +
                               BaseHtmlProvider.JSBootstrap +
                               BaseHtmlProvider.JSCustom +
                               GetJSAlertMarkup() +
                               BaseHtmlProvider.GetJSCallbackMarkup("PlayLearnVideo", new List<string> { "courseID" });

            string content = @"<div id=""accordion"" class=""list-container"" >";

            // Items keep list order; an empty list gives an empty accordion, and every panel gets
            // the same isExpanded state.
            foreach (LearnItem item in itemsList)
            {
                content += GetCollapsableHtmlMarkup(item, isExpanded);
            }
            content += "</div>";

            string document = BaseHtmlProvider.GetHTMLDocument(jsContent, content, string.Empty);

            return document;
        }

        #endregion

        #region Video Page

        /// <summary>
        /// Builds the prompt shown before a module is chosen. Its wording depends on which of the
        /// Lecture, Hands-On and Assessment types appear in courseModules.
        /// </summary>
        public string GetSelectVideoDocument(List<LearnItem> courseModules)
        {
            string jsContent = BaseHtmlProvider.CSSOpenSansFont +
                               BaseHtmlProvider.CSSBootstrap +
                               BaseHtmlProvider.CSSBentleyUILibrary +
                               BaseHtmlProvider.CSSCustom +
                               BaseHtmlProvider.JSJquery +
                               BaseHtmlProvider.JSCustom +
                               BaseHtmlProvider.GetJSCallbackMarkup("ExpandCollapseModulesPlaylist", null);

            // Stays in use for an empty list or for a list whose types are all unrecognised.
            string selectText = "Select the Learn item.";

            try
            {

                bool VideoPresent = false;
                bool HandsOnPresent = false;
                bool AssessmentPresent = false;



                // The return inside the lambda only skips to the next item; the loop always visits
                // the whole list, and a null CourseType throws, which is logged and rethrown
                // below.
                courseModules.ForEach(item =>
                {

                    if (item.CourseType.ToLower() == "Lecture".ToLower())
                    {
                        VideoPresent = true;
                        return;
                    }
                    else if (item.CourseType.ToLower() == "Assessment".ToLower())
                    {
                        AssessmentPresent = true;
                        return;
                    }
                    else if (item.CourseType.ToLower() == "Hands-On".ToLower())
                    {
                        HandsOnPresent = true;
                        return;
                    }
                });

                // The branches cover all seven non-empty combinations of the three flags; for
                // example two Lecture items and one Assessment select
                // TextSelectAnyOfLectureAssessment.
                if (VideoPresent && !HandsOnPresent && !AssessmentPresent)
                {
                    selectText = Properties.Resources.TextSelectVideo;
                }
                else if (!VideoPresent && HandsOnPresent && !AssessmentPresent)
                {
                    selectText = Properties.Resources.TextSelectHandsOn;
                }
                else if (!VideoPresent && !HandsOnPresent && AssessmentPresent)
                {
                    selectText = Properties.Resources.TextSelectAssessment;
                }
                else if (VideoPresent && HandsOnPresent && AssessmentPresent)
                {
                    selectText = Properties.Resources.TextSelectAnyOfHandsOnAssessmentLecture;
                }
                else if (VideoPresent && HandsOnPresent && !AssessmentPresent)
                {
                    selectText = Properties.Resources.TextSelectAnyOfHandsOnLecture;
                }
                else if (VideoPresent && !HandsOnPresent && AssessmentPresent)
                {
                    selectText = Properties.Resources.TextSelectAnyOfLectureAssessment;
                }
                else if (!VideoPresent && HandsOnPresent)
                {
                    if (AssessmentPresent)
                    { selectText = Properties.Resources.TextSelectAnyOfHandsAssessment; }
                }


                string content = $@"
                            <div>
                                <h4 class=""text-centered"" >{selectText}</h4>                                
                            </div> 
                            ";

                string document = BaseHtmlProvider.GetHTMLDocument(jsContent, content, "video-container-white");

                return document;
            }
            catch (Exception ex)
            {
                Logger.Error("Error during video window dialog content creation. " + ex);
                throw ex;
            }
        }

        /// <summary>
        /// Embeds the video URL in an iframe; HTML-encoding the URL turns characters such as &amp;
        /// into entities that the browser decodes back before loading it.
        /// </summary>
        public string GetLearnVideoDocument(string videoUrl, bool isCollapsed)
        {
            string jsContent = BaseHtmlProvider.CSSOpenSansFont +
                               BaseHtmlProvider.CSSBootstrap +
                               BaseHtmlProvider.CSSCustom +
                               BaseHtmlProvider.JSJquery +
                               BaseHtmlProvider.JSCustom +
                               BaseHtmlProvider.GetJSCallbackMarkup("ExpandCollapseModulesPlaylist", null);

            string content = $@"
                            <div>
                                <iframe class='video-container' src='{WebUtility.HtmlEncode(videoUrl)}' ></iframe>
                                
                            </div>
                            ";

            // UseNewLearnPlayer chooses the IE11 document wrapper instead of the standard one; the
            // markup inside is the same.
            if (CASessionInformation.UseNewLearnPlayer)
                return BaseHtmlProvider.GetHTMLDocumentIE11(jsContent, content, "video-container");
            else
                return BaseHtmlProvider.GetHTMLDocument(jsContent, content, "video-container");
        }

        /// <summary>
        /// Builds a page that plays the video through the JW Player script loaded from the local
        /// HTML resources path.
        /// </summary>
        public string GetLocalLearnVideoDocument(string videoUrl, bool isCollapsed)
        {
            // The jwplayer.js tag has to come before the body markup, because the inline script
            // from GetJwPlayerMarkup calls jwplayer() as soon as it runs.
            string jsContent = BaseHtmlProvider.CSSOpenSansFont +
                               BaseHtmlProvider.CSSBootstrap +
                               BaseHtmlProvider.CSSCustom +
                               BaseHtmlProvider.JSJquery +
                               "<script src=\"" + ResourceProvider.GetHtmlResourcesPath + "jwplayer/jwplayer.js\"></script>" +
                               BaseHtmlProvider.JSCustom +
                               BaseHtmlProvider.GetJSCallbackMarkup("ExpandCollapseModulesPlaylist", null);

            string content = $@"
                            <div>
                                {GetJwPlayerMarkup(videoUrl)}
                            </div>
                            ";

            string document = BaseHtmlProvider.GetHTMLDocument(jsContent, content, "video-container");

            return document;
        }

        /// <summary>
        /// Builds an HTML5 page with an autoplaying mp4 video element with controls and the user
        /// transcript script.
        /// </summary>
        public string GetHTML5VideoDocument(string videoUrl, bool isCollapsed, string elementId = "VideoPlayer")
        {
            string jsContent = BaseHtmlProvider.CSSOpenSansFont +
                               BaseHtmlProvider.CSSBootstrap +
                               BaseHtmlProvider.CSSCustom +
                               BaseHtmlProvider.JSJquery +
                               BaseHtmlProvider.JSCustom +
                               BaseHtmlProvider.JSUserTranscript +
                               BaseHtmlProvider.GetJSCallbackMarkup("ExpandCollapseModulesPlaylist", null);

            string content = string.Empty;

            // elementId is used both as the element's id and in a jQuery "#id" selector, so it
            // must be a plain id without characters that have meaning in CSS selectors. The
            // context-menu handler is attached once the document is ready.
            content = @"
                        <script>
                            // Disable right click context menu as it allows user to save file or copy its url.
                            $(document).ready(function(){
                               $('#" + elementId + @"').bind('contextmenu',function() { return false; });
                            });
                        </script>

                        <div>
                            <video id='" + elementId + @"' width='100%' height='100%' onloadstart='' autoplay='' controls='' data-init='1'>
                            <source src='" + WebUtility.HtmlEncode(videoUrl) + @"' type='video/mp4' data-label=''>
                            </video>
                           
                        </div>
                        ";

            var document = BaseHtmlProvider.GetHTMLDocument(jsContent, content, "video-container");


            return document;
        }

        /// <summary>
        /// Returns a jQuery plugin, loadingdots, that fills each target with three spans of the
        /// given class and fades them in a loop, and starts it on every ".loadingdots" element once
        /// the DOM is ready.
        /// </summary>
        private string GetDotLoaderJSMarkup(string dotClass = "dot")
        {
            // Each dot is delayed i × 250 ms only on its first cycle, so dots start at 0, 250 and
            // 500 ms and then fade to 0.4 and to 0 over 1000 ms each, repeating without delay. i
            // is shared by all dots in one plugin call, so a second element's dots start at 750
            // ms. dotClass is inserted as a class name and a selector and must be a plain class
            // name.
            string js = @"<script>
                            // Reference: https://www.jqueryscript.net/loading/jQuery-Plugin-For-Animated-Ajax-Loading-Dots-loadingDots.html
                            (function($)
                                {
                                  $.fn.loadingdots = function( options )
                                  {
                                    var i = 0, settings = $.extend( {}, { duration : 250 }, options ),

                                    bucle = function() {
                                      var $el = $( this ), cycle, timing = i * settings.duration, first = true;
                                      i++;

                                      cycle = function()
                                      {
                                        // if it's not the first time the cycle is called for a dot then the timing fired is 0
                                        if ( !first )
                                          timing = 0;
                                        else
                                          first = false;
                                        // delay the animation the timing needed, and then make the animation to fadeIn and Out the dot to make the effect
                                        $el.delay( timing )
                                          .fadeTo( 1000, 0.4 )
                                          .fadeTo( 1000, 0, cycle );
                                      };

                                      cycle( first );
                                    };
                                    // for every element where the plugin was called we create the loading dots html and start the animations
                                    return this.each( function()
                                    {
                                      $( this )
                                        .html( '<span class=""" + dotClass + @"""></span><span class=""" + dotClass + @"""></span><span class=""" + dotClass + @"""></span>' )
                                        .find( '." + dotClass + @"' )
                                        .each( bucle );
                                    });

                                  };
                                })(jQuery);

                                // Following is used to load loading bar by default in any page.
                                $( function() { $( '.loadingdots' ).loadingdots(); });
                           </script>";

            return js;
        }

        /// <summary>
        /// Emits the JW Player placeholder and setup script. The interpolated string doubles braces
        /// so they appear as literal JavaScript braces, and the URL is JS-encoded because it sits
        /// inside a single-quoted literal.
        /// </summary>
        private string GetJwPlayerMarkup(string url)
        {
            // "Loading the player..." is the placeholder text inside "myElement", the element the
            // player is set up in; the onReady handler then switches that element from absolute to
            // fixed positioning.
            string markup = $@"
                            <div id=""myElement"" 
                                 class=""text-centered""
                                 style=""position: absolute;"" >Loading the player...</div>
                            
                            <div id=""posId"" 
                                 class=""hidden"" ></div>

                            <script type=""text/javascript"">
                                
                                var seekPosition = '0';
                                var old = seekPosition;
                                var newcounter = 0;
                                
                                var playerInstance = jwplayer(""myElement"");
                                playerInstance.setup({{
                                    file: '{JsEncode(url)}',
                                    width: '100%',
                                    height: '100%',
                                    autoplay: true,
                                    abouttext: """",
                                    aboutlink: """",
                                    start: seekPosition,
                                    skin: '{ResourceProvider.GetHtmlResourcesPath}jwplayer/glow.zip',
                                    modes: [{{ type: ""flash"", src: '{ResourceProvider.GetHtmlResourcesPath }jwplayer/player.swf', config: {{ 'provider': 'http', 'http.startparam': 'ms'}} }}],
                                    events: {{
                                        onReady: function (event) {{
                                             var div = document.getElementById(""myElement"");
                                             div.style.position = 'fixed';
                                        }}
                                    }}
                                }});
                            </script>
                            ";

            return markup;
        }
        #endregion

        #region VideoPageNoContent

        /// <summary>
        /// Builds a fixed message page, without any callback script, for a module that has no
        /// course id. It uses the same "video-container-white" value as the selection prompt.
        /// </summary>
        public string GetNoCourseIDInModuleDocument()
        {
            string jsContent = BaseHtmlProvider.CSSOpenSansFont +
                               BaseHtmlProvider.CSSBootstrap +
                               BaseHtmlProvider.CSSBentleyUILibrary +
                               BaseHtmlProvider.CSSCustom +
                               BaseHtmlProvider.JSJquery +
                               BaseHtmlProvider.JSCustom;

            string content = $@"
                            <div>
                                <h4 class=""text-centered"" >{Properties.Resources.NoCourseIDInModule}</h4>
                            </div> 
                            ";

            string document = BaseHtmlProvider.GetHTMLDocument(jsContent, content, "video-container-white");

            return document;
        }

        /// <summary>
        /// Same layout as GetNoCourseIDInModuleDocument, with the message for a course that has no
        /// learn modules.
        /// </summary>
        public string GetNoLearnModulesInCourseDocument()
        {
            string jsContent = BaseHtmlProvider.CSSOpenSansFont +
                               BaseHtmlProvider.CSSBootstrap +
                               BaseHtmlProvider.CSSBentleyUILibrary +
                               BaseHtmlProvider.CSSCustom +
                               BaseHtmlProvider.JSJquery +
                               BaseHtmlProvider.JSCustom;

            string content = $@"
                            <div>
                                <h4 class=""text-centered"" >{Properties.Resources.NoLearnModulesInCourse}</h4>
                            </div> 
                            ";

            string document = BaseHtmlProvider.GetHTMLDocument(jsContent, content, "video-container-white");

            return document;
        }

        /// <summary>
        /// Builds the placeholder shown while a video loads. The dot loader uses the "dot-square"
        /// class and starts automatically on the "loadingdots" div in the body.
        /// </summary>
        public string GetVideoLoadingDocument()
        {
            string jsContent = BaseHtmlProvider.CSSOpenSansFont +
                               BaseHtmlProvider.CSSBootstrap +
                               BaseHtmlProvider.CSSCustom +
                               BaseHtmlProvider.JSJquery +
                               BaseHtmlProvider.JSCustom +
                               GetDotLoaderJSMarkup("dot-square") +
                               BaseHtmlProvider.GetJSCallbackMarkup("ExpandCollapseModulesPlaylist", null);

            string content = $@"
                            <div>
                                <div class=""text-centered"" >
                                    <div class=""loadingdots""></div>
                                    <h4 class=""video-loading"">{Properties.Resources.Loading}</h4>
                                </div>
                                
                            </div>
                            ";

            string document = BaseHtmlProvider.GetHTMLDocument(jsContent, content, "video-container");

            return document;
        }

        #endregion
    }
}
