/*
 * Builds HTML fragments and complete HTML documents that show hosted content items in an embedded
 * browser panel: list cards, a collapsible module accordion, a video or embedded-player page, a
 * PDF page and two message pages. Callers reach it through the shared Instance, which is created
 * lazily; the class keeps no other state. Cards and accordion entries are built by concatenating
 * markup from small private helpers for the icon, duration and course level. Each document method
 * builds a header of CSS, script and JavaScript callback markup from BaseHtmlProvider and wraps
 * its body with BaseHtmlProvider.GetHTMLDocument.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.Entity.InHouseHostedContent;
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Bentley.UI;
namespace Bentley.Connect.Advisor.UI.HtmlProviders
{
    /// <summary>
    ///  Provides the HTML for Bentley Hosted Contents.
    /// </summary>
    class InHouseContentHtmlProvider
    {
        // Singleton access and use
        static readonly object padlock = new object();
        /// <summary>
        /// Holds the one shared provider. It stays null until Instance is first read and is then
        /// kept for the life of the process.
        /// </summary>
        private static InHouseContentHtmlProvider instance = null;

        public static InHouseContentHtmlProvider Instance
        {
            get
            {
                // The lock makes the null check and the creation one step, so two threads reading
                // Instance at the same time cannot each build a provider. Every read takes the
                // lock, even after creation.
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new InHouseContentHtmlProvider();
                    }
                    return instance;
                }
            }
        }


        /// <summary>
        /// Gets the Markup that has icon information.
        /// </summary>
        /// <returns>Icon HTML Markup</returns>
        private string GetIconMarkup()
        {
            // ResourceProvider turns the lecture icon file name into the path used as the img src.
            // Any exception is logged and an empty string is returned, so the accordion header
            // renders without an icon instead of failing.
            try
            {
                string filePath = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameLectureIcon);

                //Observation: Do not add any additional spaces to below markup, the logic to load improperly formatted 
                //description is dependent on this markup structure.
                string iconMarkup = @"
                        <!-- icon -->
                            <img class=""content-icon-small"" 
                                 src=""" + filePath + @""" 
                                 title=""Bentley Hosted Content"" /> 
                        ";
                return iconMarkup;

            }
            catch (Exception iconHtmlException)
            {
                Logger.Error("Error during creating html markup for learn item. " + iconHtmlException);
            }

            return "";
        }

        /// <summary>
        /// Returns an author image followed by a span with the name, or an empty string when author
        /// is null or empty. The author text is concatenated straight into the span.
        /// </summary>
        private string GetAuthorMarkup(string author)
        {
            string markup = string.Empty;
            if (!string.IsNullOrEmpty(author))
            {
                markup += @"
                                    <!-- author -->
                                    <img class=""common-logoinfo-img"" 
                                         width=""15px"" 
                                         src=""" + ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameUser) + @""" />

                                    <span class=""common-logoinfo-text"">" + author + @"</span>
                        ";
            }

            return markup;
        }

        /// <summary>
        /// Gets the default HTML markup.
        /// </summary>
        /// <param name="item">CA In House hosted content item.</param>
        /// <returns>HTML markup to represent In house content item in HTML panel.</returns>
        public string GetDefaultHTMLMarkup(InHouseContentItem item)
        {
            // imageName is never reassigned below, so every default card shows this icon.
            string imageName = ResourceProvider.FileNameAzureLogo; // Default to Azure Logo

            string recommendCaption = string.Empty;
            List<string> recommendedList = null;

            // RecommendedBy is treated as a comma-separated list of names. When it is null or
            // empty, recommendCaption stays empty, and that empty caption is what later selects
            // the plain title and skips the recommendation line.
            if (!string.IsNullOrEmpty(item.RecommendedBy))
            {
                // Example: " X Y, Z,X Y ,," splits into " X Y", " Z" and "X Y ". Trimming gives "X
                // Y", "Z", "X Y", and Distinct keeps "X Y", "Z". The caption becomes "Recommended
                // By: X Y, Z". Distinct runs after trimming, so names that differ only by
                // surrounding spaces count once.
                string[] recommendedBy = item.RecommendedBy.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                recommendedList = new List<string>(recommendedBy.Select(name => { return name.Trim(); }).Distinct());
                recommendCaption = "Recommended By: ";
                // Joins the names with ", " and puts no separator after the last one.
                for (int i = 0; i < recommendedList.Count; i++)
                {
                    recommendCaption += recommendedList[i].Trim();
                    if (i < recommendedList.Count - 1)
                    {
                        recommendCaption += ", ";
                    }
                }
            }

            string completedInfo = string.Empty;
            // Only the exact lowercase status "not viewed" adds the badge attributes. Equals here
            // is ordinal and case-sensitive, so "Not Viewed" gets no badge.
            if (!string.IsNullOrEmpty(item.StatusForRecommend) && item.StatusForRecommend.Equals("not viewed"))
            {
                completedInfo = @"id=""badgeCompleted"" data-badge=""""";
            }
            // A preset RestrictedTitle wins. Otherwise the title is shortened by StringHelper to
            // the session's title length limit.
            string restrictedTitle = item.RestrictedTitle ?? StringHelper.GetRestrictedString(item.Title, CASessionInformation.RestrictedTitleLength);
            _ = item.RestrictedDescription ?? StringHelper.GetRestrictedString(item.Description, CASessionInformation.RestrictedDescriptionLength);
            string originalDescription = item.Description ?? "";
            // Builds the title tooltip. In compact UI it holds the title, a blank line and the
            // full description. Otherwise it holds the title alone. Double quotes become &quot; so
            // they cannot close the title attribute they are placed in.
            string restrictedDescription = CASessionInformation.SessionComData.UseCompactUI ? item.Title.Replace("\"", "&quot;") + "\n\n" + originalDescription.Replace("\"", "&quot;") : item.Title.Replace("\"", "&quot;");

            //observation: Do not add any additional spaces or new lines to below markup, the logic to load improperly formatted 
            //description is dependent on this markup structure.
            string markup = @"
                          <div class=""common-item"" itemType=""" + item.Type.ToString() + @""" itemID=""" + item.CourseID + @""" itemSubType=""" + item.SubType + @""">

                                <!-- icon -->
                                <img class=""content-icon"" 
                                     src=""" + ResourceProvider.GetResourcesPathFromFileName(imageName) + @""" 
                                     title=""Bentley Hosted Content"" />";
            // Both branches emit the same title link. The recommended variant also adds the badge
            // attributes and a zero bottom margin, so the title sits right above the
            // recommendation line added next.
            if (!string.IsNullOrEmpty(recommendCaption))
            {
                markup += @"<!-- title -->
                                <h4 class=""common-title""" + completedInfo + @" style=""margin-bottom:0px""
                                    title=""" + restrictedDescription + @""" ><a onclick=""GetVideo('" + GetJsArgument(item.CourseID) + "', '" + item.Type + "', '" + item.SubType + @"')"" 
                                       href=""javascript:void(0);"" >" + restrictedTitle + "</a></h4>";

            }
            else
            {
                markup += @"<!-- title -->
                                <h4 class=""common-title"" 
                                    title=""" + restrictedDescription + @""" ><a onclick=""GetVideo('" + GetJsArgument(item.CourseID) + "', '" + item.Type + "', '" + item.SubType + @"')"" 
                                       href=""javascript:void(0);"" >" + restrictedTitle + "</a></h4>";
            }

            if (!string.IsNullOrEmpty(recommendCaption))
            {
                // A single recommender is shown in full. With several, only the first word of the
                // first name and the count of the others are shown, while the tooltip keeps the
                // full caption. Both are HTML-encoded. Example: "X Y" and "Z" render "Recommended
                // By: X and +1" with the tooltip "Recommended By: X Y, Z".
                if (recommendedList.Count == 1)
                {
                    markup += @"<h4 class=""common-title-recommend"" title=""" + WebUtility.HtmlEncode(recommendCaption) + @""" >Recommended By: " + WebUtility.HtmlEncode(recommendedList[0]) + "</h4>";
                }
                else
                {
                    string firstRecommend = recommendedList[0].Split(new char[] { ' ' })[0];
                    // The first token is empty only when the first name is empty or starts with a
                    // space, for example a whitespace-only entry that trimmed to "". In that case
                    // the whole entry is used.
                    string firstRecommendName = string.IsNullOrEmpty(firstRecommend) ? recommendedList[0] : firstRecommend;
                    markup += @"<h4 class=""common-title-recommend"" title=""" + WebUtility.HtmlEncode(recommendCaption) + @""" >Recommended By: " + WebUtility.HtmlEncode(firstRecommendName) + " and +" + (recommendedList.Count - 1) + "</h4>";
                }
            }

            // The description div's tooltip always holds the full description. Its body is empty
            // in compact UI, because the description already appears in the title tooltip;
            // otherwise the text goes through BaseHtmlProvider.GetSafeString. When CourseLevel is
            // present, the date goes in a float-left div and the level in a right-aligned div;
            // without it, neither wrapper is emitted. Recommended items show RecommendedDate
            // formatted with Constants.DateTimeFormatter2 in the invariant culture. Other items
            // show the LastUpdatedDate string as it is.
            markup += @"<!-- description -->
                                <div class=""common-description " + item.Type.ToString().ToLower() + @"""title=""" + originalDescription.Replace("\"", "&quot;") + @""">" + (CASessionInformation.SessionComData.UseCompactUI ? "" : BaseHtmlProvider.GetSafeString(item.Description)) + @"</div>
                                
                                <!-- footer items -->
                                <p class=""common-info"">

                                    <!-- date -->
                                    " + (string.IsNullOrEmpty(item.CourseLevel) ? string.Empty : BaseHtmlProvider.GetFloatLeftDiv()) + @" 
                                        <img class=""common-logoinfo-img"" 
                                             width=""15px"" 
                                             src=""" + ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameCalendar) + @""" />

                                        <span class=""common-logoinfo-text"">" + (!string.IsNullOrEmpty(item.RecommendedBy) ? item.RecommendedDate.ToString(Constants.DateTimeFormatter2, CultureInfo.InvariantCulture) : item.LastUpdatedDate) + @"</span>" + (string.IsNullOrEmpty(item.CourseLevel) ? string.Empty : BaseHtmlProvider.EndDiv()) +
                                    (string.IsNullOrEmpty(item.CourseLevel) ? string.Empty : BaseHtmlProvider.GetRightAlignDiv()) +
                                    GetCourseLevelMarkup(item.CourseLevel) +
                                    (string.IsNullOrEmpty(item.CourseLevel) ? string.Empty : BaseHtmlProvider.EndDiv()) + @"

                                </p></div>
                            ";

            return markup;
        }

        /// <summary>
        /// Prepares a value for a single-quoted JavaScript string inside a double-quoted onclick
        /// attribute. Backslashes are doubled before quotes are escaped; in the other order, the
        /// backslash added before a quote would be doubled as well. HTML encoding comes last,
        /// because the browser decodes the attribute before the script runs. Example: a'b\c becomes
        /// a\'b\\c, and then a\&amp;#39;b\\c, which the handler sees as a\'b\\c. Null becomes an
        /// empty string.
        /// </summary>
        private static string GetJsArgument(object value)
        {
            string text = Convert.ToString(value) ?? string.Empty;
            return WebUtility.HtmlEncode(text.Replace("\\", "\\\\").Replace("'", "\\'"));
        }

        /// <summary>
        /// duration is a number of seconds as text, parsed in the invariant culture. Example:
        /// "3725" gives 1 h 2 min 5 s, shown as "01:02:05". Fractional seconds are dropped. Text
        /// that is not a number makes double.Parse throw, and the exception reaches the caller.
        /// </summary>
        private string GetDurationMarkup(string duration)
        {
            string markup = string.Empty;

            if (!string.IsNullOrEmpty(duration))
            {
                TimeSpan t = TimeSpan.FromSeconds(double.Parse(duration, CultureInfo.InvariantCulture));
                duration = string.Format("{0}:{1}:{2}", t.Hours.ToString("00"), t.Minutes.ToString("00"), t.Seconds.ToString("00")); // Change to format "00:00:00"

                markup += @"
                                    <!-- duration -->
                                    <img class=""common-logoinfo-img"" 
                                         width=""15px"" 
                                         src=""" + ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameClock) + @""" />

                                    <span class=""common-logoinfo-text"" >" + duration + @"</span>
                        ";
            }

            return markup;
        }
        /// <summary>
        /// Matching is exact and case-sensitive. "Intermediate" selects the second level image and
        /// "Advanced" the third. Any other non-empty value gets the first image, while its label
        /// shows the raw courseLevel text.
        /// </summary>
        private string GetCourseLevelMarkup(string courseLevel)
        {
            string markup = string.Empty;

            if (!string.IsNullOrEmpty(courseLevel))
            {
                // Default to Beginner Image
                string imagePath = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameExpert1);
                if (courseLevel.Equals("Intermediate"))
                {
                    imagePath = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameExpert2);

                }
                else if (courseLevel.Equals("Advanced"))
                {
                    imagePath = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameExpert3);
                }

                markup += @"
                         <!-- courseLevel -->
                         <img height=""10px"" 
                              src=""" + imagePath + @""" />

                         <span class=""common-logoinfo-text"" >" + courseLevel + @"</span>
                        ";
            }

            return markup;
        }


        /// <summary>
        /// Gets the collapsable HTML markup.
        /// </summary>
        /// <param name="item">In House Hosted Content provided by CA managed annotations/links.</param>
        /// <param name="isExpanded">if set to <c>true</c>, expand all collapsible items.</param>
        /// <returns>Collapsible markup for testing https://www.w3schools.com/bootstrap/bootstrap_collapse.asp</returns>
        private string GetCollapsableHtmlMarkup(InHouseContentItem item, bool isExpanded = false)
        {
            // Builds one accordion panel. The title link and the expander image both target
            // #collapse-content-{CourseID} with data-parent "#accordion", so Bootstrap's collapse
            // plugin keeps one panel open at a time inside the container emitted by
            // GetCourseModulesDocument. isExpanded removes the "collapsed" class, switches the
            // expander image and adds "in" so the content starts open. Clicking the title also
            // calls PlayInHouseContentVideo with the escaped CourseID. Duration is converted to
            // text and parsed again as seconds by GetDurationMarkup. The footer wrappers are
            // always emitted here, even without a course level.
            string videoMarkup = @"
                            <div class=""panel common-item"" >

                                <div class=""common-item-header"" >" + GetIconMarkup() + @"
                                    <!-- title -->
                                    <h5 class=""common-title-small"" 
                                        title=""" + item.Title.Replace("\"", "&quot;") + @""" ><a class=""common-title-link " + (isExpanded ? "" : "collapsed") + @" pointer"" 
                                           href=""javascript:void(0);"" 
                                           onclick=""PlayInHouseContentVideo('" + GetJsArgument(item.CourseID) + @"')""
                                           data-toggle=""collapse"" 
                                           data-parent=""#accordion"" 
                                           data-target=""#collapse-content-" + item.CourseID + @""" >" + item.Title.Replace("\"", "&quot;") + @"</a></h5>

                                    <!-- expander icon -->
                                    <img class=""expander-icon " + (isExpanded ? "" : "collapsed") + @" pointer"" 
                                         src='" + ResourceProvider.GetResourcesPathFromFileName(isExpanded ? ResourceProvider.FileNameCollapse : ResourceProvider.FileNameExpand) + @"'
                                         data-toggle=""collapse"" 
                                         data-parent=""#accordion"" 
                                         data-target=""#collapse-content-" + item.CourseID + @""" />

                                </div>

                                <div id=""collapse-content-" + item.CourseID + @""" 
                                     class=""common-item-content collapse " + (isExpanded ? "in" : "") + @""" >

                                    <!-- description -->
                                    <p class=""common-description"">" + item.Description + @"</p>

                                    <!-- footer items -->
                                    <p class=""common-info"">" + BaseHtmlProvider.GetFloatLeftDiv() +
                                        GetDurationMarkup(item.Duration.ToString()) +
                                        BaseHtmlProvider.EndDiv() +
                                        BaseHtmlProvider.GetRightAlignDiv() +
                                        GetCourseLevelMarkup(item.CourseLevel) +
                                        BaseHtmlProvider.EndDiv() +
                                    @"
                                    </p>
                                </div></div>
                            ";

            return videoMarkup;
        }

        /// <summary>
        /// To select In House Content video document.
        /// </summary>
        /// <param name="courseModules">In internal content links provided by CA.</param>
        /// <returns>Returns HTML document.</returns>
        public string GetSelectVideoDocument(List<InHouseContentItem> courseModules)
        {
            // The header registers a callback for ExpandCollapseModulesPlaylist, which is the
            // handler the expander icon below calls.
            string header = BaseHtmlProvider.CSSOpenSansFont + BaseHtmlProvider.CSSBootstrap + BaseHtmlProvider.CSSBentleyUILibrary + BaseHtmlProvider.CSSCustom + BaseHtmlProvider.JSJquery + BaseHtmlProvider.JSCustom
                            + BaseHtmlProvider.GetJSCallbackMarkup("ExpandCollapseModulesPlaylist");

            string selectModuleMessage = string.Empty;
            try
            {
                // The body is a fixed prompt plus the expand icon.
                selectModuleMessage = "Select an item that you wish to view";
                string html = @"
                            <div>
                                <h4 class=""text-centered"" >" + selectModuleMessage + @"</h4>
                                <img class=""video-expander-icon pointer"" 
                                     onclick=""ExpandCollapseModulesPlaylist()"" 
                                     src ='" + ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameExpandVideo) + @"' />
                            </div> 
                            ";

                return BaseHtmlProvider.GetHTMLDocument(header, html, "video-container-white");
            }
            catch (Exception ex)
            {
                // The error is logged before it propagates, so the failure still reaches the
                // caller.
                Logger.Error("Error during video window dialog content creation. " + ex);
                throw ex;
            }


        }

        /// <summary>
        /// To get 'In house content 'course modules' dialog.
        /// </summary>
        /// <param name="itemsList">In house course modules.</param>
        /// <returns>Returns HTML document.</returns>
        /// <param name="isExpanded">if set to <c>true</c> expand all collapsible items.</param>
        public string GetCourseModulesDocument(List<InHouseContentItem> itemsList, bool isExpanded = false)
        {
            // This header is the only one here that adds JSBootstrap, which the
            // data-toggle="collapse" attributes in each panel depend on. The callback for
            // PlayInHouseContentVideo is declared with a single "CourseID" parameter, which
            // matches the one argument passed by each title's onclick.
            string header = BaseHtmlProvider.CSSOpenSansFont + BaseHtmlProvider.CSSBootstrap + BaseHtmlProvider.CSSBentleyUILibrary + BaseHtmlProvider.CSSCustom + BaseHtmlProvider.JSJquery + BaseHtmlProvider.JSBootstrap + BaseHtmlProvider.JSCustom
                            + BaseHtmlProvider.GetJSCallbackMarkup("PlayInHouseContentVideo", new List<string> { "CourseID" });

            // The id "accordion" is the data-parent selector that each panel refers to, so this
            // wrapper has to enclose all the panels.
            string html = @"<div id=""accordion"" class=""list-container"" >";

            // Panels appear in list order. An empty list gives an empty accordion, and a null list
            // throws NullReferenceException.
            foreach (InHouseContentItem item in itemsList)
            {
                html += GetCollapsableHtmlMarkup(item, isExpanded);
            }

            html += @"</div>";

            return BaseHtmlProvider.GetHTMLDocument(header, html, string.Empty);
        }


        /// <summary>
        /// Gets the video HTML.
        /// </summary>
        /// <param name="videoUrl">Video url.</param>
        /// <returns>Return HTML document.</returns>
        public string GetInHouseContentVideoDocument(string videoUrl, bool isCollapsed)
        {
            // The header adds JSUserTranscript and the ExpandCollapseModulesPlaylist callback used
            // by the expander icon.
            string header = BaseHtmlProvider.CSSOpenSansFont + BaseHtmlProvider.CSSBootstrap + BaseHtmlProvider.CSSCustom + BaseHtmlProvider.JSJquery + BaseHtmlProvider.JSCustom + BaseHtmlProvider.JSUserTranscript
                            + BaseHtmlProvider.GetJSCallbackMarkup("ExpandCollapseModulesPlaylist");
            string html = null;
            // Reads the config file that belongs to the executing assembly's own path. The
            // IsEmbedOrVideo setting is compared case-insensitively: "video" renders an HTML5
            // video with autoplay and controls, and "embed" renders an object/embed player with
            // "?autoplay=1" appended to the URL. Any other value leaves html null. If the key is
            // missing, the Settings lookup returns null and reading Value throws.
            Configuration configSettings = ConfigurationManager.OpenExeConfiguration(Assembly.GetExecutingAssembly().Location);
            //whether to render as video or embed 
            if (configSettings.AppSettings.Settings["IsEmbedOrVideo"].Value.ToLower() == "video")
            {
                html = @"
                            <div>
                                <video id='InHouseContentItem' width='100%' height='100%' onloadstart='' autoplay='' controls='' data-init='1'>
                                <source src='" + videoUrl + @"' type='video/mp4' data-label=''>
                                </video>
                                <img class=""video-expander-icon pointer"" 
                                     onclick=""ExpandCollapseModulesPlaylist()"" 
                                     src ='" + ResourceProvider.GetResourcesPathFromFileName(isCollapsed ? ResourceProvider.FileNameCollapseVideo : ResourceProvider.FileNameExpandVideo) + @"' />
                            </div>
                            ";
            }
            else if (configSettings.AppSettings.Settings["IsEmbedOrVideo"].Value.ToLower() == "embed")
            {
                html = @"  <object width='100%' height='100%'> 
                                           <param name='movie' value='" + videoUrl + @"' ></param>
                                           <param name='allowFullScreen' value='true'></param>
                                           <param name='allowscriptaccess' value='always'></param>
                                           <embed src='" + videoUrl + @"?autoplay=1' 
                                                  type='application/x-shockwave-flash' allowscriptaccess='always'
                                                  allowfullscreen='true' width='100%' height='100%'>
                                           </embed>
                                    <img class=""video-expander-icon pointer"" 
                                     onclick=""ExpandCollapseModulesPlaylist()"" 
                                     src ='" + ResourceProvider.GetResourcesPathFromFileName(isCollapsed ? ResourceProvider.FileNameCollapseVideo : ResourceProvider.FileNameExpandVideo) + @"' />

                                        </object>
                                        ";
            }

            return BaseHtmlProvider.GetHTMLDocument(header, html, "video-container");
        }

        /// <summary>
        /// Gets the PDF HTML.
        /// </summary>
        /// <param name="videoUrl">PDF url.</param>
        /// <returns>Return HTML document.</returns>
        public string GetInHouseContentPDFDocument(string videoUrl, bool isCollapsed)
        {
            // Same layout as the video page, but the URL is shown through an embed of type
            // application/pdf, together with the same playlist toggle icon.
            string header = BaseHtmlProvider.CSSOpenSansFont + BaseHtmlProvider.CSSBootstrap + BaseHtmlProvider.CSSCustom + BaseHtmlProvider.JSJquery + BaseHtmlProvider.JSCustom
                             + BaseHtmlProvider.GetJSCallbackMarkup("ExpandCollapseModulesPlaylist");
            string html = @"
                            <div>
                                <embed width='100%' height='100%' src='" + videoUrl + @"' type='application/pdf'>
                                <img class=""video-expander-icon pointer"" 
                                     onclick=""ExpandCollapseModulesPlaylist()"" 
                                     src ='" + ResourceProvider.GetResourcesPathFromFileName(isCollapsed ? ResourceProvider.FileNameCollapseVideo : ResourceProvider.FileNameExpandVideo) + @"' />
                            </div>
                            ";

            return BaseHtmlProvider.GetHTMLDocument(header, html, "video-container");
        }


        /// <summary>
        /// Gets the no modules information html.
        /// </summary>
        /// <returns>Return HTML document.</returns>
        public string GetNoModulesInCourseDocument()
        {
            // The header registers no callbacks, because this page has only a fixed message and no
            // clickable elements.
            string header = BaseHtmlProvider.CSSOpenSansFont + BaseHtmlProvider.CSSBootstrap + BaseHtmlProvider.CSSBentleyUILibrary + BaseHtmlProvider.CSSCustom + BaseHtmlProvider.JSJquery + BaseHtmlProvider.JSCustom;

            string html = @"
                            <div>
                                <h4 class=""text-centered"" >Unable to retrieve the list of modules for this course. Please select another course. </h4>
                            </div> 
                            ";

            return BaseHtmlProvider.GetHTMLDocument(header, html, "video-container-white");
        }

    }
}
