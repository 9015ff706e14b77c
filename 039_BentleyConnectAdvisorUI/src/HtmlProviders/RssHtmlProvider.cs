/*
 * Builds the HTML fragment for one RSS or community item in the content list, handed out through a
 * lazily created singleton. GetDefaultHTMLMarkup assembles a root div with type and ID attributes,
 * the icon from GetIconMarkup, a title link whose onclick calls the page script GetRSSFeed, an
 * optional recommendation line, the description, and a footer with the date and, through
 * GetAuthorMarkup, the author. Values inside the onclick call go through GetScriptArgument, and
 * plain attributes go through WebUtility.HtmlEncode. Session settings decide compact layout, text
 * lengths and whether the whole description is shown.
 */
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace Bentley.Connect.Advisor.UI.HtmlProviders
{
    /// <summary>
    /// Represents all RSS's HTML markup helper methods.
    /// </summary>
    public class RssHtmlProvider
    {

        #region fields
        /// <summary>
        /// Lock object that serialises lazy creation of the shared instance, so two threads asking
        /// at once still get the same object.
        /// </summary>
        private static readonly object padlock = new object();
        private static RssHtmlProvider instance = null;
        #endregion end of fields


        #region constructors
        #endregion end of constructors


        #region properties

        /// <summary>
        /// Gets the RssHtmlProvider singleton instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static RssHtmlProvider Instance
        {
            get
            {
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new RssHtmlProvider();
                    }
                    return instance;
                }
            }
        }

        #endregion  end of properties


        #region methods
        /// <summary>
        /// Gets the icon markup based on the type of the item.
        /// </summary>
        /// <param name="item">The item.</param>
        private string GetIconMarkup(RSSItem item)
        {
            // Starts with the feed icon, which is kept for every content type other than Feed and
            // Communities; their branches below replace it.
            string iconPath = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameFeed);
            string itemIconMarkup = string.Empty;
            // The tooltip defaults to the enum name, for example Communities; only a matching
            // community link path below replaces it with a localised word.
            string title = item.Type.ToString();
            if (item.Type == Entity.Enums.ContentType.Feed)
            {
                iconPath = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameBentley);
                // Feed items show the Bentley logo unless the session BuddiName is exactly
                // "Autodesk"; the comparison is ordinal and case-sensitive, so "autodesk" keeps
                // the Bentley logo.
                if (!string.IsNullOrEmpty(CASessionInformation.BuddiName) && CASessionInformation.BuddiName.Equals("Autodesk"))
                {
                    iconPath = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameAutodesk);
                }
            }
            else if (item.Type == Entity.Enums.ContentType.Communities)
            {
                iconPath = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameCommunities);
                // Path segments are tested in this order and the first hit wins, so a link holding
                // both /f/ and /b/ gets the forum overlay. With no hit the overlay stays empty and
                // the title stays Communities.
                if (Regex.IsMatch(item.Link, "/f/"))
                {
                    // Despite its name, this holds an image path; it becomes the src of the
                    // overlay image drawn over the communities icon.
                    itemIconMarkup = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameForum);
                    title = Resources.TextForum;
                }
                else if (Regex.IsMatch(item.Link, "/b/"))
                {
                    itemIconMarkup = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameBlog);
                    title = Resources.TextBlog;
                }
                else if (Regex.IsMatch(item.Link, "/w/"))
                {
                    itemIconMarkup = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameWiki);
                    title = Resources.TextWiki;
                }
                else if (Regex.IsMatch(item.Link, "/m/"))
                {
                    itemIconMarkup = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameMedia);
                    title = Resources.TextMedia;
                }
                else if (Regex.IsMatch(item.Link, "/i/"))
                {
                    itemIconMarkup = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameIdeas);
                    title = Resources.TextIdea;
                }
                else if (Regex.IsMatch(item.Link, "/c/"))
                {
                    itemIconMarkup = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameCalendarOverlay);
                    title = Resources.TextCalendar;
                }
            }

            // The overlay img is emitted only when an overlay path was chosen; otherwise the empty
            // string is inserted, leaving just the base icon in the div.
            return $@"
                        <div>
                            <img class=""content-icon"" 
                                 src=""{iconPath}"" 
                                 title=""{title}"" />
                            {(string.IsNullOrEmpty(itemIconMarkup)?
                            itemIconMarkup :
                            $@"
                            <img class=""content-icon-overlay"" 
                                 src=""{itemIconMarkup}"" 
                                 title=""{title}"" /> 
                            ")}
                        </div>
                        ";
        }

        /// <summary>
        /// Gets author html markup.
        /// </summary>
        /// <param name="author">author.</param>
        private string GetAuthorMarkup(string author)
        {
            string authorMarkup = string.Empty;
            // No author yields an empty string, so the footer shows neither the user icon nor a
            // name.
            if (!string.IsNullOrEmpty(author))
            {
                authorMarkup += $@"
                                    <!-- author -->
                                    <img class=""common-logoinfo-img"" 
                                         width=""15px"" 
                                         src=""{ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameUser)}"" />

                                    <span class=""common-logoinfo-text"">{author.GetSafeString()}</span>
                        ";
            }

            return authorMarkup;
        }

        /// <summary>
        /// Gets the default HTML markup to be displayed for RSS.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>Returns the default HTML markup that to be displayed for RSS item.</returns>
        public string GetDefaultHTMLMarkup(RSSItem item)
        {
            string recommendationString = string.Empty;
            List<string> recommendedByList = null;

            // Names are split on commas, trimmed and de-duplicated in first-seen order: "Ann Lee,
            // Bob,Ann Lee" gives Ann Lee and Bob, and the summary "Recommended By: Ann Lee, Bob".
            // A whitespace-only entry survives as an empty name, because trimming happens after
            // empty entries are dropped.
            if (!string.IsNullOrEmpty(item.RecommendedBy))
            {
                recommendedByList = new List<string>(item.RecommendedBy.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(name => name.Trim()).Distinct());

                recommendationString = "Recommended By: ";
                for (int i = 0; i < recommendedByList.Count; i++)
                {
                    recommendationString += recommendedByList[i].Trim();
                    if (i < recommendedByList.Count - 1)
                    {
                        recommendationString += ", ";
                    }
                }
            }

            string statusDisplayMarkup = string.Empty;
            // The unread badge attributes are added only for the exact status "not viewed", and
            // only the recommended title variant below uses them.
            if (!string.IsNullOrEmpty(item.StatusForRecommend) && item.StatusForRecommend.Equals("not viewed"))
            {
                statusDisplayMarkup = "id=\"badgeCompleted\" data-badge=\"\"";
            }

            string itemLink = GetScriptArgument(item.Link);
            string itemId = item.Link.Split('#').FirstOrDefault();
            string itemIdAttribute = WebUtility.HtmlEncode(itemId);
            string itemIdArgument = GetScriptArgument(itemId);
            string itemGuidArgument = GetScriptArgument(Convert.ToString(item.Guid));
            string recommendationAttribute = WebUtility.HtmlEncode(recommendationString);

            // A precomputed RestrictedTitle on the item is preferred; only when it is null is the
            // title shortened to the session's RestrictedTitleLength.
            string restrictTitle = item.RestrictedTitle == null ? StringHelper.GetRestrictedString(item.Title, CASessionInformation.RestrictedTitleLength) : item.RestrictedTitle;
            string restrictedDescription = item.RestrictedDescription == null ? StringHelper.GetRestrictedString(item.Description, CASessionInformation.RestrictedDescriptionLength) : item.RestrictedDescription;

            // The full description is HTML-decoded so that entities show as characters in the
            // tooltip; double quotes are turned back into &quot; wherever it is placed in a title
            // attribute.
            string description = item.Description == null ? "" : StringHelper.GetRestrictedString(item.Description, item.Description.Length);
            description = WebUtility.HtmlDecode(description);
            // In compact UI the body text is left out (see the description div below), so the
            // title tooltip carries the title, a blank line and the description instead.
            string formattedTitle = CASessionInformation.SessionComData.UseCompactUI ? item.Title.Replace("\"", "&quot;") + "\n\n" + description.Replace("\"", "&quot;") : item.Title.Replace("\"", "&quot;");
            string itemMarkup = $@"
                            <div class=""common-item"" itemType=""{item.Type.ToString()}"" itemID=""{itemIdAttribute}"" itemSubType=""{item.SubType.ToString()}"">

                                <!-- icon -->
                                {GetIconMarkup(item)}";
            // The recommended variant adds the badge attributes and removes the bottom margin, so
            // the recommendation line sits directly under the title; both variants pass the same
            // five arguments to GetRSSFeed.
            if (!string.IsNullOrEmpty(recommendationString))
            {
                itemMarkup += $@"<!-- title -->
                                <h4 class=""common-title""{statusDisplayMarkup} style=""margin-bottom:0px""
                                    title=""{formattedTitle}"" ><a onclick=""GetRSSFeed('{itemLink}','{itemGuidArgument}',  '{itemIdArgument}', '{item.Type.ToString()}',  '{item.SubType.ToString()}' )"" 
                                       href=""javascript:void(0);"" >{restrictTitle.GetSafeString()}</a></h4>";
            }
            else
            {
                itemMarkup += $@"<!-- title -->
                                <h4 class=""common-title"" 
                                    title=""{formattedTitle}"" ><a onclick=""GetRSSFeed('{itemLink}','{itemGuidArgument}', '{itemIdArgument}', '{item.Type.ToString()}', '{item.SubType.ToString()}' )"" 
                                       href=""javascript:void(0);"" >{restrictTitle.GetSafeString()}</a></h4>";
            }

            if (!string.IsNullOrEmpty(recommendationString))
            {
                if (recommendedByList.Count == 1)
                {
                    itemMarkup += $@"<h4 class=""common-title-recommend"" title=""{recommendationAttribute}"" >Recommended By: {recommendedByList[0].GetHtmlEncodedString()}</h4>";
                }
                else
                {
                    // Several recommenders show the first word of the first name plus a count of
                    // the rest: Ann Lee, Bob, Cy gives "Ann and +2". The tooltip still lists every
                    // name.
                    string firstname = recommendedByList[0].Split(' ')[0];
                    string showNameFormat = string.IsNullOrEmpty(firstname) ? recommendedByList[0] : firstname;
                    itemMarkup += $@"<h4 class=""common-title-recommend"" title=""{recommendationAttribute}"" >Recommended By: {showNameFormat.GetHtmlEncodedString()} and +{(recommendedByList.Count - 1).ToString()}</h4>";
                }
            }

            // The body is empty in compact UI, the full description when IsDisplayEntire is set,
            // and otherwise the restricted one. For community items with an author, date and
            // author sit in a left and a right div; the same condition opens and closes each div,
            // so the four checks must change together to keep the markup balanced.
            itemMarkup += $@"<!-- description -->
                                <div class=""common-description {item.Type.ToString().ToLower()}""title=""{description.Replace("\"", "&quot;")}"">{(CASessionInformation.SessionComData.UseCompactUI ? "" : CASessionInformation.IsDisplayEntire ? item.Description.GetSafeString() : restrictedDescription.GetSafeString())}</div>
                                
                                <!-- footer items -->
                                <p class=""common-info"">

                                    <!-- date -->
                                    {(item.Type == Entity.Enums.ContentType.Communities && !string.IsNullOrEmpty(item.Author) ? BaseHtmlProvider.GetFloatLeftDiv() : string.Empty)} 
                                        <img class=""common-logoinfo-img"" 
                                             width=""15px"" 
                                             src=""{ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameCalendar)}"" />

                                        <span class=""common-logoinfo-text"">{(!string.IsNullOrEmpty(item.RecommendedBy) ? item.RecommendedDate.ToString(Constants.DateTimeFormatter2, DateTimeFormatInfo.InvariantInfo) : item.PubDate)}</span>{(item.Type == Entity.Enums.ContentType.Communities && !string.IsNullOrEmpty(item.Author) ? BaseHtmlProvider.EndDiv() : string.Empty)}{(item.Type == Entity.Enums.ContentType.Communities && !string.IsNullOrEmpty(item.Author) ? BaseHtmlProvider.GetRightAlignDiv() : string.Empty)}{GetAuthorMarkup(item.Author)}{(item.Type == Entity.Enums.ContentType.Communities && !string.IsNullOrEmpty(item.Author) ? BaseHtmlProvider.EndDiv() : string.Empty)}

                                </p>

                            </div>
                            ";


            return itemMarkup;
        }

        /// <summary>
        /// Encodes a value as a single-quoted script string argument inside an HTML attribute.
        /// </summary>
        /// <param name="value">The value.</param>
        private static string GetScriptArgument(string value)
        {
            // Backslashes are doubled first, so the escapes added afterwards for quotes and line
            // breaks are not doubled again: it's becomes it\'s. The result is then HTML-encoded to
            // sit in the double-quoted onclick attribute, and a null value becomes an empty
            // argument.
            string escaped = (value ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
            return WebUtility.HtmlEncode(escaped);
        }

        #endregion end of methods
    }
}
