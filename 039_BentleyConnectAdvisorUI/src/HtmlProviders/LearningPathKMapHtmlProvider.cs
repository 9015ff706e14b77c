/*
 * Builds HTML pages for learning paths: a list of learning-path cards, a prompt page shown before
 * a path is chosen, and a knowledge map that draws one path as a tree of course boxes. For the
 * map, GenerateLearningPathHtml finds the path in UserBasedSuggestion.LearningPathItems and emits
 * the root box. IterateTreeList then walks the children, naming each node and collecting one
 * child-list block per parent into htmlList. Blocks are output in reverse collection order and
 * wrapped by GetHTMLDocument, which adds the scripts, the learningPath call and the status legend.
 * The single shared instance keeps htmlList, level and key between calls, so each map build resets
 * part of that state first.
 */
using Bentley.Connect.Advisor.Business;
using System.Diagnostics.CodeAnalysis;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.Entity.LearningPathKMap;
using Bentley.Connect.Advisor.Entity.LearnModel;
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.Connect.Advisor.UI.HtmlProviders
{
    public class LearningPathKMapHtmlProvider : BaseHtmlProvider
    {
        #region Instance

        /// <summary>
        /// Lock object guarding the lazy creation of the single instance.
        /// </summary>
        private static readonly object padlock = new object();
        private static LearningPathKMapHtmlProvider instance = null;
        public static LearningPathKMapHtmlProvider Instance
        {
            get
            {
                // The lock is taken on every read, not only the first, so two threads can never
                // create two instances.
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new LearningPathKMapHtmlProvider();
                    }
                    return instance;
                }
            }
        }

        #endregion

        #region Private Fields
        /// <summary>
        /// Child-list blocks gathered during one map build, keyed by the order in which
        /// IterateTreeList finished them. GenerateLearningPathHtml clears it before each build.
        /// </summary>
        private List<KeyValuePair<int, string>> htmlList = new List<KeyValuePair<int, string>>();
        /// <summary>
        /// Running counter that gives each tree node its "R" name; reset to 0 per build and raised
        /// once per node visited.
        /// </summary>
        private int level = default(int);
        /// <summary>
        /// Insertion counter used as the key for htmlList entries. It is not reset between builds,
        /// so only the relative order of keys within one build matters.
        /// </summary>
        private int key = default(int);
        private string _Id = string.Empty;
        #endregion

        #region Public Properties
        /// <summary>
        /// Script tag for learningpath.js, which GetHTMLDocument puts after jQuery because the page
        /// calls .learningPath on a jQuery selection.
        /// </summary>
        public static string LearningpathJs
        {
            get
            {
                return @"
                         <script src=""" + ResourceProvider.GetHtmlResourcesPath + @"learningpath.js""></script>
                        ";
            }
        }

        public static string CSSKnowledgeMapDashboard
        {
            get
            {
                return @"
                         <link rel=""stylesheet"" type=""text/css"" href=""" + ResourceProvider.GetHtmlResourcesPath + @"knowledge-map-dashboard.css"" />
                        ";
            }
        }

        public static string KnowledgeMapCss
        {
            get
            {
                return @"
                         <link rel=""stylesheet"" type=""text/css"" href=""" + ResourceProvider.GetHtmlResourcesPath + @"learningpath.css"" />
                        ";
            }
        }

        /// <summary>
        /// Opens the element that the ready handler in GetHTMLDocument targets with
        /// $('#render-knowledge-map'), so the id must stay in sync with that script.
        /// </summary>
        public string MainRenderDiv
        {
            get
            {
                return @"<div id=""render-knowledge-map"">";
            }
        }

        public string RenderContainerDiv
        {
            get
            {
                return @"<div class=""main-container"">";
            }
        }

        /// <summary>
        /// Float-right icon whose click calls ExpandCollapseModulesPlaylist, the callback that
        /// GetHTMLDocument registers.
        /// </summary>
        public string CollapsableIconDiv
        {
            get
            {
                string imgsrc = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameExpandVideo);
                return @"<div style='float:right'><img class=""video-expander-icon pointer"" 
                                     onclick=""ExpandCollapseModulesPlaylist()"" 
                                     src ='" + imgsrc + @"' /></div>";
            }
        }

        /// <summary>
        /// Opens two nested divs, the container and a scrolling row. They are closed later by the
        /// EndDiv calls at the end of GenerateLearningPathHtml.
        /// </summary>
        public string MainContainerDiv
        {
            get
            {
                return @"<div class=""fluid-container""><div class=""row"" style=""overflow:auto"" > ";
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns an empty string for a null or empty duration, so the footer simply omits the
        /// clock.
        /// </summary>
        private string GetDurationMarkup(string duration)
        {
            string strResult = string.Empty;

            if (!string.IsNullOrEmpty(duration))
            {
                // Duration in seconds. Convert into TimeSpan type first then to result String.
                TimeSpan span = TimeSpan.FromSeconds(double.Parse(duration, System.Globalization.CultureInfo.InvariantCulture));
                // Formats as HH:MM:SS, for example "3725" gives 1 h 2 min 5 s, so "01:02:05".
                // TimeSpan.Hours only holds 0–23 and days are not shown, so 90000 seconds prints
                // "01:00:00". Fractional seconds are dropped.
                duration = span.Hours.ToString("00") + ":" + span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00");
                strResult += @"
                                    <!-- duration -->
                                    <img class=""common-logoinfo-img"" 
                                         width=""15px"" 
                                         src=""" + ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameClock) + @""" />

                                    <span class=""common-logoinfo-text"" >" + duration + @"</span>
                        ";
            }

            return strResult;
        }

        private string GetCourseLevelMarkup(string courseLevel)
        {
            string strResult = string.Empty;

            if (!string.IsNullOrEmpty(courseLevel))
            {
                // Beginner-level image is the default. Any level other than the two exact,
                // case-sensitive matches below keeps it.
                string imgsrc = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameExpert1);

                if (courseLevel.Equals(@"Intermediate"))
                {
                    imgsrc = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameExpert2);
                }
                else if (courseLevel.Equals(@"Advanced"))
                {
                    imgsrc = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameExpert3);
                }

                strResult += @"
                         <!-- courseLevel -->
                         <img height=""10px"" 
                              src=""" + imgsrc + @""" />

                         <span class=""common-logoinfo-text"" >" + courseLevel + @"</span>
                        ";
            }

            return strResult;
        }

        /// <summary>
        /// Builds one learning-path card. The title link calls GetLearningPath(id, title), which
        /// matches the two-parameter callback registered in GetDefaultDisplayDocument.
        /// </summary>
        public string GetDefaultHTMLMarkup(LearningPathItem item)
        {
            // get restricted title and description
            string strTitle = item.RestrictedTitle == null ? item.Title.GetRestrictedString(CASessionInformation.RestrictedTitleLength) : item.RestrictedTitle;
            string strDescription = item.RestrictedDescription == null ? item.Description.GetRestrictedString(100) : item.RestrictedDescription;
            // Null description becomes "" so the Replace calls below cannot fail on it.
            string itemDescription = item.Description == null ? "" : item.Description;

            // In compact UI the description moves into the tooltip after a blank line, because the
            // paragraph below is left empty. Double quotes become &quot; so the text cannot end
            // the title attribute.
            string strTooltip = CASessionInformation.SessionComData.UseCompactUI ? item.Title.Replace("\"", "&quot;") + "\n\n" + itemDescription.Replace("\"", "&quot;") : item.Title.Replace("\"", "&quot;");


            string strResult = @"
                            <div class=""common-item"" itemType=""" + item.Type.ToString() + @""" itemID=""" + item.Id + @""" itemSubType=""" + item.SubType + @""">

                                <!-- icon -->
                                <img class=""content-icon"" 
                                     src=""" + ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameLearn) + @""" 
                                     title=""" + item.Type.ToString() + @""" />

                                <!-- title -->
                                <h4 class=""common-title common-title-new"" style=""margin-left:0px;""
                                    title=""" + strTooltip + @""" ><a onclick=""GetLearningPath('" + item.Id + @"', '" + item.Title.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "&quot;") + @"')""
                                       href=""javascript:void(0);"" >" + strTitle + @"</a></h4>

                                <!-- description -->
                                <p class=""common-description"" title=""" + itemDescription.Replace("\"", "&quot;") + @""">" + (CASessionInformation.SessionComData.UseCompactUI ? "" :
                                                                          (CASessionInformation.IsDisplayEntire ? GetSafeString(item.Description) : strDescription)) + @"</p>
                            </div>
                            ";

            return strResult;
        }

        /// <summary>
        /// Builds an accordion panel for one course. isExpanded decides the starting state: the
        /// "collapsed" class on the link and icon, the "in" class on the content, and which expand
        /// or collapse image appears.
        /// </summary>
        private string GetCollapsableHtmlMarkup(LearnItem item, bool isExpanded = false)
        {
            string strResult = @"
                            <div class=""panel common-item"" >

                                <div class=""common-item-header"" >" + GetIconMarkup(item) + @"
                                    <!-- title -->
                                    <h5 class=""common-title-small"" 
                                        title=""" + item.Title.Replace("\"", "&quot;") + @""" ><a class=""common-title-link " + (isExpanded ? "" : "collapsed")
                                        + @" pointer"" 
                                           href=""javascript:void(0);"" 
                                           onclick=""PlayLearnVideo('" + item.CourseID + @"')""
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
                                    <p class=""common-info"">" + GetFloatLeftDiv() + GetDurationMarkup(item.Duration) + EndDiv()
                                                                                                    + GetRightAlignDiv() + GetCourseLevelMarkup(item.CourseLevel) + EndDiv() + @"
                                    </p>

                                </div>

                            </div>
                            ";
            return strResult;
        }

        /// <summary>
        /// Picks the icon by course type with a case-insensitive match on Lecture, Hands-On and
        /// Assessment. Any other type gives an empty src.
        /// </summary>
        private string GetIconMarkup(LearnItem item)
        {
            try
            {
                string imgsrc = "";
                if (item != null && item.CourseType.ToLower().Equals("Lecture".ToLower()))
                {
                    imgsrc = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameLectureIcon);
                }
                else if (item != null && item.CourseType.ToLower().Equals("Hands-On".ToLower()))
                {
                    imgsrc = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameHandsOnIcon);
                }
                else if (item != null && item.CourseType.ToLower().Equals("Assessment".ToLower()))
                {
                    imgsrc = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameAssessmentIcon);
                }
                // A null item or null CourseType throws on this line or the comparisons above. The
                // catch logs it and the method returns "", so the header has no icon.
                return @"
                        <!-- icon -->
                            <img class=""content-icon-small"" 
                                 src=""" + imgsrc + @""" 
                                 title=""" + item.CourseType.ToString() + @""" /> 
                        ";
            }
            catch (Exception e)
            {
                Logger.Error("Error during creating html markup for learn item. " + e);
            }

            return "";
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Chooses the plain card list or the accordion layout for the same items.
        /// </summary>
        public string GetLearningPathListHtml(List<CommonItem> itemsList, bool isCollapsable)
        {
            if (!isCollapsable)
                return GetDefaultDisplayDocument(itemsList);

            return GetCollapsableResultDocument(itemsList);
        }

        public static string GetDefaultDisplayDocument(List<CommonItem> itemsList)
        {
            // Registers the GetLearningPath callback with parameters Id and title, matching the
            // two arguments in the card links' onclick.
            string cssInfo = CSSOpenSansFont + CSSBootstrap + CSSBentleyUILibrary + CSSCustom + CSSKnowledgeMapDashboard + JSJquery + JSBootstrap + JSCustom +
                             GetJSCallbackMarkup("GetLearningPath", new List<string> { "Id", "title" });
            string bodyInfo = string.Empty;
            foreach (var item in itemsList)
            {
                // The cast to dynamic makes the ToDefaultHTMLMarkup overload be chosen at run time
                // from each item's actual type, not from CommonItem.
                bodyInfo += Extenstions.ToDefaultHTMLMarkup((dynamic)item);
            }

            string strBody = @"
                            <div class=""list-container"" style=""padding:10px;"">" + bodyInfo + @"</div>
                            ";

            return GetHTMLDocument(cssInfo, strBody, "body-fix");
        }

        /// <summary>
        /// Page shown before any learning path is selected: a centred prompt plus the same expand
        /// icon and ExpandCollapseModulesPlaylist callback as the map.
        /// </summary>
        public string GetSelectLearningPathDocument()
        {
            string cssInfo = CSSOpenSansFont + CSSBootstrap + CSSBentleyUILibrary + CSSCustom + JSJquery + JSCustom
                             + GetJSCallbackMarkup("ExpandCollapseModulesPlaylist", null);
            string bodyInfo = string.Empty;
            try
            {
                // get body
                bodyInfo = Resources.TextSelectLearningPath;
                string strBody = @"
                            <div>
                                <h4 class=""text-centered"" >" + bodyInfo + @"</h4>
                                <img class=""video-expander-icon pointer"" 
                                     onclick=""ExpandCollapseModulesPlaylist()"" 
                                     src ='" + ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameExpandVideo) + @"' />
                            </div> 
                            ";
                return GetHTMLDocument(cssInfo, strBody, "video-container-white");
            }
            catch (Exception e)
            {
                // Logs and then rethrows, so the caller still gets the failure.
                Logger.Error(@"Error during LearningPath window dialog content creation. " + e);
                throw e;
            }
        }
        /// <summary>
        /// Returns a full HTML document in every case. On an unknown id it holds only a "no
        /// learning path" message. If an exception occurs, whatever markup was built so far is
        /// wrapped, because the catch only logs.
        /// </summary>
        public string GenerateLearningPathHtml(string Id)
        {
            var htmlParaString = string.Empty;
            try
            {
                _Id = Id;
                var learningPathItems = UserBasedSuggestion.LearningPathItems;
                // The first item whose Id matches exactly is used. The comparison is
                // case-sensitive and a duplicate id later in the list is ignored.
                LearningPathItem masterItem = learningPathItems.FirstOrDefault(item => item.Id.Equals(Id));
                if (masterItem == null)
                {
                    htmlParaString = "<div style = \"margin-top:10px;margin-left:20px\">";
                    htmlParaString += Resources.NoLearningPathTooltip;
                    htmlParaString += EndDiv();
                    return htmlParaString;
                }
                htmlParaString = MainContainerDiv + MainRenderDiv + RenderContainerDiv + CollapsableIconDiv;

                // The root box is named "R1", which must equal the name given to the master item
                // below. Its children block carries data-child-items-of='R1', which pairs it with
                // this root.
                htmlParaString += GenerateRootLearningPathItem(masterItem.Title, "R1");
                // Clears state left by the previous build before the tree walk refills it.
                htmlList.Clear();
                level = 0;
                if (masterItem.children != null && masterItem.children.Count >= 1)
                {
                    level++;
                    // level is 1 here, so the master item becomes "R1". Its children are then
                    // numbered from R2 in depth-first order.
                    masterItem.Name = @"R" + level;
                    IterateTreeList(masterItem);
                }

                // IterateTreeList adds a parent's block only after all its descendants' blocks, so
                // descending key order puts parents first. For root R1 with children A (children
                // A1, A2) and B: A=R2, A1=R3, A2=R4, B=R5. The block for R2 gets the lower key and
                // R1's the higher, so R1's block is output before R2's.
                var htmlKeyValue = htmlList.OrderByDescending(x => x.Key).ToList();
                foreach (var kvp in htmlKeyValue)
                {
                    htmlParaString += kvp.Value;
                }

                htmlParaString += EndDiv() + EndDiv() + EndDiv();
            }
            catch (Exception e)
            {
                Logger.Error(@"GenerateLearningPathHtml " + e.Message);
            }

            return GetHTMLDocument(htmlParaString);
        }

        /// <summary>
        /// Wraps a map body in a full page. Script order matters: jQuery loads before
        /// learningpath.js and Bootstrap, which depend on it.
        /// </summary>
        private string GetHTMLDocument(string body)
        {
            // Outside developer mode the page blocks the context menu and dragging.
            string result = CASessionInformation.IsDeveloperMode ? "<html>" : "<html oncontextmenu=\"return false\" ondragstart=\"return false\">";
            result += @"
                                    <head>
                                        <meta charset=""utf-8"" />
                                        <meta http-equiv=""X-UA-Compatible"" content=""IE=9"" />";

            // Registers the callbacks the map markup calls: ExpandCollapseModulesPlaylist from the
            // expand icon, and GetLearningPathCourseVideo with one videoUrlOrId argument from each
            // course link in CreateChildItem.
            result += CSSOpenSansFont + CSSBootstrap + CSSBentleyUILibrary + CSSCustom + KnowledgeMapCss + JSJquery + LearningpathJs + JSBootstrap +
                      GetJSCallbackMarkup("ExpandCollapseModulesPlaylist", null) +
                      GetJSCallbackMarkup("GetLearningPathCourseVideo", new List<string> { "videoUrlOrId" })
                      + @"
                                        </head>
                                        <body>";

            // The legend's three swatch colours are the same hex values GetColorCode returns, so a
            // colour change must be made in both places.
            result += body +
                     @"<script>
                                            $(document).ready (function () {
                                                $('#render-knowledge-map').learningPath ({
                                                        });
                                                    });
                                        </script>
                                        <div class=""row"">
                                              <nav class=""navbar navbar-default navbar-fixed-bottom"" style=""background-color: white;border: none;"">
                                                <ul>
                                                    <li style = ""float:left;margin:8px;width:135px;"" >
                                                        <div>
                                                            <div style=""display:inline-block;background-color:#ABB4BC;width:20px;height:20px;""></div>
                                                            <div style = ""display:inline-block; font-size:16px; color:cornflowerblue; font-weight:bold;""> Not Started</div>
                                                        </div>
                                                    </li>
                                                    <li style = ""float:left;margin:8px;width:135px;"" >
                                                        <div>
                                                            <div style=""display:inline-block;background-color:#009EE7;width:20px;height:20px;""></div>
                                                            <div style = ""display:inline-block; font-size:16px; color:cornflowerblue; font-weight:bold;"" > In Progress </div>
                                                        </div>
                                                    </li>
                                                    <li style=""float:left;margin:8px;width:135px;"">
                                                        <div>
                                                            <div style = ""display:inline-block;background-color:#66B524;width:20px;height:20px;"" ></div>
                                                            <div style=""display:inline-block; font-size:16px; color:cornflowerblue; font-weight:bold;"">Completed</div>
                                                        </div>
                                                    </li>
                                                </ul>
                                            </nav>
                                        </div>
                                        </div>
                                        </body>
                                        </html>";


            // In developer mode the whole generated page is logged, which helps when inspecting
            // the map markup.
            if (CASessionInformation.IsDeveloperMode)
            {
                Logger.Info("Knowledge Map Html String: " + result);
            }


            return result;
        }

        /// <summary>
        /// Depth-first walk. Each child gets the next "R" name in pre-order, children that have
        /// children are visited recursively, and after the loop one block listing this node's
        /// children is added. Blocks are added in post-order, deepest subtrees first.
        /// </summary>
        private void IterateTreeList(LearningPathItem childItem)
        {
            foreach (var subChildItem in childItem.children)
            {
                level++;
                // Writes Name onto the shared item objects. CreateChildItem later reads it as
                // data-root-item, pairing each box with the data-child-items-of of its own
                // children's block.
                subChildItem.Name = @"R" + level;
                if (subChildItem.children != null && subChildItem.children.Count >= 1)
                {
                    IterateTreeList(subChildItem);
                }
            }
            // key is raised before it is used, so each block gets a new, larger key than any block
            // added earlier.
            htmlList.Add(new KeyValuePair<int, string>(key = key + 1, CreateChildItem(childItem.children, childItem.Name)));

        }
        /// <summary>
        /// Returns a complete style attribute, not just a colour. A null or unrecognised Status
        /// falls back to the Not Started colour.
        /// </summary>
        private string GetCourseBackgroundStyle(LearningPathItem subChildItem)
        {
            var styleString = string.Empty;
            try
            {
                // Status is compared as a string to the enum member names, so it must equal names
                // such as "InProgress" exactly.
                if (subChildItem.Status != null && subChildItem.Status.Equals(CourseStatus.InProgress.ToString()))
                {
                    styleString = GetColorCode(CourseStatus.InProgress);
                }
                else if (subChildItem.Status != null && subChildItem.Status.Equals(CourseStatus.Completed.ToString()))
                {
                    styleString = GetColorCode(CourseStatus.Completed);
                }
                else
                {
                    styleString = GetColorCode(CourseStatus.NotStarted);
                }
            }
            catch (Exception e)
            {
                Logger.Error(@"GetCourseBackgroundStyle " + e.Message);
            }
            return @"style=""border:none;margin:0px;height:45px;padding:4px;vertical-align:middle;background-color:" + styleString + @";color:white""";
        }

        /// <summary>
        /// Must run before GetCourseBackgroundStyle, which reads the Status set here. Items without
        /// a CourseID, or with no matching transcript, are marked NotStarted.
        /// </summary>
        private void SetCourseStatus(LearningPathItem subChildItem)
        {
            if (!string.IsNullOrEmpty(subChildItem.CourseID))
            {
                // The first transcript with an equal CourseID wins; any later duplicates are
                // ignored.
                var learningPathItemSuggestion = UserBasedSuggestion.learningPathKMapTranscripts.Where(p => p.CourseID == subChildItem.CourseID)
                    .FirstOrDefault();
                if (learningPathItemSuggestion != null)
                {
                    subChildItem.Status = learningPathItemSuggestion.Status.ToString();
                }
                else
                {
                    subChildItem.Status = CourseStatus.NotStarted.ToString();
                }
            }
            else
            {
                subChildItem.Status = CourseStatus.NotStarted.ToString();
            }
        }

        /// <summary>
        /// Builds the block of boxes for one parent's children. data-child-items-of carries the
        /// parent's "R" name so the block can be tied back to that box.
        /// </summary>
        private string CreateChildItem(List<LearningPathItem> subChildItems, string name)
        {
            string itemString = @"<div class=""knowledge-map-item"">";
            itemString += @"<div class=""child-item"" data-child-items-of='" + name + "'> ";
            itemString += "<ul>";
            try
            {
                foreach (var subChildItem in subChildItems)
                {
                    //Set Course Status
                    SetCourseStatus(subChildItem);

                    var styleString = GetCourseBackgroundStyle(subChildItem);

                    // Box text is cut to 28 characters. The full title stays in the link's title
                    // attribute.
                    var title = subChildItem.Title.GetRestrictedString(28);
                    itemString += @"<li style=""vertical-align:top;margin:0px 5px 7px 0px;padding:0px;height:45px;"" data-root-item='" + subChildItem.Name + @"'>";
                    if (string.IsNullOrEmpty(styleString))
                    {
                        itemString += @"<div class=""knowledge-map"">";
                    }
                    else
                    {
                        // styleString already holds style="...", so it is added as a separate
                        // attribute after the class attribute ends.
                        itemString += @"<div class=""knowledge-map """ + styleString + ">";
                    }
                    // Nodes without a CourseID are grouping labels shown as plain text. Only real
                    // courses get a link that opens the course video by CourseID.
                    if (string.IsNullOrEmpty(subChildItem.CourseID))
                    {
                        itemString += "<p>" + title + "</p>";
                    }
                    else
                    {
                        itemString += @"<a title='" + subChildItem.Title + @"' class=""course-title"" onclick=""GetLearningPathCourseVideo('" + subChildItem.CourseID + @"')"" href=""javascript:void(0);"">";
                        itemString += "<p>" + title + "</p></a>";
                    }
                    itemString += EndDiv() + "</li>";
                }
            }
            catch (Exception e)
            {
                Logger.Error(@"CreateChildItem " + e.Message);
            }
            itemString += "</ul>" + EndDiv() + EndDiv();
            return itemString;
        }

        /// <summary>
        /// The root node is a rounded box with no link. Its full title goes in the tooltip and a
        /// 28-character version is shown.
        /// </summary>
        private string GenerateRootLearningPathItem(string title, string dataItemName)
        {
            string restrictedTitle = title.GetRestrictedTitle(28);
            string itemString = @"<div class=""knowledge-map-item"">";
            itemString += @"<div class=""parent-item"" > ";
            itemString += "<ul>";
            itemString += @"<li data-root-item='" + dataItemName + @"'>";
            itemString += @"<div class=""knowledge-map"" style=""border-radius:60px;height:45px;font-weight: bold;"">";
            itemString += "<p title='" + title + @"' style='font-size:16px; color: cornflowerblue;'>" + restrictedTitle + "</p>";
            itemString += EndDiv() + "</li></ul>" + EndDiv() + EndDiv();
            return itemString;
        }

        /// <summary>
        /// Maps a status to its box colour. Any status other than InProgress or Completed gets the
        /// Not Started grey.
        /// </summary>
        private string GetColorCode(CourseStatus status)
        {
            var result = string.Empty;
            if (status.Equals(CourseStatus.InProgress))
            {
                result = "#009EE7";
            }
            else if (status.Equals(CourseStatus.Completed))
            {
                result = "#66B524";
            }
            else
            {
                result = "#ABB4BC";
            }

            return result;
        }

        #endregion

    }
}
