/*
 * Builds HTML fragments that show one CHMItem as a list entry: an icon block, a title link, a
 * description and a footer with the file name. Instance lazily creates one shared provider under a
 * lock. GetDefaultHTMLMarkup escapes the item's URL and locale for JavaScript, picks cut or full
 * text based on session settings, and embeds the block from GetIconMarkup.
 */
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.UI.HtmlProviders;

namespace Bentley.Connect.Advisor.UI.HtmlProviders
{
    public class CHMHtmlProvidercs
    {

        #region Singleton

        /// <summary>
        /// Guards the lazy creation in Instance, so concurrent first reads get the same object.
        /// </summary>
        private static readonly object padlock = new object();
        private static CHMHtmlProvidercs instance = null;

        public static CHMHtmlProvidercs Instance
        {
            get
            {
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new CHMHtmlProvidercs();
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// The constructor is public, so callers can still create instances apart from the shared
        /// one.
        /// </summary>
        public CHMHtmlProvidercs() { }
        #endregion

        private string GetIconMarkup(CHMItem item)
        {
            string filePath = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameOnlineDoc);
            string itemName = item.Type.ToString();
            string overlayIconPhysical = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameChmIcon);
            // The overlay image is added only when its path is non-empty; otherwise the empty
            // value is concatenated, adding nothing.
            string markup = @"
                        <div>
                            <img class=""content-icon"" 
                                 src=""" + filePath + @""" 
                                 title=""" + itemName + @""" />
                        " + (string.IsNullOrEmpty(overlayIconPhysical) ? overlayIconPhysical : @"
                            <img class=""content-icon-overlay"" 
                                 src=""" + overlayIconPhysical + @""" 
                                 title=""" + itemName + @""" /> 
                            ") + @"
                        </div>
                        ";

            return markup;
        }

        public string GetDefaultHTMLMarkup(CHMItem item)
        {
            // Backslashes are doubled before quotes are escaped, so the backslash added before a
            // quote is not doubled again. For example, a\b'c becomes a\\b\'c, fit for the
            // single-quoted GetCHMContent arguments.
            string url = item.URL.Replace("\\", "\\\\");
            url = url.Replace("'", "\\'");
            string locale = item.Locale.Replace("\\", "\\\\");
            locale = locale.Replace("'", "\\'");
            // A precomputed RestrictedTitle wins; otherwise the title is cut to the session's
            // length limit.
            string title = item.RestrictedTitle == null ? StringHelper.GetRestrictedString(item.Title, CASessionInformation.RestrictedTitleLength) : item.RestrictedTitle;
            string description = item.RestrictedDescription == null ? StringHelper.GetRestrictedString(item.Description, CASessionInformation.RestrictedDescriptionLength) : item.RestrictedDescription;
            // A null description becomes empty, so the Replace calls below do not fail on it.
            string fullDescription = item.Description == null ? "" : item.Description;
            // In compact UI the description paragraph is left empty, so the full description goes
            // into the tooltip instead. Quotes become &quot; to keep the attribute intact.
            string toolTipTitle = CASessionInformation.SessionComData.UseCompactUI ?
                                    item.Title.Replace("\"", "&quot;") + "\n\n" + fullDescription.Replace("\"", "&quot;") : item.Title.Replace("\"", "&quot;");
            // The footer label keeps the text after the last backslash and before the first colon,
            // then drops ".chm". For example, C:\help\guide.chm::/t.htm gives guide.chm::/t.htm,
            // then guide.chm, then guide.
            string markup = @"
                            <div class=""common-item"" itemType=""" + item.Type.ToString() + @""" itemID=""" + item.URL + @""" itemSubType=""" + item.SubType.ToString() + @""">

                                <!-- icon -->
                                " + GetIconMarkup(item) + @"

                                <!-- title -->
                                <h4 class=""common-title"" 
                                    title=""" + toolTipTitle + @""" ><a onclick=""GetCHMContent('" + url + @"' , '" + locale + @"' )"" 
                                       href=""javascript:void(0);"" >" + BaseHtmlProvider.GetSafeString(title) + @"</a></h4>
                                <!-- description -->
                                <p class=""common-description"" title=""" + fullDescription.Replace("\"", "&quot;") + @""">" + (CASessionInformation.SessionComData.UseCompactUI ? "" : (CASessionInformation.IsDisplayEntire ? BaseHtmlProvider.GetSafeString(item.Description) : BaseHtmlProvider.GetSafeString(description))) + @"</p>

                                <!-- footer items -->
                                <p class=""common-info"">
                                    <!-- date -->
                                    <img class=""common-logoinfo-img"" 
                                         width=""15px"" 
                                         src=""" + ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameFileImage) + @""" />

                                    <!-- Location -->

                                    <span class=""common-logoinfo-text"">" + ((item.URL.Substring(item.URL.LastIndexOf('\\') + 1)).Split(':'))[0].Replace(".chm", "").ToString() + @"</span>
                                </p>

                            </div>
                            ";
            return markup;
        }
    }

}
