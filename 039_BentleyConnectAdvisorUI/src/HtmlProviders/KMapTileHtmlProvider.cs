/*
 * Renders the HTML tile for one knowledge-map item or one learning-path item, served through a
 * lazily created singleton. Both overloads emit the same markup: a title link whose onclick calls
 * the page's GetKnowledgeMap with the item id, the title as a JavaScript string and a feature
 * constant, followed by a description block. The active flag adds the "active" class to the outer
 * div. CASessionInformation.IsDisplayEntire decides whether the description text is shown in full
 * or shortened.
 */
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using System.Net;
using Newtonsoft.Json;
namespace Bentley.Connect.Advisor.UI.HtmlProviders
{
    public class KMapTileHtmlProvider
    {
        #region Singleton KMapTileHtmlProvider

        /// <summary>
        /// Guards the lazy creation in Instance; every get takes the lock.
        /// </summary>
        private static readonly object padlock = new object();
        private static KMapTileHtmlProvider instance = null;

        public static KMapTileHtmlProvider Instance
        {
            get
            {
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new KMapTileHtmlProvider();
                    }
                    return instance;
                }
            }
        }

        #endregion

        /// <summary>
        /// JsonConvert.ToString with a single-quote delimiter produces a single-quoted JavaScript
        /// literal with that quote escaped. The result is then HTML-encoded, because it sits inside
        /// a double-quoted onclick attribute. For example, O'Neil becomes 'O\'Neil', which is then
        /// encoded to &amp;#39;O\&amp;#39;Neil&amp;#39;. The browser decodes the attribute back to
        /// the JavaScript literal. A null value becomes ''.
        /// </summary>
        private static string ToJsStringAttribute(string value)
        {
            return WebUtility.HtmlEncode(JsonConvert.ToString(value ?? string.Empty, '\''));
        }

        public string GetDefaultHTMLMarkup(Entity.KnowledgeMap.KnowledgeMapItem item, bool active = false)
        {
            string kMapTile = ResourceProvider.FileNameKnowledgeMap;
            // The title is shortened with a limit of 40 and the description with a limit of 100.
            // The full versions go into the tooltip attributes.
            var restrictedTitle = Globals.StringHelper.GetRestrictedString(item.Title, 40);
            var restrictedDescription = Globals.StringHelper.GetRestrictedString(item.Description, 100);
            // Substituting an empty string lets the Replace calls in the markup run when
            // Description is null.
            var description = item.Description == null ? "" : item.Description;

            var html = "";

            string htmlActive = active ? "active" : "";

            // The title attribute is HTML-encoded, and the link text goes through
            // BaseHtmlProvider.GetSafeString. The description's title attribute only has its
            // double quotes turned into &quot;, which matches the double quotes around it. The
            // item id is placed between single quotes in the onclick call without further
            // escaping.
            html = @"

                            <div class=""item " + htmlActive + @""">
                                <div class=""col-xs-12 col-sm-6 col-md-3 common-column"">
                                    <h4  class=""common-title-KM"">
                                            <a title='" + WebUtility.HtmlEncode(item.Title) + "' onclick=\"GetKnowledgeMap('" + item.Id + "', " + ToJsStringAttribute(item.Title) + ", '" + Constants.Feature_KnowledgeMap + @"')"" href=""javascript:void(0);"" >" + BaseHtmlProvider.GetSafeString(restrictedTitle) + @"  </a>
                                    </h4>
                                    <div class=""common-description""  style=""text-align:justify; padding: 2px;"" title=""" + description.Replace("\"", "&quot;") + @""">" + (CASessionInformation.IsDisplayEntire ? BaseHtmlProvider.GetSafeString(item.Description) : BaseHtmlProvider.GetSafeString(restrictedDescription)) + @"</div>
                                </div>
                            </div>";

            return html;
        }


        /// <summary>
        /// Produces the same markup as the knowledge-map overload. The only difference is that the
        /// click passes Constants.Feature_LearningPathKMap, so GetKnowledgeMap can tell which kind
        /// of item was opened.
        /// </summary>
        public string GetDefaultHTMLMarkup(Entity.LearningPathKMap.LearningPathItem item, bool active = false)
        {
            string kMapTile = ResourceProvider.FileNameKnowledgeMap;
            var restrictedTitle = Globals.StringHelper.GetRestrictedString(item.Title, 40);
            var restrictedDescription = Globals.StringHelper.GetRestrictedString(item.Description, 100);
            var description = item.Description == null ? "" : item.Description;
            var tooltip = CASessionInformation.SessionComData.UseCompactUI ? item.Title.Replace("\"", "&quot;") + "\n\n" + description.Replace("\"", "&quot;") : item.Title.Replace("\"", "&quot;");
            var html = "";

            string htmlActive = active ? "active" : "";

            html = @"

                            <div class=""item " + htmlActive + @""">
                                <div class=""col-xs-12 col-sm-6 col-md-3 common-column"">
                                    <h4  class=""common-title-KM"">
                                            <a title='" + WebUtility.HtmlEncode(item.Title) + "' onclick=\"GetKnowledgeMap('" + item.Id + "', " + ToJsStringAttribute(item.Title) + ", '" + Constants.Feature_LearningPathKMap + @"')"" href=""javascript:void(0);"" >" + BaseHtmlProvider.GetSafeString(restrictedTitle) + @"  </a>
                                    </h4>
                                    <div class=""common-description""  style=""text-align:justify; padding: 2px;"" title=""" + description.Replace("\"", "&quot;") + @""">" + (CASessionInformation.IsDisplayEntire ? BaseHtmlProvider.GetSafeString(item.Description) : BaseHtmlProvider.GetSafeString(restrictedDescription)) + @"</div>
                                </div>
                            </div>";

            return html;
        }
    }
}
