/*
 * Builds the HTML shown for Yammer content: a compact list card for a single item, a full
 * conversation page for a thread, and a page for a failed authentication. GetYammerPostDocument
 * splits the items into one starter post and its replies. It then nests the output of the
 * group-name, main-post and replies builders, which call the avatar, author and reply-button
 * builders for each message. The group name lives in an instance field that GetYammerPostDocument
 * sets and GetYammerGroupNameDocument reads, so on the shared Instance a name persists into later
 * pages until a non-empty one replaces it. Page heads are joined from BaseHtmlProvider's CSS and
 * script strings, and BaseHtmlProvider.GetHTMLDocument wraps each head and body.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Bentley.Connect.Advisor.Business.Plugin;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.SmartAdvisor.UI.Properties;
namespace Bentley.Connect.Advisor.UI.HtmlProviders
{
    /// <summary>
    /// Provider Class for Yammer Html
    /// </summary>
    public class YammerHtmlProvider
    {
        /// <summary>
        /// Logger
        /// </summary>
        private static readonly global::Common.Logging.ILog Logger = global::Common.Logging.LogManager.GetLogger(typeof(YammerHtmlProvider));

        /// <summary>
        /// padlock object
        /// </summary>
        private static readonly object padlock = new object();

        /// <summary>
        /// Instance
        /// </summary>
        private static YammerHtmlProvider instance = null;

        /// <summary>
        /// GroupName
        /// </summary>
        private string yammerGroupName = string.Empty;

        /// <summary>
        /// The constructor is public, so callers can create providers besides the shared one from
        /// Instance. Each instance keeps its own group name, which later pages on that instance
        /// reuse.
        /// </summary>
        public YammerHtmlProvider()
        {
        }

        /// <summary>
        /// Get Singleton Instance
        /// </summary>
        public static YammerHtmlProvider Instance
        {
            get
            {
                // The lock is taken before the null check, so two threads reading Instance at the
                // same time cannot both see null and create two providers. Every read pays for the
                // lock, including reads after the first creation.
                lock (padlock)
                {
                    if (instance == null)
                    {
                        // The provider is created lazily on the first read. Every later read
                        // returns this same object and the group name it holds.
                        instance = new YammerHtmlProvider();
                    }

                    return instance;
                }
            }
        }

        /// <summary>
        /// Get Icon Html Markup
        /// </summary>
        /// <param name="item">content item</param>
        /// <returns>markup for icon</returns>
        private string GetIconMarkup(YammerItem item)
        {
            // Resolves the icon's file name to a resource path, which is written directly into the
            // img src.
            string iconFileName = ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameYammerIcon);
            // The organisation social-channel label from the plugin host becomes the icon's hover
            // tooltip, so the icon names the channel the item came from.
            string overlayText = PluginHostProviderCA.OrgSocialChannel;
            return $@"
                        <div>
                            <img class=""content-icon"" 
                                 src=""{iconFileName}"" 
                                 title=""{overlayText}"" />
                        </div>";
        }

        /// <summary>
        /// Get Author Html Markup
        /// </summary>
        /// <param name="author">content author</param>
        /// <returns>markup for author</returns>
        private string GetAuthorMarkup(string author)
        {
            // Starts empty so that a null or empty author yields an empty string, which a caller
            // can concatenate without checking.
            string authorMarkup = string.Empty;
            if (!string.IsNullOrEmpty(author))
            {
                // The author name goes through GetSafeString before it enters the span. The user
                // icon path comes from the same resource lookup as the other footer icons.
                authorMarkup += $@"
                                    <!-- author -->
                                    <img class=""common-logoinfo-img"" 
                                         width=""15px"" 
                                         src=""{ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameUser)}"" />

                                    <span class=""common-logoinfo-text"">{BaseHtmlProvider.GetSafeString(author)}</span>
                        ";
            }

            return authorMarkup;
        }
        /// <summary>
        /// Get the Default HTML Markup for the Item
        /// </summary>
        /// <param name="item">item to provide markup for</param>
        /// <returns>generated html markup</returns>
        public string GetDefaultHTMLMarkup(YammerItem item)
        {
            // Stays empty when the item has no recommenders. Both the title branch and the
            // recommender line below test this string to decide what to render.
            string recommendedBy = string.Empty;
            List<string> recommenders = null;
            if (!string.IsNullOrEmpty(item.RecommendedBy))
            {
                // Splits on commas, drops empty entries, trims each name and removes exact
                // duplicates with the default comparison. For example, "Ann Lee , Bob,,Ann Lee"
                // becomes ["Ann Lee", "Bob"], while "Bob" and "bob" would both be kept.
                recommenders = new List<string>(item.RecommendedBy.Split(new[] { ',' },
                                            StringSplitOptions.RemoveEmptyEntries).Select(name => name.Trim()).Distinct());

                recommendedBy = $"Recommended By: ";
                // Joins the names with ", " after the label. The list above gives "Recommended By:
                // Ann Lee, Bob", which later becomes the full tooltip of the recommender line.
                for (int i = 0; i < recommenders.Count; i++)
                {
                    recommendedBy += recommenders[i].Trim();
                    if (i < recommenders.Count - 1)
                    {
                        recommendedBy += ", ";
                    }
                }
            }
            string badgeCompleted = string.Empty;
            // The badge is added only when the status equals "not viewed" exactly, using an
            // ordinal, case-sensitive comparison. Any other value, or null, adds no badge.
            if (!string.IsNullOrEmpty(item.StatusForRecommend) && item.StatusForRecommend.Equals("not viewed"))
            {
                // These attributes are inserted into the h4 tag only in the recommended-title
                // branch. A not-viewed item without recommenders therefore shows no badge.
                badgeCompleted = @"id=""badgeCompleted"" data-badge=""""";
            }
            // Uses the precomputed restricted text when present. Otherwise it shortens the full
            // text to the session's configured length.
            string title = item.RestrictedTitle ??
                                Entity.Globals.StringHelper.GetRestrictedString(item.Title, Entity.Globals.CASessionInformation.RestrictedTitleLength);
            // This shortened description is shown only for Tutorial items outside compact mode.
            // Other types show the full description.
            string description = item.RestrictedDescription ??
                                Entity.Globals.StringHelper.GetRestrictedString(item.Description, Entity.Globals.CASessionInformation.RestrictedDescriptionLength);
            // Null becomes an empty string, so the quote replacement and the description's title
            // attribute below never receive null.
            string fulldescription = item.Description ?? "";
            // In compact UI the description body is left empty, so the tooltip carries the title,
            // a blank line and the description. Otherwise it carries only the title. Double quotes
            // become &quot; so they cannot end the title attribute early. item.Title must not be
            // null here.
            string fulltitle = (Entity.Globals.CASessionInformation.SessionComData.UseCompactUI) ? item.Title.Replace("\"", "&quot;") + "\n\n" + fulldescription.Replace("\"", "&quot;") : item.Title.Replace("\"", "&quot;");
            // The outer div records the type, link and subtype as attributes. Type and subtype are
            // written with ToString.
            string displayText = $@"
                              <div class=""common-item"" itemType=""{item.Type.ToString()}"" itemID=""{item.Link}"" itemSubType=""{item.SubType.ToString()}"">

                                <!-- icon -->
                                {GetIconMarkup(item)}";

            // Items with recommenders get the optional badge attributes and a zero bottom margin,
            // so the recommender line sits directly under the title.
            if (!string.IsNullOrEmpty(recommendedBy))
            {
                displayText += $@"<!-- title -->
                                <h4 class=""common-title""{badgeCompleted} style=""margin-bottom:0px""
                                    title=""{fulltitle}"" ><a onclick=""GetYammerData('{item.MessageID}', '{item.Link}', '{item.Type.ToString()}', '{item.SubType.ToString()}')"" 
                                       href=""javascript:void(0);"" >{BaseHtmlProvider.GetSafeString(item.Title)}</a></h4>";
            }
            else
            {
                // Both title variants call the page script GetYammerData with the message ID,
                // link, type and subtype. Clicking a title therefore opens the conversation rather
                // than following an href.
                displayText += $@"<!-- title -->
                                <h4 class=""common-title"" 
                                    title=""{fulltitle}"" ><a onclick=""GetYammerData('{item.MessageID}', '{item.Link}', '{item.Type.ToString()}', '{item.SubType.ToString()}')"" 
                                       href=""javascript:void(0);"" >{BaseHtmlProvider.GetSafeString(item.Title)}</a></h4>";
            }

            if (!string.IsNullOrEmpty(recommendedBy))
            {
                // With a single recommender the line shows that full name, HTML-encoded.
                if (recommenders.Count == 1)
                {
                    displayText += $@"<h4 class=""common-title-recommend"" title=""{recommendedBy}"" >Recommended By: {BaseHtmlProvider.GetHtmlEncodedString(recommenders[0])}</h4>";
                }
                else
                {
                    // With several recommenders the line shows only the first word of the first
                    // name plus a count of the others. ["Ann Lee", "Bob", "Cy"] renders as "Ann
                    // and +2", and the title attribute still lists every name. The whole entry is
                    // used when its first word is empty.
                    string name = recommenders[0].Split(new[] { ' ' })[0];
                    string recommender = string.IsNullOrEmpty(name) ? recommenders[0] : name;
                    displayText += $@"<h4 class=""common-title-recommend"" title=""{recommendedBy}"" >Recommended By: {BaseHtmlProvider.GetHtmlEncodedString(recommender)} and +{(recommenders.Count - 1).ToString()}</h4>";
                }
            }
            // In compact UI the description body is empty. The footer date is RecommendedDate,
            // formatted with the invariant culture, when the item has recommenders; otherwise it
            // is the LastUpdatedDate string as stored.
            displayText += $@"<!-- description -->
                                <div class=""common-description {item.Type.ToString().ToLower()}""title=""{fulldescription.Replace("\"", "&quot;")}"">{
                                    (Entity.Globals.CASessionInformation.SessionComData.UseCompactUI ? "" : item.Type == Entity.Enums.ContentType.Tutorial ? BaseHtmlProvider.GetSafeString(description) : BaseHtmlProvider.GetSafeString(item.Description))
                            }</div>
                                
                                <!-- footer items -->
                                <p class=""common-info"">

                                    <!-- date -->
                                    <img class=""common-logoinfo-img"" 
                                         width=""15px"" 
                                         src=""{ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameCalendar)}"" />

                                    <span class=""common-logoinfo-text"">{(!string.IsNullOrEmpty(item.RecommendedBy) ? item.RecommendedDate.ToString(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.DateTimeFormatter2, DateTimeFormatInfo.InvariantInfo) : item.LastUpdatedDate)}</span></p>
                            </div>";

            return displayText;
        }

        /// <summary>
        /// Get the Yammer Online HTML content
        /// </summary>
        /// <param name="YammerItems">Yammer Items</param>
        /// <param name="groupName">groupName</param>
        /// <returns>generated html doc</returns>
        public string GetYammerPostDocument(List<YammerItem> YammerItems, string groupName)
        {
            // Only a non-empty name overwrites the stored group. A null or empty name keeps
            // whatever an earlier call on this instance stored, and GetYammerGroupNameDocument
            // renders that value.
            if (!string.IsNullOrEmpty(groupName))
            {
                this.yammerGroupName = groupName;
            }

            // This common head matches the one used by the authentication-failed page. The
            // Yammer-specific tags are appended only when there are items to show.
            string head = BaseHtmlProvider.CSSOpenSansFont +
                          BaseHtmlProvider.CSSBootstrap +
                          BaseHtmlProvider.CSSBentleyUILibrary +
                          BaseHtmlProvider.CSSCustom +
                          BaseHtmlProvider.JSJquery +
                          BaseHtmlProvider.JSCustom;

            // Both strings start empty. An empty or null list, or any exception, therefore returns
            // an empty string rather than null.
            string body = string.Empty;
            string content = string.Empty;

            try
            {
                // A null or empty list skips the whole build and returns the empty content.
                if (YammerItems != null && YammerItems.Count > 0)
                {
                    // The starter is the first item whose RepliedToID is null, and every other
                    // item counts as a reply, kept in list order. If every item has a RepliedToID,
                    // mainPost is null, and reading its MessageID below throws into the catch.
                    YammerItem mainPost = YammerItems.Where(i => i.RepliedToID == null).FirstOrDefault();
                    List<YammerItem> allReplies = YammerItems.Where(i => i.RepliedToID != null).ToList();

                    // Adds the conversation page's meta tags followed by the Yammer script and
                    // stylesheet from BaseHtmlProvider. The page's like_click and reply_click
                    // handlers are expected to come from this script.
                    head += $@"<meta charset='utf-8'>
                            <title>Yammer : View Conversation</title>
                            <meta name='viewport' content='width=device-width,initial-scale=1'>
                            <meta name='referrer' content='origin-when-cross-origin'>
                            <meta name='yamjs-revision' content='b07228fa20e10c4a55700c5ad146347c72582dbe'>
                            <meta name='csrf-token' content='CSRF_TOKEN_PLACEHOLDER'>
                            <meta name='csrf-param' content='authenticity_token'>
                            <style data-merge-styles='true' type='text/css'></style>" + BaseHtmlProvider.JSYammer + BaseHtmlProvider.CSSYammer;

                    // The thread container is keyed by the starter's MessageID. Inside it come the
                    // group callout, the starter post, an empty topics container and all replies,
                    // built in that order within one interpolation.
                    body = $@"<div class='main-content-container' style='top:0px; height: calc(100vh - 10px)'> 
                               <div class='yk-container'>
                                   <div class='zindex-t1'>
                                       <div class='page-content yk-container pushed-down' style='padding-bottom:0px;margin-top:10px'>
                                           <div role='main' id='threadsShow' class='yk-center-block'>
                                               <div class='yk-row'>
                                                   <div class='column-two-left'>
                                                       <div class='yj-thread-detail box' style='padding-bottom: 0px'>
                                                           <div class='yj-thread-list-item yj-conversation-detail is-detail-view' data-thread-id={mainPost.MessageID} data-qaid='thread' style='margin-bottom: 10px'>{GetYammerGroupNameDocument() + GetYammerMainPostDocument(mainPost)}<div class='yj-topics-container yj-clearfix'></div>{GetYammerRepliesDocument(allReplies)}</div>
                                                       </div>
                                                   </div>
                                               </div>
                                           </div>
                                       </div>
                                   </div>
                               </div>
                           </div>";
                    // The class string is passed to GetHTMLDocument together with the head and
                    // body. content is assigned only after the whole body has been built, so a
                    // failure never returns partial markup.
                    content = BaseHtmlProvider.GetHTMLDocument(head, body, "ie9 ie-x fixed-header open-graph-pages");
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as an unparseable date, a non-numeric like count or a missing
                // starter, is logged here. The method then returns an empty string.
                Logger.Error("Error in GetYammerPostDocument", ex);
            }

            return content;
        }

        /// <summary>
        /// Gets the yammer group name document.
        /// </summary>
        /// <returns>string</returns>
        public string GetYammerGroupNameDocument()
        {
            // The stored group name is HTML-encoded into the callout, and an empty name leaves the
            // name span empty. The other attributes are fixed text that does not depend on the
            // thread.
            string yammerGroupNameDoc = $@"<div class='yj-group-callout'>
                        <div class='yj-group-callout--link-container' style='color:#447aa7;'>
                        <span class='yj-group-callout--link yj-tooltip-target' data-resource-id='8827229' data-resource-model='group' title=''>
                        <span class='yj-group-callout--icon yamicon yamicon-rd_groups'></span> <span class='yj-group-callout--name'>{BaseHtmlProvider.GetHtmlEncodedString(this.yammerGroupName)}<span>
                        <!-- react-empty: 1 --></span></span></span> <span class='yj-groupcallout-join-link'>
                        </span>
                        </div>
                    </div>";

            return yammerGroupNameDoc;
        }

        /// <summary>
        /// Gets the yammer main post document.
        /// </summary>
        /// <param name="mainPost">The main post.</param>
        /// <returns>string</returns>
        public string GetYammerMainPostDocument(YammerItem mainPost)
        {
            // Created is parsed with the current culture and formatted with the invariant culture,
            // and the same text fills both the tooltip and the visible timestamp. The like button
            // uses the fixed ids likeBtnMain and likeCountMain, so only one starter can exist per
            // page. MessageID is passed to like_click as a bare script literal, and the LikedBy
            // text is shown as the like count.
            string YammerMainPostDocument = $@"<div data-message-id={mainPost.MessageID} class='yj-message-list-item yj-thread-starter is-not-translated'>
                        <div class='yj-message-list-item--message-container yj-message-container'>
                            <div class='yj-message-accessibility-header'></div>
                            <div class='yj-thread-starter--icon-container'>
                                <div class='close-button'></div>
                                <div class='privacy-icon'>
                                  <button data-speechtip='' class='unstyle-button-as-link yj-xmess-privacy-icon is-hidden'><span class='yj-acc-hidden'></span></button>
                                </div>
                                <div class='thread-starter-popup-container'></div>
                            </div>{GetYammerAvatarDocument(mainPost)}<div class='yj-message-list-item--body yj-message-body'>
                                <div class='yj-message-body'>
                                    <div class='yj-message-list-item--byline-container'>
                                        <span class='yj-message-list-item--body-byline'>{GetYammerAuthorDocument(mainPost)}</span>
                                        <div class='yj-message-list-item--inline-attributes'>
                                            <span class='yj-message-list-item--inline-attributes-dash' aria-hidden='true'>–</span>
                                            <p class='yj-message-attributes'></p>
                                            <div class='yj-message-attributes--nowrap'>
                                                <span title=""{DateTime.Parse(mainPost.Created).ToString(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.DateTimeFormatterForYammer, DateTimeFormatInfo.InvariantInfo)}"" class='yj-message-timestamp yj-message-attributes--time' id='e6'>{DateTime.Parse(mainPost.Created).ToString(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.DateTimeFormatterForYammer, DateTimeFormatInfo.InvariantInfo)}</span>
                                                &nbsp;
                                            </div>
                                        </div>
                                        <span class='yj-byline'></span>
                                    </div>
                                    <span class='yj-thread-search-starter--recipients-label yj-recipients-label'></span>
                                    <span class='yj-message-list-item--body-message yj-message' data-qaid='message-text' lang='en' dir='ltr' id='e7'>{BaseHtmlProvider.GetHtmlEncodedString(mainPost.Description ?? string.Empty)}</span>
                                    <div class='yj-message-list-item--edit-post-publisher-container yj-clearfix'></div>
                                </div>
                            </div>
                            <div class='yj-message-list-item--edit-post-publisher-container yj-clearfix'></div>
                            <ul class='yj-message-actions yj-message-list-item--action-list yj-actions'>
                                <li class='yj-message-action yj-message-list-item--action-list-item yj-message-action-list-item yj-like-list-item'>    
                                    <button title='like this message' class='unstyle-button-as-link yj-message-action--link yj-message-list-item--action-list-link yj-message-list-item--like-link yj-like' data-qaid='like_action' onclick='like_click(this, ""likeBtnMain"", ""likeCountMain"", {mainPost.MessageID})'>
                                        <span class='yj-message-list-item--action-list-icon yamicon yamicon-regular yamicon-rd_like'></span>
                                        <span id = 'likeBtnMain' aria-hidden='true' class='yj-message-list-item--action-list-label' >{(mainPost.IsLiked ? "Unlike" : "Like")}</span>
                                        <span id = 'likeTooltipMain' class='yj-acc-hidden'>{(mainPost.IsLiked ? "unlike this message" : "like this message")}</span>
                                    </button>
                                </li>{GetYammerReplyButtonDocument(mainPost)}<li class='yj-messsage-actions--loading yj-message-list-item--action-list-item yj-loading-list-item is-hidden'>
                                      <span class='yk-small-spinner'></span>
                                </li>
                            </ul><p class='yj-message-likes yj-liked-by yj-thread-starter-likes yj-message-list-item--likes'><span id = 'likeCountMain' class='yj-hovercard-link--name'>{mainPost.LikedBy}</span></span><!-- react-empty: 4 --></span></span></span> likes this </ span ></ p ></div>
                    </div>";
            return YammerMainPostDocument;
        }

        /// <summary>
        /// Gets the yammer replies document.
        /// </summary>
        /// <param name="allReplies">All replies.</param>
        /// <returns>string</returns>
        public string GetYammerRepliesDocument(List<YammerItem> allReplies)
        {
            string YammerRepliesDocument = string.Empty;

            // Walks the list from last to first, so replies render in reverse list order. Each
            // reply keeps its original index in its ids: three replies render as likeBtn2,
            // likeBtn1, likeBtn0. These ids stay distinct from the starter's Main ids, which lets
            // like_click update the right counter.
            for (int i = allReplies.Count - 1; i >= 0; i--)
            {
                // int.Parse throws when LikedBy is not a whole number, and inside
                // GetYammerPostDocument that empties the whole page. The markup below shows the
                // LikedBy string itself, not this parsed value.
                int likedByCount = int.Parse(allReplies[i].LikedBy);
                // Each reply gets its own container with an avatar, author byline, an "in reply
                // to" label tagged with RepliedToID, the sender name, a timestamp and the body.
                // The description is HTML-encoded first and newlines are turned into br tags
                // afterwards, so the inserted tags are not escaped.
                YammerRepliesDocument += $@"
                    <div class='yj-thread-list-item--replies-container yj-thread-replies-container'>
                        <ul class='yj-thread-list-item--replies yj-thread-replies is-unread'>
                            <li data-message-id={allReplies[i].MessageID} class='is-reply-to-thread-starter yj-message-list-item yj-thread-reply-list-item is-not-translated'>
                                <div class='yj-message-list-item--message-container yj-message-container'>
                                    <div class='yj-message-accessibility-header'></div>{GetYammerAvatarDocument(allReplies[i])}<div class='yj-message-list-item--body yj-message-body'>
                                        <div class='yj-message-body'>
                                            <div class='yj-message-list-item--byline-container'>
                                                <span class='yj-message-list-item--body-byline'>{GetYammerAuthorDocument(allReplies[i])}<span class='yj-message-list-item--in-reply-to yj-tooltip-link yj-tooltip-target data-yamjs-id='in-reply-to-{allReplies[i].RepliedToID}'>in reply to</span>
                                                        <span>
                                                            <span data-reactroot='' title='' class='yj-tooltip-target'>
                                                                <span class='yammer-object yj-hovercard-link yj-message-list-item--in-reply-to-user yj-tooltip-target'  data-resource-model={allReplies[i].SenderID} data-resource-id={allReplies[i].SenderID} data-yammer-object='{allReplies[i].SenderID}:{allReplies[i].SenderID}' data-qaid='hovercard_link' title=''><span class='yj-hovercard-link--name'>{BaseHtmlProvider.GetHtmlEncodedString(allReplies[i].Author ?? string.Empty)}</span>
                                                            <!-- react-empty: 4 --></span>
                                                        </span>
                                                    </span>
                                                </span>
                                                <div class='yj-message-list-item--inline-attributes'>
                                                    <span class='yj-message-list-item--inline-attributes-dash' aria-hidden='true'>–</span>
                                                    <p class='yj-message-attributes'></p>
                                                    <div class='yj-message-attributes--nowrap'>
                                                        <span title=""{DateTime.Parse(allReplies[i].Created).ToString(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.DateTimeFormatterForYammer, DateTimeFormatInfo.InvariantInfo)}"" class='yj-message-timestamp yj-message-attributes--time' id='e9'>{DateTime.Parse(allReplies[i].Created).ToString(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.DateTimeFormatterForYammer, DateTimeFormatInfo.InvariantInfo)}</span>
                                                        &nbsp;
                                                    </div>
                                                </div>
                                                <span class='yj-byline'></span>
                                            </div>
                                            <span class='yj-thread-search-starter--recipients-label yj-recipients-label'></span>
                                            <span class='yj-message-list-item--body-message yj-message' data-qaid='message-text' lang='en' dir='ltr' id='e10'>{BaseHtmlProvider.GetHtmlEncodedString(allReplies[i].Description).Replace("\n", "<br>")}</span>
                                        </div>
                                    </div>
                                    <div class='yj-message-list-item--edit-post-publisher-container yj-clearfix'></div>
                                    <div class='yj-message-list-item--attachment-container'></div>
                                    <ul class='yj-message-actions yj-message-list-item--action-list yj-actions'>
                                       <li class='yj-message-action yj-message-list-item--action-list-item yj-message-action-list-item yj-like-list-item'>
                                            <button title='like this message' class='unstyle-button-as-link yj-message-action--link yj-message-list-item--action-list-link yj-message-list-item--like-link yj-like' data-qaid='like_action' onclick='like_click(this, ""likeBtn{i}"", ""likeCount{i}"", {allReplies[i].MessageID})'>
                                                <span class='yj-message-list-item--action-list-icon yamicon yamicon-regular yamicon-rd_like'></span>
                                                <span id = 'likeBtn{i}' aria-hidden='true' class='yj-message-list-item--action-list-label'>{(allReplies[i].IsLiked ? "Unlike" : "Like")}</span>
                                                <span id = 'likeTooltip{i}' class='yj-acc-hidden'>{(allReplies[i].IsLiked ? "unlike this message" : "like this message")}</span>
                                            </button>
                                       </li>{GetYammerReplyButtonDocument(allReplies[i])}</ul>
                                   <p class='yj-message-likes yj-liked-by yj-thread-reply-list-item-likes yj-message-list-item--likes'>
                                       <span id = 'likeCount{i}' class='yj-hovercard-link--name'>{allReplies[i].LikedBy}</span></span><!-- react-empty: 4 --></span></span></span> likes this</span>
                                   </p>
                                </div>
                            </li>
                        </ul>
                    </div>";
            }
            // An empty reply list leaves this empty, so the thread shows only the starter post.
            return YammerRepliesDocument;
        }

        /// <summary>
        /// Gets the yammer author document.
        /// </summary>
        /// <param name="yammerItem">The yammer item.</param>
        /// <returns>string</returns>
        public string GetYammerAuthorDocument(YammerItem yammerItem)
        {
            // SenderID is written unquoted into the model and id attributes and twice into the
            // yammer-object value. The author name is HTML-encoded, and a null author renders as
            // an empty name.
            string YammerAuthorDocument = $@"<span class='yj-message-list-item--body-byline-user-link'>
                    <span>
                        <span>
                            <span data-reactroot='' title='' class='yj-tooltip-target'>
                                <span class='yammer-object yj-hovercard-link yj-tooltip-target'  data-resource-model={yammerItem.SenderID} data-resource-id={yammerItem.SenderID} data-yammer-object='{yammerItem.SenderID}:{yammerItem.SenderID}' data-qaid='hovercard_link' title=''>
                                    <span class='yj-hovercard-link--name'>{BaseHtmlProvider.GetHtmlEncodedString(yammerItem.Author ?? string.Empty)}</span>
                                <!-- react-empty: 4 --></span>
                            </span>
                        </span>
                    </span>
                </span><!---->";
            return YammerAuthorDocument;
        }

        /// <summary>
        /// Gets the yammer reply button document.
        /// </summary>
        /// <param name="yammerItem">The yammer item.</param>
        /// <returns>string</returns>
        public string GetYammerReplyButtonDocument(YammerItem yammerItem)
        {
            // MessageID and ThreadId are written as bare script arguments to reply_click. They
            // must therefore be values that form valid script literals, such as numbers, or the
            // click handler will not run.
            string YammerReplyButtonDocument = $@"<li class='yj-message-action yj-message-list-item--action-list-item yj-message-action-list-item yj-reply-list-item'>    
                       <button title='reply to this message' class='unstyle-button-as-link yj-message-action--link yj-message-list-item--action-list-link yj-message-list-item--reply-link yj-reply' data-qaid='reply_action' onclick='reply_click(this, {yammerItem.MessageID}, {yammerItem.ThreadId})'>
                           <span class='yj-message-list-item--action-list-icon yamicon yamicon-regular yamicon-rd_reply'></span>
                           <span aria-hidden='true' class='yj-message-list-item--action-list-label'>Reply</span>
                           <span class='yj-acc-hidden'> reply to this message</span>
                       </button>
                    </li>";
            return YammerReplyButtonDocument;
        }

        /// <summary>
        /// Gets the yammer avatar document.
        /// </summary>
        /// <param name="yammerItem">The yammer item.</param>
        /// <returns>string</returns>
        public string GetYammerAvatarDocument(YammerItem yammerItem)
        {
            // MugshotUrl is HTML-encoded into the image src, and a null URL gives an empty src.
            // SenderID tags both the avatar div and the image.
            string YammerAvatarDocument = $@"<div class='yj-message-list-item--avatar-container yj-message-list-item--avatar'>
                        <div class='yj-avatar-bridge'><span><div data-reactroot='' title='' class='yj-tooltip-target'><div class='yj-avatar' aria-hidden='true' data-userid={yammerItem.SenderID}><span class='yj-avatar--link'  tabindex='-1'><img class='yj-avatar--thumb yj-avatar--image' src=""{BaseHtmlProvider.GetHtmlEncodedString(yammerItem.MugshotUrl ?? string.Empty)}"" data-resource-model={yammerItem.SenderID}></span></div></div></span>
                        </div>
                    </div>";
            return YammerAvatarDocument;
        }

        /// <summary>
        /// Gets the yammer authentication failed document.
        /// </summary>
        /// <returns>html doc</returns>
        public string GetYammerAuthenticationFailedDocument()
        {
            // Uses the same common head as the conversation page but leaves out the Yammer script,
            // stylesheet and meta tags.
            string head = BaseHtmlProvider.CSSOpenSansFont +
                          BaseHtmlProvider.CSSBootstrap +
                          BaseHtmlProvider.CSSBentleyUILibrary +
                          BaseHtmlProvider.CSSCustom +
                          BaseHtmlProvider.JSJquery +
                          BaseHtmlProvider.JSCustom;

            // The message text comes from the localized resources and is placed in a centered
            // heading.
            string body = $@"
                            <div>
                                <h4 class=""text-centered"" >{Resources.YammerAuthenticationFailed}</h4>
                            </div> 
                            ";

            // Wraps the head and body with its own body class. Nothing in this method depends on
            // the stored group name or on any items.
            return BaseHtmlProvider.GetHTMLDocument(head, body, "video-container-white");
        }
    }
}
