/*
 * Builds HTML for a list of new items: one markup block per CommonItem, and a full document shown
 * when there are none. One shared instance is created on first use under a lock. Each item block
 * shows a shortened title and description and calls the page script GetWhatsNewItem with the
 * item's id and type. The empty-state document combines shared style and script fragments from
 * BaseHtmlProvider with a localized message.
 */
namespace Bentley.Connect.Advisor.UI.HtmlProviders
{
    using System;
    using System.Net;
    using Bentley.Connect.Advisor.Entity;
    using Bentley.Connect.Advisor.Entity.Globals;
    using Newtonsoft.Json;

    internal class WhatsNewHtmlProvider
    {
        /// <summary>
        /// The padlock
        /// </summary>
        private static readonly object padlock = new object();

        /// <summary>
        /// The instance
        /// </summary>
        private static WhatsNewHtmlProvider instance = null;

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static WhatsNewHtmlProvider Instance
        {
            get
            {
                // The check and the creation run under one lock, so callers that race on first use
                // all get the same instance. Every later read still takes the lock.
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new WhatsNewHtmlProvider();
                    }

                    return instance;
                }
            }
        }

        /// <summary>
        /// Gets the default HTML markup.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="active">if set to <c>true</c> [active].</param>
        /// <returns>Html Markup</returns>
        public string GetDefaultHTMLMarkup(CommonItem item, bool active = false)
        {
            string logoFileName = ResourceProvider.FileNameKnowledgeMap;
            // Title is limited to 40 characters and description to 80. The shortened description
            // is shown only when IsDisplayEntire is false; otherwise the full description is
            // rendered.
            string title = StringHelper.GetRestrictedString(item.Title, 40);
            string description = StringHelper.GetRestrictedString(item.Description, 80);
            // A null description becomes empty, so the quote replacement in the description's
            // title attribute cannot throw.
            string actualDesc = item.Description == null ? string.Empty : item.Description;
            string tooltip = CASessionInformation.SessionComData.UseCompactUI ? item.Title.Replace("\"", "&quot;") + "\n\n" + actualDesc.Replace("\"", "&quot;") : item.Title.Replace("\"", "&quot;");
            // Passing active as true adds the "active" class to the outer div, for example to mark
            // the first item.
            string markup = $@"

                            <div class=""item {(active ? "active" : string.Empty)}"">
                                <div class=""col-xs-12 col-sm-6 col-md-3 common-column"">
                                    <h4  class=""common-title-KM"">
                                            <a title='{WebUtility.HtmlEncode(item.Title)}' onclick=""GetWhatsNewItem({ToScriptArgument(Convert.ToString(item.Id))}, {ToScriptArgument(item.Type.ToString())})"" href=""javascript:void(0);"" >{BaseHtmlProvider.GetSafeString(title)}  </a>
                                    </h4>
                                    <div class=""common-description""  style=""text-align:justify; padding: 2px;"" title=""{actualDesc.Replace("\"", "&quot;")}"">{(CASessionInformation.IsDisplayEntire ? BaseHtmlProvider.GetSafeString(item.Description) : BaseHtmlProvider.GetSafeString(description))}</div>
                                </div>
                            </div>";
            return markup;
        }

        /// <summary>
        /// Formats a value as a quoted script string for use inside an HTML event attribute.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>Encoded script string literal</returns>
        private static string ToScriptArgument(string value)
        {
            // JsonConvert builds a single-quoted, escaped script string, and HTML encoding lets it
            // sit inside the double-quoted onclick attribute, since the browser decodes entities
            // before running the script. For example, O'Neil becomes 'O\'Neil' and is then
            // entity-encoded. A null value yields ''.
            return WebUtility.HtmlEncode(JsonConvert.ToString(value ?? string.Empty, '\''));
        }

        /// <summary>
        /// Gets the no what's new items document.
        /// </summary>
        /// <returns>Document</returns>
        public string GetNoWhatsNewItemsDocument()
        {
            // The head holds the font and CSS fragments first, then jQuery, then the custom
            // script.
            string headFragment = BaseHtmlProvider.CSSOpenSansFont + BaseHtmlProvider.CSSBootstrap + BaseHtmlProvider.CSSBentleyUILibrary + BaseHtmlProvider.CSSCustom + BaseHtmlProvider.JSJquery + BaseHtmlProvider.JSCustom;
            string bodyFragment = @"
                            <div>
                                <h4 class=""text-centered"" >" + Bentley.Connect.SmartAdvisor.UI.Properties.Resources.NoWhatsNewTooltip + @"</h4>
                            </div> 
                            ";

            return BaseHtmlProvider.GetHTMLDocument(headFragment, bodyFragment, "video-container-white");
        }
    }
}
