/*
 * Adds ToDefaultHTMLMarkup extension methods that turn each content item type into HTML markup by
 * forwarding to the shared Instance of a matching provider. No method builds markup itself; each
 * is a one-line delegation, so the output and any handling of a null item come from the provider.
 * For knowledge map and learning path items, the type of the second argument picks the provider: a
 * bool goes to the tile provider as an active flag, and a string goes to a chart provider as a
 * type.
 */
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.KnowledgeMap;
using Bentley.Connect.Advisor.Entity.LearningPathKMap;
using Bentley.Connect.Advisor.Entity.LearnModel;
using Bentley.Connect.Advisor.Entity.YouTubeModel;
using Bentley.Connect.Advisor.UI.HtmlProviders;

namespace Bentley.Connect.Advisor.UI.HtmlProviders
{
    public static class Extenstions
    {
        public static string ToDefaultHTMLMarkup(this CHMItem chmItem)
        {
            return CHMHtmlProvidercs.Instance.GetDefaultHTMLMarkup(chmItem);
        }

        public static string ToDefaultHTMLMarkup(this AssetItem courseItem)
        {
            return AssetHtmlProvider.Instance.GetDefaultHTMLMarkup(courseItem);
        }

        public static string ToDefaultHTMLMarkup(this EventItem eventItem)
        {
            return EventHtmlProvider.Instance.GetDefaultHTMLMarkup(eventItem);
        }

        public static string ToDefaultHTMLMarkup(this LearnItem learnItem)
        {
            return LearnHtmlProvider.Instance.GetDefaultHTMLMarkup(learnItem);
        }

        public static string ToDefaultHTMLMarkup(this RSSItem rssItem)
        {
            return RssHtmlProvider.Instance.GetDefaultHTMLMarkup(rssItem);
        }

        public static string ToDefaultHTMLMarkup(this YouTubeItem youtubeItem)
        {
            return YouTubeHtmlProvider.Instance.GetDefaultHTMLMarkup(youtubeItem);
        }

        /// <summary>
        /// Live course items are rendered by the same event provider as EventItem, so a change to
        /// that provider alters both kinds of markup.
        /// </summary>
        public static string ToDefaultHTMLMarkup(this LiveCoursesItem liveCoursesItem)
        {
            return EventHtmlProvider.Instance.GetDefaultHTMLMarkup(liveCoursesItem);
        }

        /// <summary>
        /// Passing a bool selects this tile overload, while passing a string selects the chart
        /// overload below, so callers choose the layout by argument type alone.
        /// </summary>
        public static string ToDefaultHTMLMarkup(this KnowledgeMapItem knowledgeMapItem, bool active)
        {
            return KMapTileHtmlProvider.Instance.GetDefaultHTMLMarkup(knowledgeMapItem, active);
        }
        /// <summary>
        /// The whats-new provider is given the item and the active flag.
        /// </summary>
        public static string ToDefaultHTMLMarkup(this CommonItem whatsNewItem, bool active, bool isCallFromWhatsNew)
        {
            return WhatsNewHtmlProvider.Instance.GetDefaultHTMLMarkup(whatsNewItem, active);
        }
        public static string ToDefaultHTMLMarkup(this LearningPathItem learningPathItem, bool active)
        {
            return KMapTileHtmlProvider.Instance.GetDefaultHTMLMarkup(learningPathItem, active);
        }
        public static string ToDefaultHTMLMarkup(this KnowledgeMapItem knowledgeMapItem, string type)
        {
            return KMapChartHtmlProvider.Instance.GetDefaultHTMLMarkup(knowledgeMapItem, type);
        }
        /// <summary>
        /// Learning path charts go to LPChartHtmlProvider, not to the KMapChartHtmlProvider that
        /// knowledge map charts use.
        /// </summary>
        public static string ToDefaultHTMLMarkup(this LearningPathItem learningPathItem, string type)
        {
            return LPChartHtmlProvider.Instance.GetDefaultHTMLMarkup(learningPathItem, type);
        }

        public static string ToDefaultHTMLMarkup(this ProjectItem projectItem)
        {
            return ProjectHtmlProvider.Instance.GetDefaultHTMLMarkup(projectItem);
        }

        public static string ToDefaultHTMLMarkup(this PDFItem pdfItem)
        {
            return PdfHtmlProvider.Instance.GetDefaultHTMLMarkup(pdfItem);
        }

        public static string ToDefaultHTMLMarkup(this SDLItem sdlItem)
        {
            return SdlHtmlProvider.Instance.GetDefaultHTMLMarkup(sdlItem);
        }

        public static string ToDefaultHTMLMarkup(this SharepointItem sharePointItem)
        {
            return SharepointHtmlProvider.Instance.GetDefaultHTMLMarkup(sharePointItem);
        }

        /// <summary>
        /// Supporting a new item type follows the same pattern: a provider exposing Instance and
        /// GetDefaultHTMLMarkup, plus one overload here.
        /// </summary>
        public static string ToDefaultHTMLMarkup(this YammerItem yammerItem)
        {
            return YammerHtmlProvider.Instance.GetDefaultHTMLMarkup(yammerItem);
        }

    }
}
