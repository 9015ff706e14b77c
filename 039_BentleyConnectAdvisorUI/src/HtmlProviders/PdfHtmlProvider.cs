/*
 * Builds the HTML card for a PDF item. The card has an icon, a title that calls
 * GetLocalFileContent with the file, page and search text, a description and a footer showing the
 * file name. GetDefaultHTMLMarkup puts the card together, gets the icon block from GetIconMarkup
 * and escapes its text for HTML attributes and JavaScript string literals. Session settings decide
 * how long the text is and which parts show. One shared instance is handed out through Instance.
 */
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Globals;
using System;
using System.IO;
using System.Net;
using Bentley.Connect.SmartAdvisor.UI.Properties;

namespace Bentley.Connect.Advisor.UI.HtmlProviders
{
    public class PdfHtmlProvider
    {
        #region Singleton Instance

        private static readonly object padlock = new object();
        private static PdfHtmlProvider instance = null;

        public static PdfHtmlProvider Instance
        {
            get
            {
                // The lock is taken on every read, so concurrent first callers cannot create two
                // instances.
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new PdfHtmlProvider();
                    }
                    return instance;
                }
            }
        }
        #endregion

        #region Private Method
        private string GetIconMarkup(PDFItem item)
        {
            string iconPath = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameOnlineDoc);
            string altText = Resources.TextPDF;
            string overlaypath = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNamePdfIcon);
            var result = $@"
                        <div>
                            <img class=""content-icon"" 
                                 src=""{iconPath}"" 
                                 title=""{altText}"" />
                        {((string.IsNullOrEmpty(overlaypath) ? overlaypath : (
                            $@"
                            <img class=""content-icon-overlay"" 
                                 src=""{overlaypath}"" 
                                 title=""{altText}"" /> 
                            ")
                        ))}
                        </div>
                        ";
            return result;
        }

        /// <summary>
        /// Prepares text for a single-quoted JavaScript argument inside a double-quoted onclick
        /// attribute, and returns empty for null. Backslashes are doubled first so the escapes
        /// added next are not doubled again. For C:\a'b the JavaScript step gives C:\\a\'b, and
        /// HTML encoding turns the quote into &amp;#39;. The browser decodes the attribute back to
        /// C:\\a\'b, which JavaScript reads as C:\a'b.
        /// </summary>
        private static string EncodeJsStringAttribute(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            var js = value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
            return WebUtility.HtmlEncode(js);
        }
        #endregion

        #region DefaultHtml

        public string GetDefaultHTMLMarkup(PDFItem item)
        {
            // The search string gets the same backslash-then-quote escaping as
            // EncodeJsStringAttribute, but no CR or LF escaping, and is HTML-encoded where it is
            // used.
            string searchStr = item.SearchString.Replace("\\", "\\\\");
            searchStr = searchStr.Replace("'", "\\'");
            // A precomputed restricted title or description is used as given; otherwise the full
            // text is cut to the session's restricted length.
            var restrictedTitle = item.RestrictedTitle == null ? Globals.StringHelper.GetRestrictedString(item.Title, Globals.CASessionInformation.RestrictedTitleLength) : item.RestrictedTitle;
            var restrictedDescription = item.RestrictedDescription == null ? Globals.StringHelper.GetRestrictedString(item.Description, Globals.CASessionInformation.RestrictedDescriptionLength) : item.RestrictedDescription;
            var desc = item.Description == null ? "" : item.Description;
            // Compact UI puts the description in the tooltip after a blank line, because the
            // description paragraph is left empty in that mode. Quotes become &quot; so the text
            // cannot close the title attribute.
            var fullToolTip = Globals.CASessionInformation.SessionComData.UseCompactUI ? item.Title.Replace("\"", "&quot;") + $"\n\n{desc.Replace("\"", "&quot;")}" : item.Title.Replace("\"", "&quot;");
            var pdfUsageHtml = $@"
                            <div class=""common-item""  itemType=""{item.Type.ToString()}"" itemID=""{WebUtility.HtmlEncode(item.Title)}"" itemSubType=""{item.SubType.ToString()}"">

                                <!-- icon -->
                                {GetIconMarkup(item)}

                                <!-- title -->
                                    <h4 class=""common-title"" 
                                    title=""{fullToolTip}"" ><a onclick=""GetLocalFileContent('{EncodeJsStringAttribute(item.File)}' , {item.PageNumber.ToString()} , '{WebUtility.HtmlEncode(searchStr)}')"" 
                                       href=""javascript:void(0);"" >{BaseHtmlProvider.GetSafeString(restrictedTitle)}</a></h4>

                                <!-- description -->
                                <p class=""common-description"" title=""{desc.Replace("\"", "&quot;")}"">{(Globals.CASessionInformation.SessionComData.UseCompactUI ? "" : (Globals.CASessionInformation.IsDisplayEntire ? BaseHtmlProvider.GetSafeString(item.Description) : BaseHtmlProvider.GetSafeString(restrictedDescription)))}</p>
                                
                                <!-- footer items -->
                                <p class=""common-info"">

                                    <!-- date -->
                                    <img class=""common-logoinfo-img"" 
                                         width=""15px"" 
                                         src=""{ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameFileImage)}"" />

                                    <!-- Location -->

                                    <span class=""common-logoinfo-text"">{WebUtility.HtmlEncode(Path.GetFileNameWithoutExtension(item.File))}</span>
                                </p>

                            </div>
                            ";
            return pdfUsageHtml;
        }
        #endregion
    }
}
