/*
 * Builds complete HTML pages as strings for an embedded browser view. Static properties return
 * stylesheet and script tags whose paths come from ResourceProvider, helper methods emit inline
 * JavaScript, and the document methods join these into a head that GetHTMLDocument or
 * GetKmapHTMLDocument wraps into a page. Content pages group CommonItem objects by type, subtype
 * or course level, reorder the groups with the GetEnforced methods, and render each group as a
 * collapsible panel or a tile row whose item markup comes from Extenstions.ToDefaultHTMLMarkup.
 * Page script reaches the host through window.external, either directly or through the thin
 * wrappers made by GetJSCallbackMarkup. Zoom level, developer mode and feature flags are read from
 * Globals.CASessionInformation while a page is built, so a page must be regenerated to reflect
 * changed settings.
 */
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Business.Plugin;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace Bentley.Connect.Advisor.UI.HtmlProviders
{
    /// <summary>
    /// Holds only static members. The protected helpers, such as GetJSPanelHeightMarkup,
    /// GetContentExpanderMarkup and GetTileMarkup, are reachable from subclasses as well as from
    /// the page builders here.
    /// </summary>
    public class BaseHtmlProvider
    {
        #region Style markups

        /// <summary>
        /// Returns a link tag for an externally hosted web font. Unlike the other resource
        /// properties, this URL is absolute and does not go through ResourceProvider, so the font
        /// only loads when the network is reachable.
        /// </summary>
        public static string CSSOpenSansFont
        {
            get
            {
                return
                @"
                         <link rel=""stylesheet"" type=""text/css"" href=""http://fonts.googleapis.com/css?family=Open+Sans:300italic,400italic,600italic,700italic,400,300,600,700"" />
                ";
            }
        }

        /// <summary>
        /// Each resource property joins ResourceProvider.GetHtmlResourcesPath directly to a
        /// relative file path, so that path must already end with a separator. The getter runs on
        /// every read, so a changed resource path shows up in the next page that is built.
        /// </summary>
        public static string CSSBentleyUILibrary
        {
            get
            {
                return
                @"
                         <link rel=""stylesheet"" type=""text/css"" href=""" + ResourceProvider.GetHtmlResourcesPath + @"BentleyUILibrary1.0.2/css/BentleyUIlibrary.min.css"" />
                        ";
            }
        }

        /// <summary>
        /// Custom stylesheet that goes into most page heads, including the spinner and message
        /// pages. The knowledge map chart page is the one page here that leaves it out.
        /// </summary>
        public static string CSSCustom
        {
            get
            {
                return
                @"
                         <link rel=""stylesheet"" type=""text/css"" href=""" + ResourceProvider.GetHtmlResourcesPath + @"Custom.css"" />
                        ";
            }
        }

        /// <summary>
        /// Stylesheet for the context menu plugin that JSCustomContextMenuJquery loads. The
        /// collapsible and default list pages add it together with GetContextMenuJSMarkup.
        /// </summary>
        public static string CSSContextMenu
        {
            get
            {
                return
                @"
                         <link rel=""stylesheet"" type=""text/css"" href=""" + ResourceProvider.GetHtmlResourcesPath + @"jquery.contextMenu.css"" />
                        ";
            }
        }

        /// <summary>
        /// Bootstrap styles. Pages that use collapse panels or carousel markup pair this with
        /// JSBootstrap, while the flat list and message pages leave it out.
        /// </summary>
        public static string CSSBootstrap
        {
            get
            {
                return
                @"
                         <link rel=""stylesheet"" type=""text/css"" href=""" + ResourceProvider.GetHtmlResourcesPath + @"bootstrap_3.3.7/css/bootstrap.min.css"" />
                        ";
            }
        }

        /// <summary>
        /// Date picker stylesheet, meant to pair with the JSMoment and JSBootstrapDatePicker script
        /// properties.
        /// </summary>
        public static string CSSBootstrapDatePicker
        {
            get
            {
                return
                @"
                         <link rel=""stylesheet"" type=""text/css"" href=""" + ResourceProvider.GetHtmlResourcesPath + @"datepicker/bootstrap-datepicker.min.css"" />
                        ";
            }
        }

        /// <summary>
        /// Returns several absolute stylesheet links to an external service plus one local
        /// stylesheet. The attributes use single quotes, so the verbatim string only needs doubled
        /// quotes where the resource path is spliced in.
        /// </summary>
        public static string CSSYammer
        {
            get
            {
                return
                    @"
                        <link href='https://s0.assets-yammer.com/assets/releases/stable/resources/yam-application.css' rel='stylesheet'>
                        <link href='https://s0.assets-yammer.com/assets/releases/stable/resources/yam-yamkit-ng.css' rel='stylesheet'>
                        <link href='https://s0.assets-yammer.com/assets/releases/stable/resources/yam-feeds.css' rel='stylesheet'>
                        <link href='https://s0.assets-yammer.com/assets/releases/stable/resources/yam-common-ui.css' rel='stylesheet'>
                        <link href='https://s0.assets-yammer.com/assets/releases/stable/resources/yam-workfeed-app.css' rel='stylesheet'>
                        <link href='https://s0.assets-yammer.com/assets/releases/stable/resources/yam-pages.css' rel='stylesheet'>
                        <link href='https://s0.assets-yammer.com/assets/releases/stable/yam-requirejs-home-main.css' rel='stylesheet'>
                        <link rel='stylesheet' href='" + ResourceProvider.GetHtmlResourcesPath + @"Yammer.css' />
                        ";
            }
        }

        /// <summary>
        /// Knowledge map styles, added to the tile pages built by GetKMTileDisplayDocument and
        /// GetWhatsNewTileDisplayDocument.
        /// </summary>
        public static string CSSKMCustom
        {
            get
            {
                return
                    @"
                         <link rel=""stylesheet"" type=""text/css"" href=""" + ResourceProvider.GetHtmlResourcesPath + @"KMStyle.css"" />
                        ";
            }
        }

        /// <summary>
        /// Stylesheet for the org chart plugin that JSJqueryKMOrgChart loads.
        /// GenerateKnowledgeMapChartHtml adds it ahead of CSSCustomStyleKnowledgeMapOrgChart.
        /// </summary>
        public static string CSSCustomKnowledgeMapOrgChart
        {
            get
            {
                return
                @"
                         <link rel=""stylesheet"" type=""text/css"" href=""" + ResourceProvider.GetHtmlResourcesPath + @"jquery.KnowledgeMap.css"" />
                        ";
            }
        }

        /// <summary>
        /// Second chart stylesheet. It follows CSSCustomKnowledgeMapOrgChart in the chart head, so
        /// its rules come later in the cascade and win on equal specificity.
        /// </summary>
        public static string CSSCustomStyleKnowledgeMapOrgChart
        {
            get
            {
                return
                @"
                         <link rel=""stylesheet"" type=""text/css"" href=""" + ResourceProvider.GetHtmlResourcesPath + @"style.KnowledgeMapOrgChart.css"" />
                        ";
            }
        }

        /// <summary>
        /// jQuery script tag. Every inline script in this class uses $, so builders place this tag
        /// ahead of Bootstrap, the plugins and the inline scripts.
        /// </summary>
        public static string JSJquery
        {
            get
            {
                return
                @"
                         <script src=""" + ResourceProvider.GetHtmlResourcesPath + @"jquery_v3.4.1.min.js""></script>
                        ";
            }
        }

        /// <summary>
        /// Emits exactly the same script tag text as JSJquery.
        /// </summary>
        public static string JSContextMenuJquery
        {
            get
            {
                return
                @"
                         <script src=""" + ResourceProvider.GetHtmlResourcesPath + @"jquery_v3.4.1.min.js""></script>
                        ";
            }
        }

        /// <summary>
        /// Context menu plugin that supplies $.contextMenu, used by GetContextMenuJSMarkup and
        /// GetContextMenuHideJSMarkup. It extends jQuery, so it has to follow JSJquery in a head.
        /// </summary>
        public static string JSCustomContextMenuJquery
        {
            get
            {
                return
                @"
                         <script src=""" + ResourceProvider.GetHtmlResourcesPath + @"jquery.contextMenu.js""></script>
                        ";
            }
        }

        /// <summary>
        /// Position helper script, loaded right after the context menu plugin in the collapsible
        /// and default list pages.
        /// </summary>
        public static string JSContextMenuPosition
        {
            get
            {
                return
                @"
                         <script src=""" + ResourceProvider.GetHtmlResourcesPath + @"jquery.ui.position.min.js""></script>
                        ";
            }
        }

        /// <summary>
        /// Bootstrap script that drives the data-toggle="collapse" panel headers and the carousel
        /// markup. It needs jQuery loaded before it.
        /// </summary>
        public static string JSBootstrap
        {
            get
            {
                return
                @"
                         <script src=""" + ResourceProvider.GetHtmlResourcesPath + @"bootstrap_3.3.7/js/bootstrap.min.js""></script>
                        ";
            }
        }

        /// <summary>
        /// Shared page script that the list, message and spinner pages load right after jQuery.
        /// </summary>
        public static string JSCustom
        {
            get
            {
                return
                @"
                         <script src=""" + ResourceProvider.GetHtmlResourcesPath + @"Custom.js""></script>
                        ";
            }
        }

        public static string JSMoment
        {
            get
            {
                return
                @"
                         <script src=""" + ResourceProvider.GetHtmlResourcesPath + @"datepicker/moment.js""></script>
                        ";
            }
        }

        public static string JSBootstrapDatePicker
        {
            get
            {
                return
                @"
                         <script src=""" + ResourceProvider.GetHtmlResourcesPath + @"datepicker/bootstrap-datepicker.min.js""></script>
                        ";
            }
        }

        public static string JSUserTranscript
        {
            get
            {
                return
                @"
                         <script src=""" + ResourceProvider.GetHtmlResourcesPath + @"UserTranscript.js""></script>
                        ";
            }
        }

        public static string JSYammer
        {
            get
            {
                return
                    @"
                        <script src=""" + ResourceProvider.GetHtmlResourcesPath + @"Yammer.js""></script>
                        ";
            }
        }

        /// <summary>
        /// Tile page script. The KM and What's New tile builders append it at the end of the body,
        /// after the tile markup it works on, instead of putting it in the head.
        /// </summary>
        public static string JSKM
        {
            get
            {
                return
                    @"
                        <script src=""" + ResourceProvider.GetHtmlResourcesPath + @"KMIndex.js""></script>
                        ";
            }
        }

        /// <summary>
        /// Org chart plugin that supplies the orgchart jQuery method called by the inline script in
        /// GenerateKnowledgeMapChartHtml. That page places it in the body, after JSJquery.
        /// </summary>
        public static string JSJqueryKMOrgChart
        {
            get
            {
                return
                @"
                         <script src=""" + ResourceProvider.GetHtmlResourcesPath + @"jquery.KnowledgeMap.js""></script>
                        ";
            }
        }

        #endregion Style markups

        #region JavaScript Callback Markup

        /// <summary>
        /// Writes a global JavaScript function that forwards its arguments to the method of the
        /// same name on window.external and swallows any error. For example, ("WriteToFavorite",
        /// ["type", "id"]) yields function WriteToFavorite(type, id), which calls
        /// window.external.WriteToFavorite(type, id). The argument strings become parameter names
        /// verbatim, so they must be valid JavaScript identifiers. A null or empty list yields a
        /// function with no parameters.
        /// </summary>
        public static string GetJSCallbackMarkup(string functionName, List<string> functionArguments = null)
        {
            // Builds a comma-separated parameter list. The counter puts the separator only between
            // names, so three names give "a, b, c" with no trailing comma.
            string strArguments = string.Empty;
            int count = 0;

            if (functionArguments != null)
            {
                foreach (string argument in functionArguments)
                {
                    strArguments += argument;

                    count++;
                    if (count < functionArguments.Count)
                    {
                        strArguments += @", ";
                    }
                }
            }

            // The doubled braces are string.Format escapes for literal braces. {0} appears twice,
            // naming both the page function and the window.external method, and {1} supplies both
            // the parameter list and the call arguments.
            return
            string.Format(
            @"
                                   <script>
                                       function {0}({1})
                                       {{
                                           try
                                           {{
                                               window.external.{0}({1});
                                           }}
                                           catch(err)
                                           {{ }}
                                       }}
                                   </script>
                                   ", functionName, strArguments);
        }


        /// <summary>
        /// Defines SaveExpandOrCollapse(elementID, contenttype), which every panel header's onclick
        /// calls. It finds the collapse element by id and reports to the host where the text "in"
        /// occurs in its class name. That position is -1 when Bootstrap's in class is absent and
        /// zero or more when it is present.
        /// </summary>
        public static string GetJSCollapsableCallbackMarkup()
        {
            string jsString =
            @"
                                   <script>
                                       function SaveExpandOrCollapse(elementID, contenttype)
                                       {
                                           try
                                           {
                                                var panelID = document.getElementById(elementID);
                                               
                                               var foundIndex = panelID.className.search(""in"");
                                               window.external.SaveExpandOrCollapse(foundIndex, contenttype);
                                           }
                                           catch(err)
                                           { }
                                       }
                                   </script>
                                   ";
            return jsString;
        }


        /// <summary>
        /// Emits a script that rescales fonts, icons and margins by the session zoom level, which
        /// is treated as a percentage. Both factors are computed once in C# and spliced into the
        /// script text, so a zoom change only takes effect in a newly generated page.
        /// </summary>
        public static string GetJSZoomLevelModificationMarkup()
        {
            // With a ZoomLevelValue of 120, this gives 1.2, formatted with the invariant culture
            // as "1.20". The invariant culture keeps the decimal point a dot in the JavaScript
            // whatever the user's culture is.
            string zoomLevelMultiplier = (Globals.CASessionInformation.ZoomLevelValue * 0.01).ToString("N", CultureInfo.InvariantCulture);
            // The logo image size scales a 15 pixel base. At 120 it becomes 15 * 120 * 0.01 = 18,
            // written as "18.00" and used as both the width and the height.
            string imageWidth = ((15 * Globals.CASessionInformation.ZoomLevelValue) * 0.01).ToString("N", CultureInfo.InvariantCulture);
            // In the script, UpdateDownloadZoomLevel scales download status text and icons and
            // appends a .dot rule built from 6, 4 and 7 pixel bases. The ready handler scales
            // titles, descriptions, logo text and icons, then calls it. Each block checks that
            // css() returned a value, so missing elements are skipped. Sizes are read from the
            // current computed style and multiplied, so a second run would compound. The overlay's
            // left margin becomes -(40 * 1.2) - 8 = -56, and its top margin scales only the part
            // above 10: (20 - 10) * 1.2 + 10 = 22.
            string jsString =
            @"
                    <script> 

                        function UpdateDownloadZoomLevel () {
                            try {
                                if($("".common-download-status"").css('font-size') != undefined) {
                                    var existingFontSize = $("".common-download-status"").css('font-size').replace('px',''); 
                                    $("".common-download-status"").css('font-size', existingFontSize * " + zoomLevelMultiplier + @"+'px'); 
                                }

                                if($(""img.common-download-status-icon:eq(0)"").css('width') != undefined) {
                                    var width = $(""img.common-download-status-icon:eq(0)"").css('width').replace('px',''); 
                                    $(""img.common-download-status-icon"").css('width', width * " + zoomLevelMultiplier + @"+'px'); 
                                }

                                if($("".loadingdots:eq(0)"").css('width') != undefined) {
                                    var width = 6; 
                                    var marginLeft = 4; 
                                    var marginTop = 7; 

                                    $(""<style>"")
                                        .prop(""type"", ""text/css"")
                                        .html(""\
                                        .dot {\
                                            width: "" + (width * " + zoomLevelMultiplier + @") + ""px;\
                                            height: "" + (width * " + zoomLevelMultiplier + @") + ""px;\
                                            margin-left: "" + (marginLeft * " + zoomLevelMultiplier + @") + ""px;\
                                            margin-top: "" + (marginTop * " + zoomLevelMultiplier + @") + ""px;\
                                        }"")
                                        .appendTo(""head"");
                                }
                            } catch (err) {}
                        }

                        $(document).ready (function () {
                            if($("".common-title"").css('font-size') != undefined) 
                            {
                            var titleFontSize = $("".common-title"").css('font-size').replace('px',''); 
                            $("".common-title"").css('font-size', titleFontSize * " + zoomLevelMultiplier + @"+'px'); 
                            }


                            if($("".common-description"").css('font-size') != undefined) 
                            {
                            var descriptionFontSize = $("".common-description"").css('font-size').replace('px',''); 
                            $("".common-description"").css('font-size', descriptionFontSize * " + zoomLevelMultiplier + @"+'px'); 
                            }  

                            if($("".common-logoinfo-text"").css('font-size') != undefined) 
                            {
                            var logoTextFontSize = $("".common-logoinfo-text"").css('font-size').replace('px',''); 
                            $("".common-logoinfo-text"").css('font-size', logoTextFontSize * " + zoomLevelMultiplier + @"+'px'); 
                            }

                            if($("".common-title-recommend"").css('font-size') != undefined) 
                            {
                            var descriptionFontSize = $("".common-title-recommend"").css('font-size').replace('px',''); 
                            $("".common-title-recommend"").css('font-size', descriptionFontSize * " + zoomLevelMultiplier + @"+'px'); 
                            }  

                            UpdateDownloadZoomLevel ();

                            $("".common-logoinfo-img"").css('width', '" + imageWidth + @"px');
                            $("".common-logoinfo-img"").css('height', '" + imageWidth + @"px');

                            if($(""img.content-icon:eq(0)"").css('width') != undefined) 
                            {
                            var w = $(""img.content-icon:eq(0)"").css('width').replace('px',''); 
                            var leftMargin = (w * " + zoomLevelMultiplier + @") * (-1) - 8;
                            $("".content-icon-overlay"").css ('margin-left', leftMargin + 'px');
                            $(""img.content-icon"").css('width', w * " + zoomLevelMultiplier + @"+'px'); 
                            }

                            if($("".common-title:eq(0)"").css('margin-left') != undefined) 
                            {
                            var titleLeftMargin = $("".common-title"").css('margin-left').replace('px',''); 
                            $("".common-title"").css('margin-left', titleLeftMargin * " + zoomLevelMultiplier + @"+'px'); 
                            }

                            if($(""img.content-icon:eq(0)"").css('margin-bottom') != undefined) 
                            {
                            var bMargin = $(""img.content-icon:eq(0)"").css('margin-bottom').replace('px',''); 
                            $(""img.content-icon"").css('margin-bottom', bMargin * " + zoomLevelMultiplier + @"+'px'); 
                            }

                            if($(""img.content-icon-overlay:eq(0)"").css('margin-top') != undefined) 
                            {
                            var tm = $(""img.content-icon-overlay:eq(0)"").css('margin-top').replace('px',''); 
                            var topMargin =  ((tm - 10 ) * " + zoomLevelMultiplier + @"+ 10);
                            $("".content-icon-overlay"").css ('margin-top', topMargin + 'px');
                            }
                            $("".content-icon-overlay"").css('width', '" + imageWidth + @"px');
                    }); 
                </script>";

            return jsString;
        }
        /// <summary>
        /// Emits a ready handler that sizes every .panel-body so that count panel headings plus the
        /// open body fill the viewport. It adds up the heading font size, the gap between panels,
        /// the heading's top and bottom padding and the panel's top and bottom borders, leaving at
        /// 0 any value it cannot read. It multiplies that sum by count and adds 10. For example, 14
        /// + 5 + 10 + 10 + 1 + 1 = 41, and with three panels that gives 133, so each body gets
        /// calc(100vh - 133px).
        /// </summary>
        protected static string GetJSPanelHeightMarkup(int count)
        {
            string jsString =
            @"
                                   
                                <script type=""text/javascript"">
                                    $(function () {

                                        var fontSize = 0;
                                        var panelMargin = 0;
                                        var panelPaddingTop = 0;
                                        var panelPaddingBottom = 0;
                                        var panelBorderTop = 0;
                                        var panelBorderBottom = 0;

                                        if($('.panel-heading-style').css('font-size') != undefined) {
	                                        fontSize = parseInt($('.panel-heading-style').css('font-size'));		
                                        }

                                        if($('.panel-group .panel+.panel').css('margin-top') != undefined) {
	                                        panelMargin = parseInt($('.panel-group .panel+.panel').css('margin-top'));
                                        }

                                        if($('.panel-heading-style').css('padding-top') != undefined) {
	                                        panelPaddingTop = parseInt($('.panel-heading-style').css('padding-top'));	
                                        }		

                                        if($('.panel-heading-style').css('padding-bottom') != undefined) {
	                                        panelPaddingBottom = parseInt($('.panel-heading-style').css('padding-bottom'));
                                        }

                                        if($('.panel').css('border-top-width') != undefined) {
	                                        panelBorderTop = parseInt($('.panel').css('border-top-width'));
                                        }

                                        if($('.panel').css('border-bottom-width') != undefined) {
	                                        panelBorderBottom = parseInt($('.panel').css('border-bottom-width'));
                                        }

                                        var temp = (fontSize + panelMargin + panelPaddingTop + panelPaddingBottom + panelBorderTop + panelBorderBottom);

                                        var height = ( temp * " + count.ToString() + @"+ 10 );
                                        $('.panel-body').css({ 'height': 'calc(100vh - '+height+'px)' });
                                    });
                                </script>
                                   
                                   ";
            return jsString;
        }
        #endregion JavaScript Callback Markup

        #region HTML Document

        /// <summary>
        /// Wraps head and body into a full page through string.Format: {0} is the head, {1} the
        /// body class, {2} the body markup and {3} extra body attributes, with doubled braces
        /// escaping the onerror function. Only the template is parsed, so braces inside head or
        /// body need no escaping. The X-UA-Compatible meta requests IE 9 document mode,
        /// window.onerror silences script errors, and the body cancels drag-over. Outside developer
        /// mode, {3} returns false from contextmenu and dragstart, which blocks the browser's own
        /// right-click menu and dragging; in developer mode it is empty.
        /// </summary>
        public static string GetHTMLDocument(string head, string body, string bodyClass)
        {
            return
                string.Format(
                @"
                                   <!-- saved from url=(0014)about:internet -->
                                   <html>
                                       <head>
                                           <!--<meta http-equiv=""Content-Type"" content=""text/html; charset=unicode"" />-->
                                           <meta http-equiv=""X-UA-Compatible"" content=""IE=9"" >

                                           <script>
                                               window.onerror = function(message, url, lineNumber) 
                                               {{
                                               //ignore script errors
                                               }}
                                           </script>

                                           {0}
                                      </head>
                                       <body ondragover='window.event.returnValue=false;' class='{1}' {3}>
                                           {2}
                                       </body>
                                   </html>
                                   ", head, bodyClass, body, Globals.CASessionInformation.IsDeveloperMode ? "" : "oncontextmenu=\"return false\" ondragstart=\"return false\""
                );
        }

        /// <summary>
        /// Identical to GetHTMLDocument except that the X-UA-Compatible meta requests IE 11
        /// document mode.
        /// </summary>
        public static string GetHTMLDocumentIE11(string head, string body, string bodyClass)
        {
            return
                string.Format(
                @"
                                   <!-- saved from url=(0014)about:internet -->
                                   <html>
                                       <head>
                                           <!--<meta http-equiv=""Content-Type"" content=""text/html; charset=unicode"" />-->
                                           <meta http-equiv=""X-UA-Compatible"" content=""IE=11"" >

                                           <script>
                                               window.onerror = function(message, url, lineNumber) 
                                               {{
                                               //ignore script errors
                                               }}
                                           </script>

                                           {0}
                                      </head>
                                       <body ondragover='window.event.returnValue=false;' class='{1}' {3}>
                                           {2}
                                       </body>
                                   </html>
                                   ", head, bodyClass, body, Globals.CASessionInformation.IsDeveloperMode ? "" : "oncontextmenu=\"return false\" ondragstart=\"return false\""
                );
        }


        /// <summary>
        /// Page wrapper for the knowledge map and tile pages. Unlike GetHTMLDocument, it puts the
        /// {3} developer-mode attributes on both the html and body elements, and it always cancels
        /// dragstart, dragenter, dragover and drop on the html element. Callers replace the exact
        /// text content="IE=9" in its output with IE=10, so rewording that meta here would make
        /// their Replace calls match nothing.
        /// </summary>
        public static string GetKmapHTMLDocument(string head, string body, string bodyClass)
        {
            return
                string.Format(
                @"
                                   <!-- saved from url=(0014)about:internet -->
                                   <html {3} onDragStart=""return false;"" ondragenter=""return false;"" ondragover=""return false;"" ondrop=""return false;"">
                                   <head>
                                           <!--<meta http-equiv=""Content-Type"" content=""text/html; charset=unicode"" />-->
                                           <meta http-equiv=""X-UA-Compatible"" content=""IE=9"" >

                                           <script>
                                               window.onerror = function(message, url, lineNumber) 
                                               {{
                                               //ignore script errors
                                               }}
                                           </script>

                                           {0}
                                      </head>
                                       <body class='{1}' {3}>
                                           {2}
                                       </body>
                                   </html>
                                   ", head, bodyClass, body, Globals.CASessionInformation.IsDeveloperMode ? "" : "oncontextmenu=\"return false\" ondragstart=\"return false\""
                );
        }
        #endregion HTML Document

        #region HTML Document with Content
        // Specify the content type order
        public static List<ContentType> GetEnforcedContentOrder(List<ContentType> contentTypes)
        {
            // Each type that is present is removed and reinserted at index 0, so the type handled
            // last ends up first. The resulting order is LearningPath, KnowledgeMap,
            // Technical__Documentation, ProprietaryWebLink, YammerFeed, Training, Communities,
            // Feed, Video, ConnectedAsset, ConnectedProject, Events, ProductDocumentation, News,
            // then any other types in their incoming order. The list is reordered in place and the
            // same instance is returned, and a null list throws at the first Contains. To place a
            // new type, add its block after every type that should come after it.
            if (contentTypes.Contains(ContentType.News))
            {
                contentTypes.Remove(ContentType.News);
                contentTypes.Insert(0, ContentType.News);
            }
            if (contentTypes.Contains(ContentType.ProductDocumentation))
            {
                contentTypes.Remove(ContentType.ProductDocumentation);
                contentTypes.Insert(0, ContentType.ProductDocumentation);
            }

            if (contentTypes.Contains(ContentType.Events))
            {
                contentTypes.Remove(ContentType.Events);
                contentTypes.Insert(0, ContentType.Events);
            }

            if (contentTypes.Contains(ContentType.ConnectedProject))
            {
                contentTypes.Remove(ContentType.ConnectedProject);
                contentTypes.Insert(0, ContentType.ConnectedProject);
            }

            if (contentTypes.Contains(ContentType.ConnectedAsset))
            {
                contentTypes.Remove(ContentType.ConnectedAsset);
                contentTypes.Insert(0, ContentType.ConnectedAsset);
            }

            if (contentTypes.Contains(ContentType.Video))
            {
                contentTypes.Remove(ContentType.Video);
                contentTypes.Insert(0, ContentType.Video);
            }

            if (contentTypes.Contains(ContentType.Feed))
            {
                contentTypes.Remove(ContentType.Feed);
                contentTypes.Insert(0, ContentType.Feed);
            }

            if (contentTypes.Contains(ContentType.Communities))
            {
                contentTypes.Remove(ContentType.Communities);
                contentTypes.Insert(0, ContentType.Communities);
            }

            if (contentTypes.Contains(ContentType.Training))
            {
                contentTypes.Remove(ContentType.Training);
                contentTypes.Insert(0, ContentType.Training);
            }

            if (contentTypes.Contains(ContentType.YammerFeed))
            {
                contentTypes.Remove(ContentType.YammerFeed);
                contentTypes.Insert(0, ContentType.YammerFeed);
            }

            if (contentTypes.Contains(ContentType.ProprietaryWebLink))
            {
                contentTypes.Remove(ContentType.ProprietaryWebLink);
                contentTypes.Insert(0, ContentType.ProprietaryWebLink);
            }

            if (contentTypes.Contains(ContentType.Technical__Documentation))
            {
                contentTypes.Remove(ContentType.Technical__Documentation);
                contentTypes.Insert(0, ContentType.Technical__Documentation);
            }

            if (contentTypes.Contains(ContentType.KnowledgeMap))
            {
                contentTypes.Remove(ContentType.KnowledgeMap);
                contentTypes.Insert(0, ContentType.KnowledgeMap);
            }

            if (contentTypes.Contains(ContentType.LearningPath))
            {
                contentTypes.Remove(ContentType.LearningPath);
                contentTypes.Insert(0, ContentType.LearningPath);
            }

            return contentTypes;
        }

        // Specify the content subtype order for Favorites
        public static List<ContentSubType> GetEnforcedContentOrderFavorite(List<ContentSubType> contentTypes)
        {
            // Uses the same move-to-front scheme as GetEnforcedContentOrder. With all four
            // present, the result is Feature_Favorite, Feature_OngoingTraining,
            // Feature_RecommendedByOthers, Feature_Suggestions, followed by any other subtypes in
            // their incoming order.
            if (contentTypes.Contains(ContentSubType.Feature_Suggestions))
            {
                contentTypes.Remove(ContentSubType.Feature_Suggestions);
                contentTypes.Insert(0, ContentSubType.Feature_Suggestions);
            }
            if (contentTypes.Contains(ContentSubType.Feature_RecommendedByOthers))
            {
                contentTypes.Remove(ContentSubType.Feature_RecommendedByOthers);
                contentTypes.Insert(0, ContentSubType.Feature_RecommendedByOthers);
            }

            if (contentTypes.Contains(ContentSubType.Feature_OngoingTraining))
            {
                contentTypes.Remove(ContentSubType.Feature_OngoingTraining);
                contentTypes.Insert(0, ContentSubType.Feature_OngoingTraining);
            }

            if (contentTypes.Contains(ContentSubType.Feature_Favorite))
            {
                contentTypes.Remove(ContentSubType.Feature_Favorite);
                contentTypes.Insert(0, ContentSubType.Feature_Favorite);
            }
            return contentTypes;
        }



        // Specify the KnownMap Training level order
        public static List<string> GetEnforcedCourseLevelOrder(List<string> contentTypes)
        {
            // Course levels are plain strings matched by exact, case-sensitive equality, so
            // "advanced" would not be moved. The result order is NA, Quickstart, Beginner,
            // Fundamental, Intermediate, Advanced, then any other values, including a null level,
            // in their incoming order. Remove drops only the first match, which is enough because
            // the caller passes a Distinct list.
            if (contentTypes.Contains("Advanced"))
            {
                contentTypes.Remove("Advanced");
                contentTypes.Insert(0, "Advanced");
            }

            if (contentTypes.Contains("Intermediate"))
            {
                contentTypes.Remove("Intermediate");
                contentTypes.Insert(0, "Intermediate");
            }

            if (contentTypes.Contains("Fundamental"))
            {
                contentTypes.Remove("Fundamental");
                contentTypes.Insert(0, "Fundamental");
            }

            if (contentTypes.Contains("Beginner"))
            {
                contentTypes.Remove("Beginner");
                contentTypes.Insert(0, "Beginner");
            }

            if (contentTypes.Contains("Quickstart"))
            {
                contentTypes.Remove("Quickstart");
                contentTypes.Insert(0, "Quickstart");
            }


            if (contentTypes.Contains("NA"))
            {
                contentTypes.Remove("NA");
                contentTypes.Insert(0, "NA");
            }
            return contentTypes;
        }

        // Specify the content type order for What's New
        public static List<ContentType> GetEnforcedContentTypeOrderForWhatsNew(List<ContentType> contentTypes)
        {
            // Gives the What's New tiles the order Communities, Feed, Training, Events, Video,
            // News, then any other types in their incoming order. Like the other ordering methods,
            // it changes the given list in place.
            if (contentTypes.Contains(ContentType.News))
            {
                contentTypes.Remove(ContentType.News);
                contentTypes.Insert(0, ContentType.News);
            }
            if (contentTypes.Contains(ContentType.Video))
            {
                contentTypes.Remove(ContentType.Video);
                contentTypes.Insert(0, ContentType.Video);
            }
            if (contentTypes.Contains(ContentType.Events))
            {
                contentTypes.Remove(ContentType.Events);
                contentTypes.Insert(0, ContentType.Events);
            }

            if (contentTypes.Contains(ContentType.Training))
            {
                contentTypes.Remove(ContentType.Training);
                contentTypes.Insert(0, ContentType.Training);
            }

            if (contentTypes.Contains(ContentType.Feed))
            {
                contentTypes.Remove(ContentType.Feed);
                contentTypes.Insert(0, ContentType.Feed);
            }

            if (contentTypes.Contains(ContentType.Communities))
            {
                contentTypes.Remove(ContentType.Communities);
                contentTypes.Insert(0, ContentType.Communities);
            }
            return contentTypes;
        }


        /// <summary>
        /// Builds the grouped result page, with one Bootstrap collapse panel per distinct item type
        /// in GetEnforcedContentOrder order, each titled with its item count. ExpandContentType
        /// names the panel that is rendered open. Null, or a type that has no items, leaves every
        /// panel collapsed. An empty itemsList produces a page with an empty panel group.
        /// </summary>
        public static string GetCollapsableResultDocument(List<CommonItem> itemsList, ContentType? ExpandContentType = null)
        {
            // Get the distinct list of content types
            List<ContentType> contentTypes = itemsList.Select(item => item.Type).Distinct().ToList();

            // Enforce the Content Type Order
            contentTypes = GetEnforcedContentOrder(contentTypes);

            // Order matters in this head. Stylesheets come first, then jQuery ahead of Bootstrap,
            // the custom script and the context menu plugins. After those come the host wrappers
            // that item markup and menus call, and last the scripts that run on document ready.
            // GetJSPanelHeightMarkup receives the number of panels so that each body leaves room
            // for every heading.
            string head =
                CSSOpenSansFont +
                CSSBootstrap +
                CSSBentleyUILibrary +
                CSSCustom +
                CSSContextMenu +
                JSJquery +
                JSBootstrap +
                JSCustom +
                JSCustomContextMenuJquery +
                JSContextMenuPosition +
                GetJSCallbackMarkup("GetVideo", new List<string> { "videoUrlOrId", "type", "subType", "filetype" }) +
                GetJSCallbackMarkup("GetRSSFeed", new List<string> { "url", "guid", "itemID", "type", "itemSubType" }) +
                GetJSCallbackMarkup("WriteToFavorite", new List<string> { "type", "id" }) +
                GetJSCallbackMarkup("RemoveFavorite", new List<string> { "type", "id" }) +
                GetJSCallbackMarkup("WriteToRecommendList", new List<string> { "type", "id" }) +
                GetJSCallbackMarkup("RemoveRecommendedItem", new List<string> { "type", "id" }) +
                GetJSCallbackMarkup("OpenEventsUrl", new List<string> { "url", "itemID", "type", "itemSubType" }) +
                GetJSCallbackMarkup("OpenProjectUrl", new List<string> { "projectid", "type", "itemSubType" }) +
                GetJSCallbackMarkup("OpenAssetUrl", new List<string> { "assetid", "type", "itemSubType" }) +
                GetJSCallbackMarkup("GetLiveContent", new List<string> { "url", "type", "itemSubType" }) +
                GetJSCallbackMarkup("GetLocalFileContent", new List<string> { "filePath", "pageNumber", "searchString" }) +
                GetJSCallbackMarkup("GetCHMContent", new List<string> { "url", "topic" }) +
                GetJSCallbackMarkup("GetUserData", new List<string> { "uniqueId", "type", "subtype", "filetype" }) +
                GetJSCallbackMarkup("GetYammerData", new List<string> { "url", "itemID", "type", "itemSubType" }) +
                GetJSCallbackMarkup("GetKnowledgeMap", new List<string> { "Id", "title" }) +
                GetJSCallbackMarkup("GetLearningPath", new List<string> { "Id", "title" }) +
                GetJSForRecommendRedDotHide() +
                GetJSCollapsableCallbackMarkup() +
                GetJSPanelHeightMarkup(contentTypes.Count) +
                GetContextMenuHideJSMarkup() +
                GetContextMenuJSMarkup() +
                GetJSZoomLevelModificationMarkup();

            // Panel markup is appended in enforced type order, so the page shows panels in exactly
            // the order of contentTypes.
            string strContentMarkup = string.Empty;

            foreach (ContentType type in contentTypes)
            {
                // The enum name is the default title. The chain below swaps in a resource or
                // organization-specific title for some types, and types it does not list, such as
                // KnowledgeMap, keep the enum name.
                string panelTitle = type.ToString();

                // This type's items, in their incoming order, are what the panel body renders and
                // what its count reports.
                var considerList = itemsList.Where(item => item.Type == type).ToList();

                if (type == ContentType.Communities ||
                    type == ContentType.Feed ||
                    type == ContentType.Training ||
                    type == ContentType.Video ||
                    type == ContentType.Events)
                {
                    panelTitle = type.ToString();
                }
                else if (type == ContentType.News)
                {
                    panelTitle = Bentley.Connect.SmartAdvisor.UI.Properties.Resources.TextBentleyNews;
                }
                else if (type == ContentType.ProductDocumentation)
                {
                    panelTitle =
                    Bentley.Connect.SmartAdvisor.UI.Properties.Resources.TextProductDocumentation;
                }
                else if (type == ContentType.ProprietaryWebLink)
                {
                    // ProprietaryWebLink and YammerFeed panels take their titles from the plugin
                    // host's organization values rather than from resources.
                    panelTitle = PluginHostProviderCA.OrgData;
                }
                else if (type == ContentType.YammerFeed)
                {
                    panelTitle = PluginHostProviderCA.OrgSocialChannel;
                }
                else if (type == ContentType.ConnectedProject)
                {
                    panelTitle = Bentley.Connect.SmartAdvisor.UI.Properties.Resources.TextConnectedProject;
                }
                else if (type == ContentType.ConnectedAsset)
                {
                    panelTitle = Bentley.Connect.SmartAdvisor.UI.Properties.Resources.TextConnectedAsset;
                }

                // The " (n)" suffix is required. GetContentExpanderMarkup cuts the title at its
                // first '(' to build the element id, and String.Remove throws when IndexOf finds
                // none and returns -1.
                panelTitle += " (" + considerList.Count().ToString() + ")";

                // The tooltip goes into the header span's Title attribute. Communities and Feed
                // share one text, and any type not named below falls back to a general content
                // tooltip.
                string panelToolTip = string.Empty;

                if (type == ContentType.Communities)
                {
                    panelToolTip = Bentley.Connect.SmartAdvisor.UI.Properties.Resources.CommunitiesPanelToolTip;
                }
                else if (type == ContentType.Feed)
                {
                    panelToolTip = Bentley.Connect.SmartAdvisor.UI.Properties.Resources.CommunitiesPanelToolTip;
                }
                else if (type == ContentType.Training)
                {
                    panelToolTip = Bentley.Connect.SmartAdvisor.UI.Properties.Resources.LearnPanelToolTip;
                }
                else if (type == ContentType.Video)
                {
                    panelToolTip = Bentley.Connect.SmartAdvisor.UI.Properties.Resources.YouTubePanelToolTip;
                }
                else if (type == ContentType.Events)
                {
                    panelToolTip = Bentley.Connect.SmartAdvisor.UI.Properties.Resources.EventsPanelToolTip;
                }
                else if (type == ContentType.News)
                {
                    panelToolTip = Bentley.Connect.SmartAdvisor.UI.Properties.Resources.NewsPanelToolTip;
                }
                else if (type == ContentType.ProductDocumentation)
                {
                    panelToolTip = Bentley.Connect.SmartAdvisor.UI.Properties.Resources.ProductDocumentationToolTip;
                }
                else if (type == ContentType.ProprietaryWebLink)
                {
                    panelToolTip = Bentley.Connect.SmartAdvisor.UI.Properties.Resources.ProprietaryContentToolTip;
                }
                else if (type == ContentType.YammerFeed)
                {
                    panelToolTip = Bentley.Connect.SmartAdvisor.UI.Properties.Resources.YammerContentToolTip;
                }
                else if (type == ContentType.ConnectedProject)
                {
                    panelToolTip = Bentley.Connect.SmartAdvisor.UI.Properties.Resources.ConnectedProjectTooltip;
                }
                else if (type == ContentType.ConnectedAsset)
                {
                    panelToolTip = Bentley.Connect.SmartAdvisor.UI.Properties.Resources.ConnectedAssetTooltip;
                }
                else
                {
                    panelToolTip = Bentley.Connect.SmartAdvisor.UI.Properties.Resources.ContentToolTip;
                }

                // Only ProprietaryWebLink panels can get the red dot. The check scans the whole
                // itemsList, not just this panel's items, for a StatusForRecommend exactly equal
                // to "not viewed", compared case-sensitively.
                bool isRedDot = false;

                if (type == ContentType.ProprietaryWebLink)
                {
                    var result = itemsList.Where(item => !String.IsNullOrEmpty(item.StatusForRecommend) && item.StatusForRecommend.Equals("not viewed")).FirstOrDefault();
                    if (result != null)
                    {
                        isRedDot = true;
                    }
                }

                // type == ExpandContentType compares against the nullable value, so only the
                // requested panel starts expanded, and no panel does when it is null.
                strContentMarkup += GetContentExpanderMarkup(considerList, panelTitle, type == ExpandContentType, isRedDot, panelToolTip);
            }

            // Every panel header names this panel group's id as its data-parent, which lets
            // Bootstrap close the other open panels when one opens.
            string strDocumentBody =
                        @"
                            <div class=""list-container"" >
                                <div class=""panel-group"" id=""BentleyPostPanel"" >" + strContentMarkup + @"</div>    
                            </div>
                           ";

            return GetHTMLDocument(head, strDocumentBody, "body-fix");
        }

        /// <summary>
        /// Favorites-tab version of GetCollapsableResultDocument. It groups by SubType instead of
        /// Type, orders with GetEnforcedContentOrderFavorite and renders each panel through
        /// GetContentExpanderMarkupFavorite. A subtype only gets a panel when its session feature
        /// flag and its channel setting are both on; any other subtype is dropped. Pass null as
        /// ExpandSubContentType to leave every panel collapsed.
        /// </summary>
        public static string GetCollapsableResultDocumentFavorite(List<CommonItem> itemsList, ContentSubType? ExpandSubContentType)
        {
            // Get the distinct list of content types
            List<ContentSubType> contentTypes = itemsList.Select(item => item.SubType).Distinct().ToList();

            // Enforce the Content Type Order
            contentTypes = GetEnforcedContentOrderFavorite(contentTypes);

            // Uses the same head as the collapsible result page, so both pages give item markup
            // and menus the same set of host callbacks.
            string head =
                CSSOpenSansFont +
                CSSBootstrap +
                CSSBentleyUILibrary +
                CSSCustom +
                CSSContextMenu +
                JSJquery +
                JSBootstrap +
                JSCustom +
                JSCustomContextMenuJquery +
                JSContextMenuPosition +
                GetJSCallbackMarkup("GetVideo", new List<string> { "videoUrlOrId", "type", "subType", "filetype" }) +
                GetJSCallbackMarkup("GetRSSFeed", new List<string> { "url", "guid", "itemID", "type", "itemSubType" }) +
                GetJSCallbackMarkup("WriteToFavorite", new List<string> { "type", "id" }) +
                GetJSCallbackMarkup("RemoveFavorite", new List<string> { "type", "id" }) +
                GetJSCallbackMarkup("WriteToRecommendList", new List<string> { "type", "id" }) +
                GetJSCallbackMarkup("RemoveRecommendedItem", new List<string> { "type", "id" }) +
                GetJSCallbackMarkup("OpenEventsUrl", new List<string> { "url", "itemID", "type", "itemSubType" }) +
                GetJSCallbackMarkup("OpenProjectUrl", new List<string> { "projectid", "type", "itemSubType" }) +
                GetJSCallbackMarkup("OpenAssetUrl", new List<string> { "assetid", "type", "itemSubType" }) +
                GetJSCallbackMarkup("GetLiveContent", new List<string> { "url", "type", "itemSubType" }) +
                GetJSCallbackMarkup("GetLocalFileContent", new List<string> { "filePath", "pageNumber", "searchString" }) +
                GetJSCallbackMarkup("GetCHMContent", new List<string> { "url", "topic" }) +
                GetJSCallbackMarkup("GetUserData", new List<string> { "uniqueId", "type", "subtype", "filetype" }) +
                GetJSCallbackMarkup("GetYammerData", new List<string> { "url", "itemID", "type", "itemSubType" }) +
                GetJSCallbackMarkup("GetKnowledgeMap", new List<string> { "Id", "title" }) +
                GetJSCallbackMarkup("GetLearningPath", new List<string> { "Id", "title" }) +
                GetJSForRecommendRedDotHide() +
                GetJSCollapsableCallbackMarkup() +
                GetJSPanelHeightMarkup(contentTypes.Count) +
                GetContextMenuHideJSMarkup() +
                GetContextMenuJSMarkup() +
                GetJSZoomLevelModificationMarkup();

            string strContentMarkup = string.Empty;



            foreach (ContentSubType type in contentTypes)
            {
                // isRedDot and notViewedCount are reset for each subtype, and only the
                // Feature_RecommendedByOthers branch sets them.
                bool isRedDot = false;

                var considerList = itemsList.Where(item => item.SubType == type).ToList();
                // An empty title marks the subtype as hidden, and the check before rendering
                // relies on that.
                string panelTitle = string.Empty;

                string notViewedCount = "";

                // Each branch needs three things to be true at build time: the session feature
                // flag, the matching channel setting in SessionComData, and the subtype itself.
                if (Globals.CASessionInformation.IsEnabledFavorites && Globals.CASessionInformation.SessionComData.ShowFavoritesChannel && type == ContentSubType.Feature_Favorite)
                {
                    panelTitle = Bentley.Connect.SmartAdvisor.UI.Properties.Resources.Feature_Favorite;
                }
                else if (Globals.CASessionInformation.IsEnabledOngoingTrainings && Globals.CASessionInformation.SessionComData.ShowMyOngoingTrainingsChannel && type == ContentSubType.Feature_OngoingTraining)
                {
                    panelTitle = Bentley.Connect.SmartAdvisor.UI.Properties.Resources.Feature_OngoingTraining;
                }
                else if (Globals.CASessionInformation.IsEnabledRecommendedToOthers && Globals.CASessionInformation.SessionComData.ShowRecommendedToOthersChannel && type == ContentSubType.Feature_RecommendedByOthers)
                {
                    panelTitle = Bentley.Connect.SmartAdvisor.UI.Properties.Resources.Feature_RecommendedByOthers;
                    // Counts the recommended-by-others items still marked "not viewed". The badge
                    // shows 1 to 9 as the number and more than 9 as "9+", and 0 leaves the panel
                    // without a red dot. For example, 12 unseen items give "9+".
                    int isNotViewed = itemsList.Where(item => item.SubType == ContentSubType.Feature_RecommendedByOthers && !String.IsNullOrEmpty(item.StatusForRecommend) && item.StatusForRecommend.Equals("not viewed")).Count();
                    if (isNotViewed > 0 && isNotViewed <= 9)
                    {
                        notViewedCount = isNotViewed.ToString();
                        isRedDot = true;
                    }
                    else if (isNotViewed > 9)
                    {
                        notViewedCount = "9+";
                        isRedDot = true;
                    }
                }
                else if (Globals.CASessionInformation.IsEnabledMySuggestions && Globals.CASessionInformation.SessionComData.ShowMySuggestionsChannel && type == ContentSubType.Feature_Suggestions)
                {
                    panelTitle = Bentley.Connect.SmartAdvisor.UI.Properties.Resources.Feature_Suggestions;
                }

                // Tooltips are picked by subtype alone, so they are set even for subtypes that end
                // up hidden. Unlisted subtypes get the general content tooltip.
                string panelToolTip = string.Empty;

                if (type == ContentSubType.Feature_RecommendedByOthers)
                {
                    panelToolTip = Bentley.Connect.SmartAdvisor.UI.Properties.Resources.RecommendedbyOthersPanelToolTip;
                }
                else if (type == ContentSubType.Feature_Suggestions)
                {
                    panelToolTip = Bentley.Connect.SmartAdvisor.UI.Properties.Resources.SuggestedTrainingsPanelToolTip;
                }
                else if (type == ContentSubType.Feature_OngoingTraining)
                {
                    panelToolTip = Bentley.Connect.SmartAdvisor.UI.Properties.Resources.OngoingTrainingsPanelToolTip;
                }
                else if (type == ContentSubType.Feature_Favorite)
                {
                    panelToolTip = Bentley.Connect.SmartAdvisor.UI.Properties.Resources.MyFavoritesPanelToolTip;
                }
                else
                {
                    panelToolTip = Bentley.Connect.SmartAdvisor.UI.Properties.Resources.ContentToolTip;
                }

                // Hidden subtypes add no markup. Shown ones get the " (n)" suffix, which the
                // expander needs to cut the element id from the title.
                if (!String.IsNullOrEmpty(panelTitle))
                {
                    panelTitle += " (" + considerList.Count().ToString() + ")";
                    strContentMarkup += GetContentExpanderMarkupFavorite(isRedDot, considerList, panelTitle, notViewedCount, type == ExpandSubContentType, panelToolTip);
                }
            }


            string strDocumentBody =
                        @"
                            <div class=""list-container"" >
                                <div class=""panel-group"" id=""BentleyPostPanel"" >" + strContentMarkup + @"</div>    
                            </div>
                           ";

            return GetHTMLDocument(head, strDocumentBody, "body-fix");
        }
        #endregion HTML Document with Content

        #region HTML Document with Default Display

        /// <summary>
        /// Create HTML with Header is not configured in GetBentleyPost 
        /// </summary>
        /// <param name="itemsList"></param>
        /// <returns></returns>
        public static string GetDefaultDisplayDocument(List<CommonItem> itemsList)
        {
            // Head for the flat, ungrouped list. It has no Bootstrap, panel height script or
            // collapse callback because the items are not placed in panels. The host wrappers and
            // context menu scripts match those on the grouped pages, so item markup behaves the
            // same on both.
            string head =
                CSSOpenSansFont +
                CSSBentleyUILibrary +
                CSSCustom +
                CSSContextMenu +
                JSJquery +
                JSCustom +
                JSContextMenuJquery +
                JSCustomContextMenuJquery +
                JSContextMenuPosition +
                GetJSCallbackMarkup("GetVideo", new List<string> { "videoUrlOrId", "type", "subType", "filetype" }) +
                GetJSCallbackMarkup("GetRSSFeed", new List<string> { "url", "guid", "itemID", "type", "itemSubType" }) +
                GetJSCallbackMarkup("WriteToFavorite", new List<string> { "type", "id" }) +
                GetJSCallbackMarkup("RemoveFavorite", new List<string> { "type", "id" }) +
                GetJSCallbackMarkup("WriteToRecommendList", new List<string> { "type", "id" }) +
                GetJSCallbackMarkup("RemoveRecommendedItem", new List<string> { "type", "id" }) +
                GetJSCallbackMarkup("GetLiveContent", new List<string> { "url", "type", "itemSubType" }) +
                GetJSCallbackMarkup("OpenEventsUrl", new List<string> { "url", "itemID", "type", "itemSubType" }) +
                GetJSCallbackMarkup("OpenProjectUrl", new List<string> { "projectid", "type", "itemSubType" }) +
                GetJSCallbackMarkup("OpenAssetUrl", new List<string> { "assetid", "type", "itemSubType" }) +
                GetJSCallbackMarkup("GetLocalFileContent", new List<string> { "filePath", "pageNumber", "searchString" }) +
                GetJSCallbackMarkup("GetCHMContent", new List<string> { "url", "topic" }) +
                GetJSCallbackMarkup("GetUserData", new List<string> { "uniqueId", "type", "subtype", "filetype" }) +
                GetJSCallbackMarkup("GetYammerData", new List<string> { "url", "itemID", "type", "itemSubType" }) +
                GetJSCallbackMarkup("GetKnowledgeMap", new List<string> { "Id", "title" }) +
                GetJSCallbackMarkup("GetLearningPath", new List<string> { "Id", "title" }) +
                GetJSForRecommendRedDotHide() +
                GetContextMenuHideJSMarkup() +
                GetContextMenuJSMarkup() +
                GetJSZoomLevelModificationMarkup();
           
            // Create Plain HTML
            string strContent = string.Empty;
            // Each item is cast to dynamic, so the ToDefaultHTMLMarkup overload is chosen at run
            // time from the item's actual class. An item with no applicable overload throws a
            // RuntimeBinderException while the page is being built.
            foreach (CommonItem item in itemsList)
            {
                strContent += Extenstions.ToDefaultHTMLMarkup((dynamic)item);
            }

            // The item markup goes straight into list-container with no panel wrapper, which is
            // why this page needs no panel height script.
            string strDocumentBody =
                        @"
                            <div class=""list-container"" >" + strContent + @"</div>
                            ";

            return GetHTMLDocument(head, strDocumentBody, "body-fix");
        }

        #endregion HTML Document

        //Javascript for Remove red dot
        public static string GetJSForRecommendRedDotHide()
        {
            // Emits a ready handler on the title links in .common-item headings. A click clears
            // the badgeCompleted id from the heading and from its first child, calling
            // window.external.DecrementOrDisableRedDot once per cleared flag. It then counts the
            // titles still flagged in the same .type-items-content. If any remain, the panel's
            // data-badge becomes that count, or "9+" above 9, and the handler returns, leaving the
            // panel flag in place. Only when none remain is badgeCompletedForPanel cleared and the
            // host told once more. For example, clicking one of three flagged items makes the
            // badge show 2.
            string jsString =
            @"<script>
                            $(document).ready(function() {
			                $("".common-item h4 a"").on(""click"", function(event) {
                        try
                        {
                            var parentH4=$(this).parent();
                            // Clear the flag from item. 
                            if ( $(parentH4).attr('id') === ""badgeCompleted"" )
                            {
                                $(parentH4).attr('id','');
                                window.external.DecrementOrDisableRedDot();
                             }
                             var spanbadge = $(parentH4).children().first();
                            // Clear the flag from item. 
                            if ( $(spanbadge).attr('id') === ""badgeCompleted"" )
                            {
                                $(spanbadge).attr('id','')
                                window.external.DecrementOrDisableRedDot();
                             }
                // Clear the flag from category.
                var headingContent = $(parentH4).closest("".type-items-content"")
                    var childTitles = headingContent.find("".common-title"");
                var hasBadge = false;
                var count = 0;
					$.each(childTitles, function(key, value) {
                    if ( value.id === ""badgeCompleted"" )
                        {
                            count = count + 1;
                        }
                    });
                if( count > 0)
                    {
                        var currentHeadingContent = $(parentH4).closest("".type-items-content"");
                        var currentPanelHeading = currentHeadingContent.prev();
						var currentNotViewedCount = currentPanelHeading[0].getAttribute('data-badge') - 1;
						if(count > 9)
						{
							currentPanelHeading[0].setAttribute('data-badge', '9+');
						}
						else
						{
						currentPanelHeading[0].setAttribute('data-badge', count.toString());
						}
                        hasBadge = true;
                        return false;
                        }
                if ( hasBadge === false )
                    {
                    var panelHeading = headingContent.prev();

                    if ( panelHeading.length > 0 &&
                        panelHeading[0].id === ""badgeCompletedForPanel"" )
                        {
                        panelHeading[0].id = """";
                        window.external.DecrementOrDisableRedDot();
                        }
                    }

                }
            catch ( err ) { }
            });
        });
    </script>";
            return jsString;
        }

        /// <summary>
        /// Hides any open context menu when the page window loses focus, and needs the context menu
        /// plugin loaded. Assigning onchange before its declaration works because JavaScript hoists
        /// function declarations.
        /// </summary>
        public static string GetContextMenuHideJSMarkup()
        {
            string jsString = null;
            jsString =
            @"
                                   <script type=""text/javascript"">
                                        window.onblur = onchange;
                                        function onchange(evt) {
                                        if (evt.type === ""blur"")
                                        {
                                        $("".context-menu-root"").contextMenu(""hide"");
                                        }
                                        }
                                   </script>";
            return jsString;
        }

        /// <summary>
        /// Builds the $.contextMenu setup for .common-item elements and picks the menu from the tab
        /// selected in the main window at build time. The Favorites tab gets Remove, Favorite,
        /// Recommend and RemoveRecommend, each enabled or disabled per item from its itemSubType or
        /// itemtype attribute. Other tabs get only Favorite and Recommend. Whether favorites are
        /// enabled is written into the script as a literal true or false, so the menu keeps the
        /// settings from the moment the page was built.
        /// </summary>
        public static string GetContextMenuJSMarkup()
        {
            string jsString = null;
            // Requires the main window to exist with a ConnectAdvisorViewModel as its DataContext,
            // otherwise the cast or the member access throws. A null GetSelectedFeature throws at
            // the Equals call below.
            string TabName = ((UI.ViewModels.ConnectAdvisorViewModel)(UIController.ConnectAdvisorMainWindow.connectAdvisor.DataContext)).GetSelectedFeature;

            if (TabName.Equals(SmartAdvisor.UI.Properties.Constants.Feature_Favorite))
            {
                // The callback repeats the subtype and type checks of the disabled functions
                // before calling the host wrappers WriteToFavorite, RemoveFavorite,
                // WriteToRecommendList or RemoveRecommendedItem, which the page head must define.
                // Recommend's disabled function returns nothing for any type other than
                // ProductDocumentation, and that falsy result leaves the item enabled. Resource
                // strings are spliced in as the menu item names inside double quotes.
                jsString =
               @"
                                   <script type=""text/javascript"">
                                       $(function() {
                                        $.contextMenu({
                                            selector: '.common-item', 
                                            callback: function(key, options) {
                                                var itemInfo =  $(this).attr(""itemtype"");
                                                itemInfo+=  "" ""
                                                itemInfo+= $(this).attr(""itemID"")
                                                window.console && console.log(itemInfo); 
                                                var itemSubType = $(this).attr(""itemSubType"");
                                                var itemtype = $(this).attr(""itemtype"");
                                                var itemID = $(this).attr(""itemID"");
                                                if( key == ""Remove"" && itemSubType == ""MyFavorites"")
                                                    RemoveFavorite(itemtype,itemID);
                                                else if( key == ""Favorite"" && itemSubType != ""MyFavorites"")
                                                    WriteToFavorite(itemtype,itemID);
                                                else if ( key == ""Recommend"" && itemtype != ""ProductDocumentation"")
                                                    WriteToRecommendList(itemtype, itemID);
                                                else if ( key == ""RemoveRecommend"" && itemSubType == ""RecommendByOthers"")
                                                    RemoveRecommendedItem(itemtype, itemID);
                                            },
                                            items: {
                                                ""Remove"": {name: """ + Bentley.Connect.SmartAdvisor.UI.Properties.Resources.RemoveFromFavorites +
                                                             @""", 
                                                             disabled: function(key, opt)
                                                                    {
															                    var itemSubType = $(this).attr(""itemSubType"");
                                                                    if ( itemSubType == ""MyFavorites"" )
                                                                    return false;
                                                                    else
                                                                    return true;
                                                                    }
                                                                },
                                                ""Favorite"": {name: """ + Bentley.Connect.SmartAdvisor.UI.Properties.Resources.AddToFavorites +
                                                                @""", 
                                                                disabled: function(key, opt)
                                                                    {
                                                                    var itemSubType = $(this).attr(""itemSubType"") 
                                                                    if ( itemSubType == ""MyFavorites"")
                                                                    return true;
                                                                    else
                                                                        {
                                                                        return " + ((Globals.CASessionInformation.IsEnabledFavorites && Globals.CASessionInformation.SessionComData.ShowFavoritesChannel) ? "false" : "true") + @";
                                                                        }
                                                                    }
                                                                },
                                                ""Recommend"": {name: """ + Bentley.Connect.SmartAdvisor.UI.Properties.Resources.AddToRecommendList +
                                                                @""", 
                                                                disabled: function(key, opt)
                                                                    {
															                    var itemtype = $(this).attr(""itemtype"");
                                                                    if ( itemtype == ""ProductDocumentation"" )
                                                                    return true;
                                                                    }
                                                                },
                                                ""RemoveRecommend"": {name: """ + Bentley.Connect.SmartAdvisor.UI.Properties.Resources.RemoveFromRecommended +
                                                                @""", 
                                                                disabled: function(key, opt)
                                                                    {
                                                                    var itemSubType = $(this).attr(""itemSubType"") 
                                                                    if ( itemSubType == ""RecommendByOthers"")
                                                                    return false;
                                                                    else
                                                                    return true;
                                                                    }
                                                                }
                                            }
                                        });
                                    });
                                </script>";
            }
            else
            {
                // Menu for the other tabs. Favorite is disabled for every item or for none,
                // depending on the session flag, and Recommend is disabled only for
                // ProductDocumentation items. The callback logs the item type and id when a
                // console is available.
                jsString =
               @"
                                   <script type=""text/javascript"">
                                       $(function() {
                                        $.contextMenu({
                                            selector: '.common-item', 
                                            callback: function(key, options) {
                                                var itemInfo =  $(this).attr(""itemtype"");
                                                itemInfo+=  "" ""
                                                itemInfo+= $(this).attr(""itemID"")
                                                window.console && console.log(itemInfo) ; 
                                                var itemtype = $(this).attr(""itemtype"");
                                                var itemID = $(this).attr(""itemID"");
                                                if( key == ""Favorite"")
                                                    WriteToFavorite(itemtype,itemID);
                                                else if ( key == ""Recommend"" && itemtype != ""ProductDocumentation"")
                                                    WriteToRecommendList(itemtype, itemID);
                                            },
                                            
                                            items: {
                                                ""Favorite"": {name: """ + Bentley.Connect.SmartAdvisor.UI.Properties.Resources.AddToFavorites +
                                                                @""",
                                                                disabled: " + ((Globals.CASessionInformation.IsEnabledFavorites && Globals.CASessionInformation.SessionComData.ShowFavoritesChannel) ? "false" : "true") + @"
                                                              },
                                                ""Recommend"": {name: """ + Bentley.Connect.SmartAdvisor.UI.Properties.Resources.AddToRecommendList +
                                                                @""",
                                                                disabled: function(key, opt)
                                                                    {
                                                                    var itemtype = $(this).attr(""itemtype"");
                                                                    if ( itemtype == ""ProductDocumentation"" )
                                                                    return true;
                                                                    }
                                                                }
                                            }
                                        });
                                    });
                                </script>";
            }
            return jsString;
        }



        /// <summary>
        /// Emits a ready script that shortens each .common-description whose HTML is longer than
        /// minDescriptionLength characters, skipping those with the news class. The first
        /// minDescriptionLength characters stay visible, followed by an ellipsis and a show-more
        /// link. The rest goes into a hidden span with a show-less link, and the two links toggle
        /// each other. For example, with 150 and a 200-character description, 150 characters show
        /// and 50 are hidden. The length counts HTML source characters, not visible text.
        /// </summary>
        public static string GetExapandableDescriptionJSMarkup(int minDescriptionLength)
        {
            string jsString =
            @"
            <script>
                $(function()
                { /* to make sure the script runs after page load */
                    $('.common-description').each(function(event) 
                    { /* select all divs with the common-description class */
                        var max_length = " + minDescriptionLength.ToString() + @"; /* set the max content length before a read more link will be added */
        
                        if($(this).html().length > max_length)
                        { 
                            // ignore if its a news item.
                            if ($(this).hasClass(""news""))
                            {
                                return true;
                            }
                            /* check for content length */
                            var short_content     = $(this).html().substr(0,max_length); /* split the content in two parts */
                            var long_content    = $(this).html().substr(max_length);
            
                            $(this).html(short_content+ 
                                     '... <a href=""#"" class=""read_more"">" + Bentley.Connect.SmartAdvisor.UI.Properties.Resources.ShowMore + @"</a>'+
                                     '<span class=""more_text"" style=""display:none;"">'+long_content+' <a href=""#"" class=""read_less"">" + Bentley.Connect.SmartAdvisor.UI.Properties.Resources.ShowLess + @"</a>'+'</span>'); /* Alter the html to allow the read more functionality */

                            $(this).find('a.read_more').click(function(event) 
                            { /* find the a.read_more element within the new html and bind the following code to it */
                                event.preventDefault(); /* prevent the a from changing the url */
                                $(this).hide(); /* hide the read more button */
                                $(this).parents('.common-description').find('.more_text').show(); /* show the .more_text span */
                                $(this).parents('.common-description').find('a.read_less').show();
                            });
            
                            $(this).find('a.read_less').click(function(event) 
                            { /* find the a.read_more element within the new html and bind the following code to it */
                                event.preventDefault(); /* prevent the a from changing the url */
                                $(this).hide(); /* hide the read more button */
                                $(this).parents('.common-description').find('a.read_more').show();
                                $(this).parents('.common-description').find('.more_text').hide(); /* show the .more_text span */
                            });
                        }
                    });
                });
            </script>
                    ";
            return jsString;
        }




        #region Content Expander Markup

        /// <summary>
        /// Get the content expander markup
        /// </summary>
        /// <param name="itemsList"></param>
        /// <param name="itemName"></param>
        /// <param name="isExpanded"></param>
        /// <returns></returns>
        protected static string GetContentExpanderMarkup(List<CommonItem> itemsList, string itemName, bool isExpanded = false, bool isRedDot = false, string panelToolTip = "")
        {
            // itemName must contain '('. The id is the text before the first '(' with spaces and
            // dots removed, prefixed with Link, so "Product Documentation (4)" gives
            // LinkProductDocumentation. The id ties the header link's href to the collapse div,
            // and SaveExpandOrCollapse looks it up.
            int itemNameCount = itemName.IndexOf('(');
            string tempNodeName = "Link" + itemName.Remove(itemNameCount).Replace(" ", String.Empty).Replace(".", String.Empty);

            string anyInfo = String.Empty;
            // Item markup comes from the ToDefaultHTMLMarkup overload chosen at run time for each
            // item's class, the same way GetDefaultDisplayDocument renders items.
            foreach (CommonItem item in itemsList)
            {
                anyInfo += Extenstions.ToDefaultHTMLMarkup((dynamic)item);
            }

            // A collapsed header gets Bootstrap's collapsed class and its body lacks in; an
            // expanded one is the reverse and also shows the collapse arrow icon.
            // itemsList[0].Type feeds SaveExpandOrCollapse, so the list must not be empty, which
            // holds for panels built from the items' own types. A red dot adds
            // id=badgeCompletedForPanel and a data-badge attribute with no value, which the
            // red-dot script later updates or clears.
            string strPanelMarkup =
                        @"
                            <div class=""panel panel-default"" >
                                <div class=""panel-heading-style panel-heading " + (isExpanded ? "" : "collapsed") + @"""" + (isRedDot ? "id=badgeCompletedForPanel" + @" " + "data-badge=" : "")+@">
                                    <h4 class=""panel-title"" >
                                        <a class=""expander-header "" 
                                           data-toggle=""collapse"" 
                                           data-parent=""#BentleyPostPanel"" 
                                           href=""#" + tempNodeName + @""" onclick=""SaveExpandOrCollapse('" + tempNodeName + @"', '" + (itemsList[0].Type) + @"')"">
                                            <img class=""expander-icon pointer"" 
                                                 data-toggle=""collapse"" 
                                                 data-parent=""#BentleyPostPanel"" src='" + ResourceProvider.GetResourcesPathFromFileName(isExpanded ? ResourceProvider.FileNameArrowCollapse : ResourceProvider.FileNameArrowExpand) + @"'/>  <span class=""expander-header-text"" Title=""" + panelToolTip + @""" >" + itemName + @"</span> 
                                        </a>
                                    </h4>
                                </div>  
                                <div id=""" + tempNodeName + @""" 
                                     class=""type-items-content panel-collapse collapse " + (isExpanded ? "in" : "") + @""" >
                                    <div class=""panel-body"" >" + anyInfo + @"</div>
                                </div>
                            </div>
                        ";

            return strPanelMarkup;
        }

        /// <summary>
        /// Get the content expander markup for My Favorites
        /// </summary>
        /// <param name="itemsList"></param>
        /// <param name="itemName"></param>
        /// <param name="isRedDot"></param>
        /// <param name="notViewedCount"></param>
        /// <param name="isExpanded"></param>
        /// <returns></returns>
        protected static string GetContentExpanderMarkupFavorite(bool isRedDot, List<CommonItem> itemsList, string itemName, string notViewedCount = "", bool isExpanded = false, string panelToolTip = "")
        {
            // Uses the same id scheme as GetContentExpanderMarkup but also removes slashes, so a
            // title such as "A/B (3)" yields LinkAB.
            int itemNameCount = itemName.IndexOf('(');
            string tempNodeName = "Link" + itemName.Remove(itemNameCount).Replace(" ", String.Empty).Replace(".", String.Empty).Replace("/", String.Empty);

            string anyInfo = String.Empty;
            foreach (CommonItem item in itemsList)
            {
                anyInfo += Extenstions.ToDefaultHTMLMarkup((dynamic)item);
            }

            // Differs from GetContentExpanderMarkup in two places. The badge carries
            // notViewedCount as its data-badge value, and SaveExpandOrCollapse receives
            // itemsList[0].SubType, so the list must not be empty.
            string strPanelMarkup =
                        @"
                            <div class=""panel panel-default"" >
                                <div class=""panel-heading-style panel-heading " + (isExpanded ? "" : "collapsed") + @"""" + (isRedDot ? "id=badgeCompletedForPanel" + @" " + "data-badge= "+notViewedCount : "") + @">
                                    <h4 class=""panel-title"" >
                                        <a class=""expander-header "" 
                                           data-toggle=""collapse"" 
                                           data-parent=""#BentleyPostPanel"" 
                                           href=""#" + tempNodeName + @""" onclick=""SaveExpandOrCollapse('" + tempNodeName + @"', '" + (itemsList[0].SubType) + @"')"">
                                            <img class=""expander-icon pointer"" 
                                                 data-toggle=""collapse"" 
                                                 data-parent=""#BentleyPostPanel"" src='" + ResourceProvider.GetResourcesPathFromFileName(isExpanded ? ResourceProvider.FileNameArrowCollapse : ResourceProvider.FileNameArrowExpand) + @"'/>  <span class=""expander-header-text"" Title=""" + panelToolTip + @""" >" + itemName + @"</span> 
                                        </a>
                                    </h4>
                                </div>  
                                <div id=""" + tempNodeName + @""" 
                                     class=""type-items-content panel-collapse collapse " + (isExpanded ? "in" : "") + @""" >
                                    <div class=""panel-body"" >" + anyInfo + @"</div>
                                </div>
                            </div>
                        ";

            return strPanelMarkup;
        }

        #endregion Content Expander Markup

        #region HTML Document without search results

        /// <summary>
        /// Minimal page that shows a centered image, located through ResourceProvider by file name,
        /// while content loads. Its head has only the custom stylesheet, jQuery and the custom
        /// script.
        /// </summary>
        public static string GetSpinnerDocument(string fileName)
        {
            string strDocumentBody =
                        @"
                           <div class=""list-container"">
                                <div id=""spinner"" 
                                     style=""text-align:center;"" >
                                    <img src=""" + ResourceProvider.GetResourcesPathFromFileName(fileName) + @""" 
                                         align=""middle"" 
                                         style=""margin-top:0px;"" >
                                </div>
                            </div>
                            ";

            return GetHTMLDocument(CSSCustom + JSJquery + JSCustom, strDocumentBody, "body-fix");
        }

        /// <summary>
        /// This and the message pages below share one light head (font, UI library, custom styles
        /// and scripts) and show a single centered message taken from resources.
        /// </summary>
        public static string GetNoNetworkDocument()
        {
            string head =
                        CSSOpenSansFont +
                        CSSBentleyUILibrary +
                        CSSCustom +
                        JSJquery +
                        JSCustom;

            string strDocumentBody =
            @"
                            <div class=""list-container"" >
                                <h4 class=""text-centered"" >" + Bentley.Connect.SmartAdvisor.UI.Properties.Resources.NoConnectInfo + @"</h4>
                            </div>
                            ";

            return GetHTMLDocument(head, strDocumentBody, "body-fix");
        }

        /// <summary>
        /// The search text is HTML-encoded before it fills the resource's first format placeholder,
        /// so any markup the user typed shows up as text.
        /// </summary>
        public static string GetNoSearchResultsDocument(string searchString)
        {
            string head =
                        CSSOpenSansFont +
                        CSSBentleyUILibrary +
                        CSSCustom +
                        JSJquery +
                        JSCustom;

            string strDocumentBody =
                        @"
                            <div class=""list-container"" >
                                <div class=""spacer"" >" + string.Format(Bentley.Connect.SmartAdvisor.UI.Properties.Resources.NoSearchResultFound, System.Web.HttpUtility.HtmlEncode(searchString)) + @"</div>
                            </div>
                            ";

            return GetHTMLDocument(head, strDocumentBody, "body-fix");
        }

        /// <summary>
        /// Status page shown while a search runs. It displays the resource text followed by the
        /// HTML-encoded search string in double quotes.
        /// </summary>
        public static string SearchingResult(string searchString)
        {
            string head =
                        CSSOpenSansFont +
                        CSSBentleyUILibrary +
                        CSSCustom +
                        JSJquery +
                        JSCustom;

            string strDocumentBody =
                        @"
                            <div class=""list-container"" >
                                <div class=""spacer"" >" + Bentley.Connect.SmartAdvisor.UI.Properties.Resources.Search_StatusBar_Text + @" """ + System.Web.HttpUtility.HtmlEncode(searchString) + @"""</div>
                            </div>
                            ";

            return GetHTMLDocument(head, strDocumentBody, "body-fix");
        }

        /// <summary>
        /// Message page for results that have no information to show, built on the shared light
        /// head.
        /// </summary>
        public static string GetNoResultInfoDocument()
        {
            string head =
                        CSSOpenSansFont +
                        CSSBentleyUILibrary +
                        CSSCustom +
                        JSJquery +
                        JSCustom;

            string strDocumentBody =
                        @"
                            <div class=""list-container"" >
                                <div class=""spacer"" >" + Bentley.Connect.SmartAdvisor.UI.Properties.Resources.NoResultInfo + @"</div>
                            </div>
                            ";

            return GetHTMLDocument(head, strDocumentBody, "body-fix");
        }

        /// <summary>
        /// Message page for when there are no new feeds, built on the shared light head.
        /// </summary>
        public static string GetNoNewFeedsDocument()
        {
            string head =
                        CSSOpenSansFont +
                        CSSBentleyUILibrary +
                        CSSCustom +
                        JSJquery +
                        JSCustom;

            string strDocumentBody =
                        @"
                            <div class=""list-container"" >
                                <div class=""spacer"" >" + Bentley.Connect.SmartAdvisor.UI.Properties.Resources.NoNewFeeds + @"</div>
                            </div>
                            ";

            return GetHTMLDocument(head, strDocumentBody, "body-fix");
        }

        /// <summary>
        /// Message page for when every content filter is switched off, so nothing can be listed.
        /// </summary>
        public static string GetNoDocumentsWhenContentFiltersOff()
        {
            string head =
                        CSSOpenSansFont +
                        CSSBentleyUILibrary +
                        CSSCustom +
                        JSJquery +
                        JSCustom;

            string strDocumentBody =
                        @"
                            <div class=""list-container"" >
                                <div class=""spacer"" >" + Bentley.Connect.SmartAdvisor.UI.Properties.Resources.NoContentVisible + @"</div>
                            </div>
                            ";

            return GetHTMLDocument(head, strDocumentBody, "body-fix");
        }

        /// <summary>
        /// string.Format with no arguments still parses the resource as a format string, so any
        /// literal brace in the resource text has to be doubled.
        /// </summary>
        public static string GetNoFavoritesDocument()
        {
            string head =
                        CSSOpenSansFont +
                        CSSBentleyUILibrary +
                        CSSCustom +
                        JSJquery +
                        JSCustom;

            string strDocumentBody =
                        @"
                            <div class=""list-container"" >
                                <div class=""spacer"" >" + string.Format(Bentley.Connect.SmartAdvisor.UI.Properties.Resources.NoFavoriteFound) + @"</div>
                            </div>
                            ";

            return GetHTMLDocument(head, strDocumentBody, "body-fix");
        }

        /// <summary>
        /// Placeholder page for an empty recommendations tab. Like the favorites message, it passes
        /// its resource through string.Format.
        /// </summary>
        public static string GetNoRecommendationsTabDocument()
        {
            string head =
                        CSSOpenSansFont +
                        CSSBentleyUILibrary +
                        CSSCustom +
                        JSJquery +
                        JSCustom;

            string strDocumentBody =
                        @"
                            <div class=""list-container"" >
                                <div class=""spacer"" >" + string.Format(Bentley.Connect.SmartAdvisor.UI.Properties.Resources.NoRecommendationsTabDocument) + @"</div>
                            </div>
                            ";

            return GetHTMLDocument(head, strDocumentBody, "body-fix");
        }

        public static string GetNoContextualDocument()
        {

            string head =
                        CSSOpenSansFont +
                        CSSBentleyUILibrary +
                        CSSCustom +
                        JSJquery +
                        JSCustom;

            // Slot {0} is the session product name, or a generic resource phrase when that name is
            // null or empty. Slot {1} is two line breaks, so the resource text decides where the
            // break goes.
            string context_documentblank = string.Format(Bentley.Connect.SmartAdvisor.UI.Properties.Resources.NoContextualFound,
                (!string.IsNullOrEmpty(Globals.CASessionInformation.ProductName) ? Globals.CASessionInformation.ProductName : Bentley.Connect.SmartAdvisor.UI.Properties.Resources.YourProduct), "<br><br>");

            string strDocumentBody =
                        @"
                            <div class=""list-container"" >
                                <div class=""spacer"" >" + context_documentblank + @"</div>
                            </div>
                            ";

            return GetHTMLDocument(head, strDocumentBody, "body-fix");
        }

        /// <summary>
        /// Description page for the favorites tab. The resource goes through string.Format with no
        /// arguments, so its braces must be doubled.
        /// </summary>
        public static string GetFavoritesTabDesciptionDocument()
        {
            string head =
                        CSSOpenSansFont +
                        CSSBentleyUILibrary +
                        CSSCustom +
                        JSJquery +
                        JSCustom;

            string favorites_documentblank = string.Format(Bentley.Connect.SmartAdvisor.UI.Properties.Resources.FavoritesTabDesciption);

            string strDocumentBody =
                        @"
                            <div class=""list-container"" >
                                <div class=""spacer"" >" + favorites_documentblank + @"</div>
                            </div>
                            ";

            return GetHTMLDocument(head, strDocumentBody, "body-fix");
        }

        /// <summary>
        /// Turns null into an empty string; any non-empty value comes back as the same instance.
        /// </summary>
        public static string GetSafeString(string inputString)
        {
            if (!String.IsNullOrEmpty(inputString))
            {
                return inputString;
            }
            return String.Empty;
        }

        /// <summary>
        /// HTML-encodes text for insertion into markup. Null or empty input returns an empty string
        /// without calling the encoder.
        /// </summary>
        public static string GetHtmlEncodedString(string inputString)
        {
            if (!String.IsNullOrEmpty(inputString))
            {
                return System.Web.HttpUtility.HtmlEncode(inputString);
            }
            return String.Empty;
        }

        /// <summary>
        /// Uses the video-container-white body class instead of body-fix, like
        /// GetRestrictedContentDocument, and adds Bootstrap styles to the light head.
        /// </summary>
        public static string GetContactSupportDocument()
        {
            string head =
                        CSSOpenSansFont +
                        CSSBootstrap +
                        CSSBentleyUILibrary +
                        CSSCustom +
                        JSJquery +
                        JSCustom;

            string strDocumentBody =
                        @"
                            <div>
                                <h4 class=""text-centered"" >" + Bentley.Connect.SmartAdvisor.UI.Properties.Resources.ContactBentleySupportTeam + @"</h4>
                            </div> 
                            ";

            return GetHTMLDocument(head, strDocumentBody, "video-container-white");
        }

        /// <summary>
        /// Adds a parameterless ExpandCollapseModulesPlaylist wrapper to the head, so the
        /// restricted-content page can still call that host method.
        /// </summary>
        public static string GetRestrictedContentDocument()
        {
            string head =
                        CSSOpenSansFont +
                        CSSBootstrap +
                        CSSBentleyUILibrary +
                        CSSCustom +
                        JSJquery +
                        JSCustom +
                        GetJSCallbackMarkup("ExpandCollapseModulesPlaylist", null);

            string strDocumentBody =
                        @"
                            <div>
                                <h4 class=""text-centered"" >" + Bentley.Connect.SmartAdvisor.UI.Properties.Resources.RestrictedContent + @"</h4>
                                
                            </div> 
                            ";

            return GetHTMLDocument(head, strDocumentBody, "video-container-white");
        }

        /// <summary>
        /// GetFloatLeftDiv and GetRightAlignDiv each open a div that the caller must close with
        /// EndDiv.
        /// </summary>
        public static string GetFloatLeftDiv()
        {
            return " <div class='div-float-left'> ";
        }

        public static string GetRightAlignDiv()
        {
            return " <div class='div-right-align'> ";
        }
        public static string EndDiv()
        {
            return " </div> ";
        }

        #endregion

        /// <summary>
        /// Message page for a video that could not be loaded, built on the same light head as the
        /// other message pages.
        /// </summary>
        public static string GetUnableToLoadVideoMessage()
        {
            string head =
                        CSSOpenSansFont +
                        CSSBentleyUILibrary +
                        CSSCustom +
                        JSJquery +
                        JSCustom;

            string strDocumentBody =
            @"
                            <div class=""list-container"" >
                                <h4 class=""text-centered"" >" + Bentley.Connect.SmartAdvisor.UI.Properties.Resources.UnableToLoadVideo + @"</h4>
                            </div>
                            ";

            return GetHTMLDocument(head, strDocumentBody, "body-fix");
        }

        #region KM HTML Document with Content
        /// <summary>
        /// Builds the knowledge map tile page. Items are grouped by CourseLevel, the groups are
        /// ordered by GetEnforcedCourseLevelOrder, and GetTileMarkup renders one titled row per
        /// level. Items with a null level form their own group, which the loop gives the
        /// Fundamental heading.
        /// </summary>
        public static string GetKMTileDisplayDocument(List<CommonItem> itemsList)
        {
            // Get the distinct list of course levels
            List<string> coursLevelLists = itemsList.Select(item => item.CourseLevel).Distinct().ToList();

            // Enforce the course level order
            if (coursLevelLists != null)
            {
                // Reorders the level list in place. The null check passes for any list that ToList
                // returns.
                coursLevelLists = GetEnforcedCourseLevelOrder(coursLevelLists);
            }

            // The head adds a three-argument GetKnowledgeMap wrapper (Id, title, feature) for tile
            // clicks. jQuery comes before Bootstrap, which the carousel markup depends on.
            string head =
                CSSOpenSansFont +
                CSSBootstrap +
                CSSBentleyUILibrary +
                JSJquery +
                JSBootstrap +
                CSSCustom +
                CSSKMCustom +
                GetJSCallbackMarkup("GetKnowledgeMap", new List<string> { "Id", "title","feature" }) ;

            string strContentMarkup = string.Empty;

            // Each level's items keep their incoming order, and the first of them is rendered as
            // the first tile.
            foreach (string courseLevel in coursLevelLists)
            {
                var considerList = itemsList.Where(item => item.CourseLevel == courseLevel).ToList();
                strContentMarkup += GetTileMarkup(considerList, courseLevel ?? "Fundamental");
            }

            // JSKM is appended after the tile container, so its script tag comes after the markup
            // it works on.
            string strDocumentBody =
                        @"
                            <div class=""container"">" + strContentMarkup + @"</div>" +
                            JSKM;

            string strDocumentHtml = GetKmapHTMLDocument(head, strDocumentBody, "body-fix");
            // Raises the document mode to IE 10 by replacing the exact meta text that
            // GetKmapHTMLDocument emits.
            strDocumentHtml = strDocumentHtml.Replace("content=\"IE=9\"", "content=\"IE=10\"");
            return strDocumentHtml;
        }
        #endregion HTML Document with Content

        #region KM HTML Document with Content
        /// <summary>
        /// Builds the What's New tile page. Items are grouped by content type in
        /// GetEnforcedContentTypeOrderForWhatsNew order, GetTileMarkupWhatsNew renders one row per
        /// type, and tile clicks reach the host through the GetWhatsNewItem wrapper.
        /// </summary>
        public static string GetWhatsNewTileDisplayDocument(List<CommonItem> itemsList)
        {
            // Get the distinct list of content types
            List<ContentType> contentTypes = itemsList.Select(item => item.Type).Distinct().ToList();

            // Enforce the Content Type Order
            if (contentTypes != null)
            {
                contentTypes = GetEnforcedContentTypeOrderForWhatsNew(contentTypes);
            }

            string head =
                CSSOpenSansFont +
                CSSBootstrap +
                CSSBentleyUILibrary +
                JSJquery +
                JSBootstrap +
                CSSCustom +
                CSSKMCustom +
                GetJSCallbackMarkup("GetWhatsNewItem", new List<string> { "Id", "type" });
            string strContentMarkup = string.Empty;

            foreach (ContentType type in contentTypes)
            {
                var considerList = itemsList.Where(item => item.Type == type).ToList();
                // The type is passed as its enum name, which GetTileMarkupWhatsNew compares with
                // enum names to choose the heading and the icon.
                strContentMarkup += GetTileMarkupWhatsNew(considerList, type.ToString());
            }

            string strDocumentBody =
                        @"
                            <div class=""container"">" + strContentMarkup + @"</div>" +
                            JSKM;

            // Uses the same wrapper and the same IE 10 meta replacement as the KM tile page.
            string strDocumentHtml = GetKmapHTMLDocument(head, strDocumentBody, "body-fix");
            strDocumentHtml = strDocumentHtml.Replace("content=\"IE=9\"", "content=\"IE=10\"");
            return strDocumentHtml;
        }
        #endregion HTML Document with Content

        // KM Tile Markup
        protected static string GetTileMarkup(List<CommonItem> itemsList, string courseLevel)
        {
            // Renders one course level as a heading followed by a bordered row. With more than
            // four items, the tiles sit inside a carousel-inner wrapper and the prev and next
            // arrows are live. With four or fewer, the tiles go straight into the carousel div and
            // both arrows carry the isDisabled class. For example, five items take the first
            // branch and four take the second.
            string anyInfo = string.Empty;
            string strTileMarkup = string.Empty;
            int tilecount = 0;
            foreach (CommonItem item in itemsList)
            {
                // tilecount is 0 only for the first item, so only that call passes true as the
                // extra argument.
                anyInfo += Extenstions.ToDefaultHTMLMarkup((dynamic)item, tilecount != 0 ? false : true);
                tilecount++;
            }

            if (itemsList.Count > 4)
            {
                // The carousel id is carousel plus the course level, and the arrow links target it
                // through href. Each level on a page therefore needs a distinct name that works
                // inside an id.
                strTileMarkup =
                        @"
                           <div class=""row"">
                              <div class=""col-md-12"">
                                <h3 style = ""font-weight: bold;"">" + courseLevel + @" </h3>
                              </div>
                           </div>
                           <div class=""row"" style=""border: 0.5px solid; border-color:#D8D8D8; padding: 1px; border-radius:12px;"">
                                <div class=""col-md-12"">
                                    <div class=""carousel carousel-showmanymoveone slide"" id=""carousel" + courseLevel + @""">
                                        <div class=""carousel-inner"">" + anyInfo + @"
                                         </div>
                                    <!--button class=""btn carousel-control left""  href=""#carousel" + courseLevel + @""" data-slide=""prev""><</button>
                                    <button class=""btn carousel-control right""  href=""#carousel" + courseLevel + @""" data-slide=""next"">></button-->
                                    <a class=""left carousel-control"" href=""#carousel" + courseLevel + @""" data-slide=""prev"" >
                                       <!--img class=""carousel-custom-icon"" src='" + ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameChevronLeft) + @"'/-->
                                        <div class=""carousel-custom-icon"" disabled> < </div>
			            </a>
                                    <a class=""right carousel-control"" href=""#carousel" + courseLevel + @""" data-slide=""next"">  
			                 <!--img class=""carousel-custom-icon"" src='" + ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameChevronRight) + @"'/-->
                                        <div class=""carousel-custom-icon"" disabled> > </div>
			            </a>
                                    </div>
                                </div>
                            </div>";
            }
            else
            {
                strTileMarkup =
                        @"
                           <div class=""row"">
                              <div class=""col-md-12"">
                                <h3 style = ""font-weight: bold;"">" + courseLevel + @" </h3>
                              </div>
                           </div>
                           <div class=""row"" style=""border: 0.5px solid; padding: 1px; border-color:#D8D8D8; border-radius:12px;"">
                                <div class=""col-md-12"">
                                    <div class=""carousel carousel-showmanymoveone slide"" id=""carousel" + courseLevel + @"""" + @">" + anyInfo + @"  
                                   
                                    <a class=""left carousel-control"" href=""#carousel" + courseLevel + @""" data-slide=""prev"">
                                        <!--img class=""carousel-custom-icon"" src='" + ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameChevronLeft) + @"'/-->
                                        <div class=""carousel-custom-icon isDisabled"" disabled> < </div>
			            </a>
                                    <a class=""right carousel-control"" href=""#carousel" + courseLevel + @""" data-slide=""next"">  
			                <!--img class=""carousel-custom-icon"" src='" + ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameChevronRight) + @"'/-->
                                        <div class=""carousel-custom-icon isDisabled"" disabled> > </div>
			            </a>

                                    <!--img class=""left carousel-control isDisabled"" style=""height: 40px; width: 30px; top:50px;"" src='" + ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameChevronLeft) + @"'/>
                                    <img class=""right carousel-control isDisabled"" style=""height: 40px; width: 30px; top:50px;"" src='" + ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameChevronRight) + @"'/-->
                                    </div>
                                </div>
                            </div>";
            }

            return strTileMarkup;
        }

        // Whats New Tile Markup
        protected static string GetTileMarkupWhatsNew(List<CommonItem> itemsList, string type)
        {
            // Works like GetTileMarkup, except that the items go directly into the row with no
            // carousel. ToDefaultHTMLMarkup also gets a third argument, true, for every item.
            string anyInfo = string.Empty;
            string strTileMarkup = string.Empty;
            int tilecount = 0;
            foreach (CommonItem item in itemsList)
            {
                anyInfo += Extenstions.ToDefaultHTMLMarkup((dynamic)item, tilecount != 0 ? false : true, true);
                tilecount++;
            }
            string panelTitle = string.Empty;
            // News gets a fixed brand prefix in its heading; every other type uses the name it was
            // given.
            if (type.Equals(ContentType.News.ToString()))
            {
                panelTitle = "Bentley " + type;
            }
            else
            {
                panelTitle = type;
            }
            // The icon is chosen by type. News and Events share one image, and a type with no case
            // here, such as ConnectedProject, gets an empty src.
            string panelTitleIcon = "";

            if (type.Equals(ContentType.Communities.ToString()))
            {
                panelTitleIcon = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameCommunities);
            }
            else if (type.Equals(ContentType.News.ToString()))
            {
                panelTitleIcon = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameBentley);
            }
            else if (type.Equals(ContentType.Events.ToString()))
            {
                panelTitleIcon = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameBentley);
            }
            else if (type.Equals(ContentType.Training.ToString()))
            {
                panelTitleIcon = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameLearn);
            }
            else if (type.Equals(ContentType.Video.ToString()))
            {
                panelTitleIcon = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameYouTube);
            }

            if (itemsList.Count > 4)
            {
                strTileMarkup =
                        @"
                           <div class=""row"">
                              <div class=""col-md-12"">
                                <img class=""content-icon-whatsnew"" 
                                 src=""" + panelTitleIcon + @""" 
                                 title=""" + panelTitle + @""" /> 
                                <h3 style = ""font-weight: bold;"">" + panelTitle + @" </h3>
                              </div>
                           </div>
                           <div class=""row"" style=""border: 0.5px solid; border-color:#D8D8D8; padding: 1px; border-radius:12px;"">" + anyInfo + @"</div>";
            }
            else
            {
                strTileMarkup =
                        @"
                           <div class=""row"">
                              <div class=""col-md-12"">
                                 <img class=""content-icon-whatsnew"" 
                                 src=""" + panelTitleIcon + @""" 
                                 title=""" + panelTitle + @""" /> 
                                <h3 style = ""font-weight: bold;"">" + panelTitle + @" </h3>
                              </div>
                           </div>
                           <div class=""row"" style=""border: 0.5px solid; padding: 1px; border-color:#D8D8D8; border-radius:12px;"">" + anyInfo + @"</div>";
            }
            return strTileMarkup;
        }



        /// <summary>
        /// Generates Knowledge Map Markup
        /// </summary>
        /// <param name="Id">id of the knowledge map or learning path</param>
        /// <param name="feature">feature the chart is generated for</param>
        /// <returns>String markup for Knowledge Map</returns>
        public static string GenerateKnowledgeMapChartHtml(string Id, string feature)
        {

            // Builds the org chart page for one knowledge map or learning path, picked by Id from
            // the UserBasedSuggestion list that matches the feature. If nothing matches, it
            // returns a bare div with a short message instead of a full document. Otherwise the
            // node's chart data from ToDefaultHTMLMarkup, called with "Chart", is inlined as a
            // JavaScript object literal and passed to the orgchart plugin. The page also gets a
            // fixed Back button and a three-colour status legend.
            string kmCharthtml = string.Empty;
            string kmnodedata = string.Empty;
            string verticalLevelType = string.Empty;

            if (feature == SmartAdvisor.UI.Properties.Constants.Feature_KnowledgeMap)
            {
                List<Bentley.Connect.Advisor.Entity.KnowledgeMap.KnowledgeMapItem> kmNodestring = UserBasedSuggestion.KnowledgeMapItems;
                // The first item whose Id equals the requested Id wins.
                Bentley.Connect.Advisor.Entity.KnowledgeMap.KnowledgeMapItem kmLearnPathNode = kmNodestring.FirstOrDefault(item => item.Id.Equals(Id));
                if (kmLearnPathNode == null)
                {
                    kmCharthtml = "<div style = \"margin-top:10px;margin-left:20px\">";
                    kmCharthtml += "No Knowledge Map to display";
                    kmCharthtml += BaseHtmlProvider.EndDiv();
                    return kmCharthtml;
                }

                // Knowledge maps pass 3 as the chart's verticalLevel option; learning paths pass 2
                // below.
                verticalLevelType = "3";
                // The returned text is placed verbatim after var datascource =, so it must be a
                // valid JavaScript expression.
                kmnodedata = Extenstions.ToDefaultHTMLMarkup((dynamic)kmLearnPathNode, "Chart");
            }
            else if (feature == SmartAdvisor.UI.Properties.Constants.Feature_LearningPathKMap)
            {
                List<Bentley.Connect.Advisor.Entity.LearningPathKMap.LearningPathItem> lnPNodestring = UserBasedSuggestion.LearningPathItems;
                Bentley.Connect.Advisor.Entity.LearningPathKMap.LearningPathItem kmLearnPathNode = lnPNodestring.FirstOrDefault(item => item.Id.Equals(Id));
                if (kmLearnPathNode == null)
                {
                    kmCharthtml = "<div style = \"margin-top:10px;margin-left:20px\">";
                    kmCharthtml += "No Learning Path to display";
                    kmCharthtml += BaseHtmlProvider.EndDiv();
                    return kmCharthtml;
                }

                verticalLevelType = "2";
                kmnodedata = Extenstions.ToDefaultHTMLMarkup((dynamic)kmLearnPathNode, "Chart");
            }


            if (kmnodedata != null)
            {
                // Empty div that the plugin draws into. It comes before the scripts in the body,
                // so it exists when the ready handler runs.
                string chartContainer = @" <div id=""chart-container""></div>";

                // The head holds the styles and two host wrappers: GetKnowledgeMapVideos for
                // course nodes and GoBack for the Back button. jQuery and the plugin go into the
                // body through head1 instead.
                string head = BaseHtmlProvider.CSSBentleyUILibrary + CSSCustomKnowledgeMapOrgChart +
                        CSSCustomStyleKnowledgeMapOrgChart + GetJSCallbackMarkup("GetKnowledgeMapVideos", new List<string> { "Title", "courseId", "LibraryName", "RelativeUrl" }) + GetJSCallbackMarkup("GoBack", null);

                string head1 = chartContainer + JSJquery + JSJqueryKMOrgChart;

                // Ready handler that draws the chart with panning on, zooming off, two levels
                // visible and verticalLevel set per feature. createNode gives nodes with a
                // courseID a clickable link from GetKmapHtml. Every other node gets a title div
                // whose id is the node's Badge and whose data-badge is its BadgeNumber. Touchmove
                // events on the chart container are cancelled, so the browser does not apply its
                // default touch handling there.
                string script = "<script type =\"text/javascript\">$(function () {" +
                                "var datascource = " + kmnodedata + ";" +
                                "var oc = $('#chart-container').orgchart({" +
                                "'data' : datascource," +
                                "'pan': true," +
                                "'zoom': false," +
                                "'verticalLevel': " + verticalLevelType + "," +
                                "'visibleLevel': 2," +
                                "'createNode': function ($node, data) {" +
                                "if (data.courseID)" + GetKmapHtml() +
                                "else $node.children ('.title').empty().append($('<div></div>').attr('id', String(data.Badge)).attr('data-badge', String(data.BadgeNumber)).append(' ').append($('<a></a>').attr('title', String(data.title)).text(String(data.title)))).append(' ');" +
                                "}" +
                                "});" +
                                "oc.$chartContainer.on ('touchmove', function (event) {event.preventDefault();});});</script>";

                head1 = head1 + script;
                // The body starts with an empty container div, followed by the chart container and
                // its scripts, then the fixed bottom bar.
                string body = @"
                            <div class=""container""></div>" + head1;
                // Fixed bottom bar with a Back button that calls the GoBack wrapper, plus a legend
                // of three colour swatches labelled Not Started, In Progress and Completed. The
                // legend items float right, so they appear in the reverse of their markup order.
                body += @"<div class=""row"">
                                              <nav class=""navbar navbar-default navbar-fixed-bottom"" style = ""background-color: white; border: none;"">
                                                <ul>
                                                     <li style = ""float:left;margin:8px;width:135px;"" >
                                                        <div>                                                            
                                                             <a class="""" title=""Back"" onclick=""GoBack()"" href=""javascript:void(0);"">
                                                                <button class=""htmlbutton"">Back</button>
                                                            </a>
                                                        </div>
                                                    </li>
                                                    <li style = ""float:right;margin:8px;width:135px;"" >
                                                        <div>
                                                            <div style = ""display:inline-block;background-color:#ABB4BC;width:20px;height:20px;""></div>
                                                            <div style = ""display:inline-block; font-size:16px; color:cornflowerblue; font-weight:bold;""> Not Started</div>
                                                        </div>
                                                    </li>
                                                    <li style = ""float:right; margin:8px;width:135px;"" >
                                                        <div>
                                                            <div style = ""display:inline-block;background-color:#009EE7;width:20px;height:20px;""></div>
                                                            <div style = ""display:inline-block; font-size:16px; color:cornflowerblue; font-weight:bold;"" > In Progress</div>
                                                        </div>
                                                    </li>
                                                    <li style = ""float:right; margin:8px;width:135px;"">
                                                        <div>
                                                            <div style = ""display:inline-block;background-color:#66B524;width:20px;height:20px;"" ></div>
                                                            <div style = ""display:inline-block; font-size:16px; color:cornflowerblue; font-weight:bold;""> Completed</div>
                                                        </div>
                                                    </li>
                                                </ul>
                                            </nav>
                                        </div>";

                // Uses the body-KM body class, then raises the meta to IE 10 as the tile pages do.
                kmCharthtml = BaseHtmlProvider.GetKmapHTMLDocument(head, body, "body-KM");
                kmCharthtml = kmCharthtml.Replace("content=\"IE=9\"", "content=\"IE=10\"");
                return kmCharthtml;
            }
            return kmCharthtml;
        }

        /// <summary>
        /// Returns a JavaScript block statement that is spliced directly after if (data.courseID)
        /// in createNode, so it must stay a single braced block for the following else to attach.
        /// The block builds a link that shows data.restrictedTitle, with data.title as its tooltip.
        /// Clicking the link calls GetKnowledgeMapVideos with the node's title, course id, library
        /// name and relative URL, and the link replaces the node's title content.
        /// </summary>
        private static string GetKmapHtml()
        {
            string charthtml = "{ var $link = $('<a href=\"javascript:void(0);\"></a>').attr('class', String(data.classLink)).attr('title', String(data.title)).text(String(data.restrictedTitle)) " +
                ".on('click', function () { GetKnowledgeMapVideos(String(data.title), String(data.courseID), String(data.LibraryName), String(data.RelativeUrl)); }); " +
                "$node.children ('.title').empty().append($('<div></div>').append($link).append(' ')).append(' '); } ";
            return charthtml;
        }
    }
}
