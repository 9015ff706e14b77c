/*
 * Builds the HTML pages that display knowledge maps: a prompt page, flat or grouped lists of map
 * entries, and a rendered tree for a single map. For a tree, GenerateKnowledgeMapHtml looks up the
 * map by Id. SetCourseStatus then fills in each node's status from the user's transcripts,
 * children first. IterateTreeList names the nodes "R1", "R2" and so on and collects one child list
 * per parent. GetHTMLDocument wraps the result with styles, scripts, the plugin start-up call and
 * a status legend. Clickable markup calls JavaScript functions whose names match those passed to
 * GetJSCallbackMarkup. The tree-building state lives on the instance, so one tree build has to
 * finish before the next starts on the same object.
 */
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.Entity.KnowledgeMap;
using Bentley.Connect.Advisor.Entity.PersonalLearn;
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace Bentley.Connect.Advisor.UI.HtmlProviders
{
    /// <summary>
    /// Produces knowledge map markup; most pages are finished through the base class's document
    /// builders, while the tree view uses its own GetHTMLDocument overload.
    /// </summary>
    public class KnowledgeMapHtmlProvider : BaseHtmlProvider
    {
        #region < Private Variables >
        /// <summary>
        /// Running counter used to number tree nodes; GenerateKnowledgeMapHtml resets it to 0 on
        /// each build, and IterateTreeList raises it once per visited node.
        /// </summary>
        private int level;
        /// <summary>
        /// Ordering key for entries in htmlList; it is never reset, so only the relative order of
        /// keys within one build matters, and later-added entries always get larger keys.
        /// </summary>
        private int key;
        string htmlChildItemString = string.Empty;
        /// <summary>
        /// Child-list markup collected during one tree build, keyed by the order it was added; it
        /// is cleared at the start of each GenerateKnowledgeMapHtml call.
        /// </summary>
        List<KeyValuePair<int, string>> htmlList = new List<KeyValuePair<int, string>>();
        List<UserTranscript> _userTranscript = UserBasedSuggestion.UserTranscripts;
        /// <summary>
        /// Id of the map being rendered, kept so CreateChildItem can pass it as the first argument
        /// of each GetKnowledgeMapVideo call.
        /// </summary>
        private string _Id = string.Empty;
        #endregion

        /// <summary>
        /// The constructor is public, so separate instances with their own tree state can also be
        /// created next to the shared Instance.
        /// </summary>
        public KnowledgeMapHtmlProvider()
        {
        }

        #region < Singleton class >
        private static readonly object padlock = new object();
        private static KnowledgeMapHtmlProvider instance = null;

        /// <summary>
        /// The instance is created lazily on first access; the lock is taken on every read, so two
        /// threads racing on first use still get one object.
        /// </summary>
        public static KnowledgeMapHtmlProvider Instance
        {
            get
            {
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new KnowledgeMapHtmlProvider();
                    }
                    return instance;
                }
            }
        }
        #endregion

        #region < css and js Properties >

        /// <summary>
        /// Script tag that loads the knowledge map plugin from the HTML resources folder;
        /// GetHTMLDocument includes it before the ready handler that calls knowledgeMap.
        /// </summary>
        public static string KnowledgeMapJs
        {
            get
            {
                string scriptString = @"
                         <script src=""" + ResourceProvider.GetHtmlResourcesPath + @"knowledge-map.js""></script>
                        ";
                return scriptString;
            }
        }

        /// <summary>
        /// Stylesheet link used only by the two list documents, not by the tree document.
        /// </summary>
        public static string CSSKnowledgeMapDashboard
        {
            get
            {
                string CSSString = @"
                         <link rel=""stylesheet"" type=""text/css"" href=""" + ResourceProvider.GetHtmlResourcesPath + @"knowledge-map-dashboard.css"" />
                        ";
                return CSSString;
            }
        }
        /// <summary>
        /// Stylesheet link for the tree view, included by GetHTMLDocument.
        /// </summary>
        public static string KnowledgeMapCss
        {
            get
            {
                string CSSString = @"
                         <link rel=""stylesheet"" type=""text/css"" href=""" + ResourceProvider.GetHtmlResourcesPath + @"knowledge-map.css"" />
                        ";
                return CSSString;
            }
        }
        /// <summary>
        /// Opens the element whose id the ready handler in GetHTMLDocument passes to the
        /// knowledgeMap plugin, so the id text must stay in step with that script.
        /// </summary>
        public string MainRenderDiv
        {
            get
            {
                return "<div id=\"render-knowledge-map\">";
            }
        }
        public string RenderContainerDiv
        {
            get
            {
                return "<div class=\"main-container\">";
            }
        }
        /// <summary>
        /// Expander icon floated right; its onclick calls ExpandCollapseModulesPlaylist, which
        /// GetHTMLDocument registers as a callback.
        /// </summary>
        public string CollapsableIconDiv
        {
            get
            {
                return "<div style='float:right'><img class=\"video-expander-icon pointer\" \r\n                                     onclick=\"ExpandCollapseModulesPlaylist()\" \r\n                                     src ='" + ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameExpandVideo) + "' /></div>";
            }
        }
        /// <summary>
        /// Opens two nested divs at once, the container and a scrolling row.
        /// </summary>
        public string MainContainerDiv
        {
            get
            {
                return "<div class=\"fluid-container\"><div class=\"row\" style=\"overflow:auto\" > ";
            }
        }
        #endregion

        #region < Public Method >
        /// <summary>
        /// Builds the placeholder page shown before any map is chosen: a localized prompt plus the
        /// expander icon, with the ExpandCollapseModulesPlaylist callback registered so the icon
        /// works.
        /// </summary>
        public string GetSelectKnowledgeMapDocument()
        {
            string CSSString = CSSOpenSansFont
                      + CSSBootstrap
                      + CSSBentleyUILibrary
                      + CSSCustom
                      + JSJquery
                      + JSCustom
                      + GetJSCallbackMarkup("ExpandCollapseModulesPlaylist");

            string ResultMessageString = string.Empty;

            try
            {
                ResultMessageString = Resources.TextSelectKnowledgeMap;

                string ResultContainer = @"
                            <div>
                                <h4 class=""text-centered"" >" + ResultMessageString + @"</h4>
                                <img class=""video-expander-icon pointer"" 
                                     onclick=""ExpandCollapseModulesPlaylist()"" 
                                     src ='" + ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameExpandVideo) + @"' />
                            </div> 
                            ";
                return GetHTMLDocument(CSSString, ResultContainer, "video-container-white");
            }
            catch (Exception Ex)
            {
                // The error is logged here and then thrown again, so callers still see the
                // failure, unlike GenerateKnowledgeMapHtml, which swallows it.
                Logger.Error("Error during knowledge map window dialog content creation. " + Ex);
                throw Ex;
            }
        }

        /// <summary>
        /// Builds the full tree page for the map whose Id matches. Statuses are computed first,
        /// then nodes are named and child lists collected, then the lists are appended root-first.
        /// </summary>
        public string GenerateKnowledgeMapHtml(string Id)
        {
            string htmonString = string.Empty;
            try
            {
                // Stored before the lookup so that every video link in this build carries the same
                // map Id.
                this._Id = Id;
                var childHighlighted = UserBasedSuggestion.KnowledgeMapItems.FirstOrDefault(item => item.Id.Equals(Id));
                // No matching map yields a short message page rather than an exception; it still
                // goes through GetHTMLDocument, so styles and the legend are present.
                if (childHighlighted == null)
                {
                    htmonString = "<div style = \"margin-top:10px;margin-left:20px\">";
                    htmonString += "No Knowledge Map to display";
                    htmonString += EndDiv();
                    return htmonString;
                }

                htmonString = MainContainerDiv + MainRenderDiv + RenderContainerDiv + CollapsableIconDiv;
                // The root is always labelled "R1", which matches the Name given to the root below
                // when it has children, so the first child list is attached to this element.
                htmonString += GenerateRootKnowledgeMapItem(childHighlighted.Title, "R1");

                htmlList.Clear();

                level = 0;
                // Runs before naming and markup so every node, including parents derived from
                // their children, already has a Status when CreateChildItem colours and badges it.
                SetCourseStatus(childHighlighted);
                if (childHighlighted.children != null && childHighlighted.children.Count >= 1)
                {
                    level++;
                    childHighlighted.Name = "R" + level.ToString();
                    // Example: root R1 with children A and B, where A has child C. A becomes R2, C
                    // becomes R3 and B becomes R4. A's list ("child-items-of R2") is added first
                    // and the root's list ("R1") second.
                    IterateTreeList(childHighlighted);
                }

                // Sorting by descending key reverses the post-order in which IterateTreeList added
                // lists, so the root's child list comes first and the deepest lists come last.
                var lstHtmlData = htmlList.OrderByDescending(x => x.Key).ToList();
                foreach (var data in lstHtmlData)
                {
                    htmonString += data.Value;
                }
                htmonString += EndDiv() + EndDiv() + EndDiv();
            }
            catch (Exception errex)
            {
                // Only the message is logged, and the partly built markup is still wrapped and
                // returned, so a failure shows an incomplete tree rather than an error.
                Logger.Error("GenerateKnowledgeMapHtml " + errex.Message);
            }
            return GetHTMLDocument(htmonString);
        }

        /// <summary>
        /// Chooses between a flat list of entries and a document grouped into collapsible panels by
        /// content type.
        /// </summary>
        public string GetKnowledgeMapListHtml(List<CommonItem> itemsList, bool isCollapsable)
        {
            if (!isCollapsable)
            {
                return GetDefaultDisplayDocument(itemsList);
            }

            return GetCollapsableResultDocument(itemsList);
        }
        #endregion

        #region < Private Methods >

        /// <summary>
        /// Builds a flat list page and registers the GetKnowledgeMap(Id, title) callback that entry
        /// links call. An empty list produces an empty container.
        /// </summary>
        public static string GetDefaultDisplayDocument(List<CommonItem> itemsList)
        {
            string CSSString = CSSOpenSansFont
                             + CSSBootstrap
                             + CSSBentleyUILibrary
                             + CSSCustom
                             + CSSKnowledgeMapDashboard
                             + JSJquery
                             + JSBootstrap
                             + JSCustom
                             + GetJSCallbackMarkup("GetKnowledgeMap", new List<string> { "Id", "title" });

            string ResultHtml = string.Empty;

            foreach (var item in itemsList)
            {
                // Casting to dynamic makes the ToDefaultHTMLMarkup overload be chosen at run time
                // from each item's actual type, not from CommonItem.
                ResultHtml += Extenstions.ToDefaultHTMLMarkup((dynamic)item);
            }

            string ResultContainer = @"
                            <div class=""list-container"" style=""padding:10px;"">" + ResultHtml + @"</div>
                            ";

            return GetHTMLDocument(CSSString, ResultContainer, "body-fix");
        }

        /// <summary>
        /// Groups items by content type into expandable panels. The panel whose type equals
        /// ExpandContentType starts expanded; with no value, none does.
        /// </summary>
        public static string GetCollapsableResultDocument(List<CommonItem> itemsList, ContentType? ExpandContentType = null)
        {
            List<ContentType> contentTypeOptions = itemsList.Select(item => item.Type).Distinct().ToList();

            // Panels follow the order returned here rather than the order in which types first
            // appear in itemsList.
            contentTypeOptions = GetEnforcedContentOrder(contentTypeOptions);

            string CSSString = CSSOpenSansFont
                             + CSSBootstrap
                             + CSSBentleyUILibrary
                             + CSSCustom
                             + CSSKnowledgeMapDashboard
                             + JSJquery
                             + JSBootstrap
                             + JSCustom
                             + GetJSCallbackMarkup("GetKnowledgeMap", new List<string> { "Id", "title" })
                             + GetJSCollapsableCallbackMarkup()
                             + GetJSPanelHeightMarkup(contentTypeOptions.Count);

            string ResultHtml = string.Empty;
            foreach (ContentType type in contentTypeOptions)
            {
                List<CommonItem> categoryItems = itemsList.Where(item => item.Type == type).ToList();

                string itemTypeString = type.ToString();

                if (type == ContentType.PRODUCTINFORMATIONLIBRARY ||
                    type == ContentType.RELEASENOTES ||
                    type == ContentType.MASQUERADEKITS
                    )
                {
                    itemTypeString = type.ToString();
                }

                // Each panel header shows the type name and its item count, e.g. three release
                // notes give "RELEASENOTES (3)".
                itemTypeString = itemTypeString + " (" + categoryItems.Count() + ")";

                ResultHtml += GetContentExpanderMarkup(categoryItems, itemTypeString,
                    ExpandContentType.HasValue && type == ExpandContentType.Value);
            }

            string ResultContainer = @"
                            <div class=""list-container"" style=""padding:10px;"">
                                <div class=""panel-group"" id=""BentleyPostPanel"">" + ResultHtml + @"</div></div>";

            return GetHTMLDocument(CSSString, ResultContainer, "body-fix");
        }


        /// <summary>
        /// Renders one knowledge map entry as a clickable card. Its title link calls
        /// GetKnowledgeMap with the entry's Id and full title, matching the two-parameter callback
        /// the list documents register.
        /// </summary>
        public string GetDefaultHTMLMarkup(KnowledgeMapItem item)
        {
            // A precomputed RestrictedTitle wins; otherwise the title is shortened to the
            // session's configured length.
            string title = (item.RestrictedTitle == null)
                                ? StringHelper.GetRestrictedString(item.Title, CASessionInformation.RestrictedTitleLength)
                                : item.RestrictedTitle;

            string description = (item.RestrictedDescription == null)
                                ? StringHelper.GetRestrictedString(item.Description, 100)
                                : item.RestrictedDescription;

            string descriptionToolTip = (item.Description == null) ? "" : item.Description;
            // In compact UI the description paragraph is left empty, so the description is moved
            // into the title tooltip after a blank line instead.
            string titleToolTip = CASessionInformation.SessionComData.UseCompactUI
                                   ? WebUtility.HtmlEncode(item.Title) + "\n\n" + WebUtility.HtmlEncode(descriptionToolTip)
                                   : WebUtility.HtmlEncode(item.Title);

            string ResultHTML = @"
                            <div class=""common-item"" itemType=""" + item.Type + @""" itemID=""" + WebUtility.HtmlEncode(item.CourseID) + @""" itemSubType=""" + item.SubType + @""">

                                <!-- icon -->
                                <img class=""content-icon"" 
                                     src=""" + ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameLearn) + @""" 
                                     title=""" + item.Type + @""" />

                                <!-- title -->
                                <h4 class=""common-title common-title-new"" style=""margin-left:0px;""
                                    title=""" + titleToolTip + @""" ><a onclick=""GetKnowledgeMap('" + EncodeJsArgument(item.Id) + @"', '" + EncodeJsArgument(item.Title) + @"')""
                                       href=""javascript:void(0);"" >" + WebUtility.HtmlEncode(title) + @"</a></h4>

                                <!-- description -->
                                <p class=""common-description"" title=""" + WebUtility.HtmlEncode(descriptionToolTip) + @""">" + (CASessionInformation.SessionComData.UseCompactUI
                                    ? ""
                                    : (CASessionInformation.IsDisplayEntire
                                        ? BaseHtmlProvider.GetSafeString(item.Description)
                                        : WebUtility.HtmlEncode(description))) + @"</p>
                            </div>
                            ";

            return ResultHTML;
        }

        private static string EncodeJsArgument(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            StringBuilder builder = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                // char.IsLetterOrDigit accepts non-ASCII letters too, so those pass through
                // unchanged.
                if (char.IsLetterOrDigit(c) || c == ' ' || c == '-' || c == '_' || c == '.')
                {
                    builder.Append(c);
                }
                else
                {
                    builder.AppendFormat("\\u{0:x4}", (int)c);
                }
            }
            return builder.ToString();
        }
        #endregion

        #region < Document Generation methods >
        /// <summary>
        /// Wraps tree markup in a complete page: head with styles and scripts, the body, a ready
        /// handler that starts the knowledgeMap plugin on the render div, and a bottom legend.
        /// </summary>
        private string GetHTMLDocument(string body)
        {
            // Outside developer mode the page blocks the context menu and dragging; developer mode
            // keeps the plain html tag.
            string ResultString = CASessionInformation.IsDeveloperMode ? "<html>" : "<html oncontextmenu=\"return false\" ondragstart=\"return false\">";

            ResultString = ResultString + @"
                                    <head>
                                        <meta charset = ""utf-8"" />
                                        <meta http-equiv=""X-UA-Compatible"" content=""IE=9"" />";
            ResultString = ResultString
                             + CSSOpenSansFont
                             + CSSBootstrap
                             + CSSBentleyUILibrary
                             + CSSCustom
                             + KnowledgeMapCss
                             + JSJquery
                             + KnowledgeMapJs
                             + JSBootstrap
                             + GetJSCallbackMarkup("ExpandCollapseModulesPlaylist")
                             + GetJSCallbackMarkup("GetKnowledgeMapVideo", new List<string> { "Id", "videoUrlOrId", "type" })
                             + @"
                                        </head>
                                        <body>";
            ResultString = ResultString + body
                                      + "<script>" +
                                        @"
                                                $(document).ready (function () {
                                                $('#render-knowledge-map').knowledgeMap ({
                                                        });
                                                    });
                                        </script>" +
                                   @"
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
            // The whole generated page is logged only in developer mode, which helps when
            // inspecting markup that the plugin rearranges.
            if (CASessionInformation.IsDeveloperMode)
            {
                Logger.Info("Knowledge Map Html String: " + ResultString);
            }

            return ResultString;
        }

        /// <summary>
        /// Depth-first walk that gives each descendant the next "R" number before visiting its own
        /// children. After a node's children are done, it adds their list, labelled with the node's
        /// Name. Leaves add nothing, so a parent's list is always added after the lists of its
        /// descendants.
        /// </summary>
        private void IterateTreeList(KnowledgeMapItem childItem)
        {
            foreach (var subChildItem in childItem.children)
            {
                level++;
                subChildItem.Name = "R" + level.ToString();
                if (subChildItem.children != null && subChildItem.children.Count >= 1)
                {
                    IterateTreeList(subChildItem);
                }
            }
            // The assignment inside the argument bumps the shared key, so this list sorts ahead of
            // every list added earlier in this build.
            htmlList.Add(new KeyValuePair<int, string>(key = key + 1, CreateChildItem(childItem.children, childItem.Name)));
        }

        /// <summary>
        /// Renders the map's title as the single top node; its data-root-item value must equal the
        /// Name that the first child list refers to.
        /// </summary>
        private string GenerateRootKnowledgeMapItem(string title, string dataItemName)
        {
            string ResultString = "<div class=\"knowledge-map-item\">";
            ResultString += "<div class=\"parent-item\" > ";
            ResultString += "<ul>";
            ResultString += "<li data-root-item='" + dataItemName + "'>";
            ResultString += "<div class=\"knowledge-map\" style=\"border-radius:60px;height:45px;font-weight: bold;\">";
            ResultString += "<p style='font-size:16px; color: cornflowerblue;'>" + WebUtility.HtmlEncode(title) + "</p>";
            ResultString += EndDiv() + "</li></ul>" + EndDiv() + EndDiv();
            return ResultString;
        }

        /// <summary>
        /// Returns a whole style attribute, not just a colour. A null Status or any text other than
        /// the InProgress and Completed names falls back to the NotStarted colour.
        /// </summary>
        private string GetCourseBackgroundStyle(KnowledgeMapItem subChildItem)
        {
            string colorCode = string.Empty;
            try
            {
                // Status is stored as the enum's name, so the comparison is against CourseStatus
                // names as strings and is case-sensitive.
                if (subChildItem.Status != null && subChildItem.Status.Equals(CourseStatus.InProgress.ToString()))
                {
                    colorCode = GetColorCode(CourseStatus.InProgress);
                }
                else if (subChildItem.Status != null && subChildItem.Status.Equals(CourseStatus.Completed.ToString()))
                {
                    colorCode = GetColorCode(CourseStatus.Completed);
                }
                else
                {
                    colorCode = GetColorCode(CourseStatus.NotStarted);
                }
            }
            catch (Exception errex)
            {
                Logger.Error("GetCourseBackgroundStyle " + errex.Message);
            }
            return "style=\"border:none;margin:0px;height:45px;padding:4px;vertical-align:middle;background-color:" + colorCode + ";color:white\"";
        }

        /// <summary>
        /// Maps a status to its hex colour, with every value other than InProgress and Completed
        /// sharing the NotStarted grey.
        /// </summary>
        private string GetColorCode(CourseStatus status)
        {
            string colorCode = string.Empty;
            if (status.Equals(CourseStatus.InProgress))
            {
                colorCode = "#009EE7";
            }
            else if (status.Equals(CourseStatus.Completed))
            {
                colorCode = "#66B524";
            }
            else
            {
                colorCode = "#ABB4BC";
            }
            return colorCode;
        }

        /// <summary>
        /// Fills Status after visiting children, so a parent's status can be derived from theirs.
        /// Nodes with a CourseID take their status from the first matching transcript, or
        /// NotStarted when there is none.
        /// </summary>
        private void SetCourseStatus(KnowledgeMapItem knowledgeMapItem)
        {
            if (knowledgeMapItem.children != null)
            {
                foreach (KnowledgeMapItem subChildItem in knowledgeMapItem.children)
                {
                    SetCourseStatus(subChildItem);
                }
            }

            // A node with a CourseID gets its status from the transcript even when it also has
            // children; its children do not affect it.
            if (!string.IsNullOrEmpty(knowledgeMapItem.CourseID))
            {
                var userTranscript = UserBasedSuggestion.knowledgeMapTranscripts
                                                                 .Where(p => p.CourseID == knowledgeMapItem.CourseID).FirstOrDefault();
                if (userTranscript != null)
                {
                    knowledgeMapItem.Status = userTranscript.Status;
                }
                else
                {
                    knowledgeMapItem.Status = CourseStatus.NotStarted.ToString();
                }
            }
            else
            {
                // A node with neither a CourseID nor children is left with whatever Status it
                // already had.
                if (knowledgeMapItem.children != null && knowledgeMapItem.children.Count >= 1)
                {
                    knowledgeMapItem.Status = CourseStatus.NotStarted.ToString();

                    // Any child in progress makes the parent in progress, regardless of its other
                    // children.
                    int count = knowledgeMapItem.children.Where(p => CourseStatus.InProgress.ToString().Equals(p.Status)).Count();
                    if (count >= 1)
                    {
                        knowledgeMapItem.Status = CourseStatus.InProgress.ToString();
                        return;
                    }
                    else
                    {
                        count = knowledgeMapItem.children.Where(p => CourseStatus.Completed.ToString().Equals(p.Status)).Count();
                        // Completed only when every child is completed. Example: with 2 of 3
                        // children completed and one not started, the counts differ and the parent
                        // stays NotStarted.
                        if (count == knowledgeMapItem.children.Count)
                        {
                            knowledgeMapItem.Status = CourseStatus.Completed.ToString();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Renders one parent's children as list entries inside a container labelled with the
        /// parent's Name. Each entry's data-root-item carries the child's own Name, which ties it
        /// to the list that CreateChildItem produces for that child.
        /// </summary>
        private string CreateChildItem(List<KnowledgeMapItem> subChildItems, string name)
        {
            string ResultString = "<div class=\"knowledge-map-item\">";
            ResultString = ResultString + "<div class=\"child-item\" data-child-items-of='" + name + "'> ";
            ResultString += "<ul>";
            try
            {
                foreach (KnowledgeMapItem subChildItem in subChildItems)
                {
                    string colorStyle = GetCourseBackgroundStyle(subChildItem);
                    string Title = (subChildItem.RestrictedTitle == null)
                                    ? StringHelper.GetRestrictedString(subChildItem.Title, 28)
                                    : subChildItem.RestrictedTitle;
                    ResultString = ResultString + "<li style=\"vertical-align:top;margin:0px 5px 7px 0px;padding:0px;height:45px;\" data-root-item='" + subChildItem.Name + "'>";
                    // Children that have their own children become badge nodes, with data-badge
                    // set to their child count and the id chosen by status. They show the full,
                    // untruncated title and no link.
                    if (subChildItem.children != null && subChildItem.children.Count >= 1)
                    {
                        // Relies on SetCourseStatus having given this node a Status; the
                        // comparison is made on it directly.
                        if (subChildItem.Status.Equals(CourseStatus.InProgress.ToString()))
                        {
                            ResultString = ResultString + "<div id=\"badgeInProgress\" data-badge=" + subChildItem.children.Count.ToString() + " class=\"knowledge-map\">";
                        }
                        else if (subChildItem.Status.Equals(CourseStatus.Completed.ToString()))
                        {
                            ResultString = ResultString + "<div id=\"badgeCompleted\" data-badge=" + subChildItem.children.Count.ToString() + " class=\"knowledge-map\">";
                        }
                        else
                        {
                            ResultString = ResultString + "<div id=\"badgeNotStarted\" data-badge=" + subChildItem.children.Count.ToString() + " class=\"knowledge-map\">";
                        }
                        ResultString = ResultString + "<p>" + WebUtility.HtmlEncode(subChildItem.Title) + "<p>";
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(colorStyle))
                        {
                            ResultString = ResultString + "<div class=\"knowledge-map\">";
                        }
                        else
                        {
                            ResultString = ResultString + "<div class=\"knowledge-map \"" + colorStyle + ">";
                        }
                        // Leaves without a CourseID are plain labels; leaves with one become links
                        // that open that course.
                        if (string.IsNullOrEmpty(subChildItem.CourseID))
                        {
                            ResultString = ResultString + "<p>" + WebUtility.HtmlEncode(Title) + "<p>";
                        }
                        else
                        {
                            // Passes the map Id stored in _Id, the course Id and the item type as
                            // the arguments of the GetKnowledgeMapVideo callback.
                            ResultString = ResultString + "<a title='" + WebUtility.HtmlEncode(subChildItem.Title) + "' class=\"course-title\" onclick=\"GetKnowledgeMapVideo('" + EncodeJsArgument(this._Id) + "','" + EncodeJsArgument(subChildItem.CourseID) + "','" + EncodeJsArgument(Convert.ToString(subChildItem.Type)) + "')\" href=\"javascript:void(0);\">";
                            ResultString = ResultString + "<p>" + WebUtility.HtmlEncode(Title) + "</p></a>";
                        }
                    }
                    ResultString = ResultString + EndDiv() + "</li>";
                }
            }
            catch (Exception errex)
            {
                // On an error the loop stops, and the closing tags below are still appended, so
                // the list ends early but its markup is closed.
                Logger.Error("CreateChildItem " + errex.Message);
            }
            ResultString = ResultString + "</ul>" + EndDiv() + EndDiv();

            return ResultString;
        }
        #endregion
    }
}
