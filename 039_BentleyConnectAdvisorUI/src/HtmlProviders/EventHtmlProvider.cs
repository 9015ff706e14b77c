/*
 * Builds the HTML page for an events list: a date picker and four date slots (the selected day,
 * the next day, the following seven days, and everything later), with one card per event or live
 * course. A caller reads EventHtmlProvider.Instance, sets SelectedDate, then calls
 * GetEventsDisplayDocument. That method joins the style and script includes, the page callbacks
 * and the calendar script, and gets the body from GetEventsContentMarkup. GetEventsContentMarkup
 * asks GetEventsRangeMarkup once per slot to filter the items and render each one. SelectedDate is
 * the only shared state, and both the slot bounds and the calendar's highlighted day read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Bentley.Connect.SmartAdvisor.UI;

namespace Bentley.Connect.Advisor.UI.HtmlProviders
{
    /// <summary>
    /// Holds one SelectedDate through the Instance property, so the chosen day stays the same
    /// between page rebuilds until a caller changes it.
    /// </summary>
    public class EventHtmlProvider
    {

        /// <summary>
        /// Starts at midnight of the day this object was created. GetEventsContentMarkup uses it as
        /// the lower bound of the first slot, and GetCalendarJSMarkup uses it as the picker's
        /// initial day.
        /// </summary>
        private DateTime m_selectedDate = System.DateTime.Now.Date;
        public DateTime SelectedDate
        {
            get
            {
                return m_selectedDate;
            }
            set
            {
                m_selectedDate = value;
            }
        }

        #region Singleton Logic
        /// <summary>
        /// Lock object used only by Instance, so two threads reading it for the first time cannot
        /// each create a provider.
        /// </summary>
        private static readonly Object padlock = new Object();
        private static EventHtmlProvider instance = null;

        /// <summary>
        /// Every read takes the lock. The provider is created on the first read, and each later
        /// read returns that same object.
        /// </summary>
        public static EventHtmlProvider Instance
        {
            get
            {
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new EventHtmlProvider();
                    }
                    return instance;
                }
            }
        }

        #endregion

        #region Private Helper Methods

        /// <summary>
        /// Returns an empty string for a null or empty startTime. Otherwise it returns a clock icon
        /// followed by a span holding startTime as given.
        /// </summary>
        private string GetStartTimeMarkup(string startTime)
        {

            string startTimeMarkup = string.Empty;
            if (!string.IsNullOrEmpty(startTime))
            {
                startTimeMarkup += @"
                                    <!-- startTime -->
                                    <img class=""common-logoinfo-img"" 
                                         width=""15px"" 
                                         src=""" + ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameClock) + @""" />

                                    <span class=""common-logoinfo-text"" >" + startTime + @"</span>
                        ";
            }
            return startTimeMarkup;
        }
        /// <summary>
        /// Renders one event card: an icon, a title link that calls the page's OpenEventsUrl, an
        /// optional recommenders line, a description, and a footer with a date on the left and a
        /// category on the right.
        /// </summary>
        public string GetDefaultHTMLMarkup(EventItem item)
        {

            string strRecommendedBy = string.Empty;
            List<string> RecommendedbyNames = null;
            if (!string.IsNullOrEmpty(item.RecommendedBy))
            {
                // Splits on commas, drops empty pieces, trims each name and removes duplicates.
                // For "Ann Lee, Bob ,Ann Lee" the list is ["Ann Lee","Bob"], and strRecommendedBy
                // becomes "Recommended By: Ann Lee, Bob".
                RecommendedbyNames = new List<string>(item.RecommendedBy.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(name => name.Trim()).Distinct());
                strRecommendedBy = "Recommended By: ";
                for (int i = 0; i < RecommendedbyNames.Count; i++)
                {
                    strRecommendedBy += RecommendedbyNames[i].Trim();
                    if (i < RecommendedbyNames.Count - 1)
                    {
                        strRecommendedBy += ", ";
                    }
                }
            }
            string badgeState = string.Empty;
            // The match is exact and case-sensitive, so only the literal "not viewed" adds the
            // badge id and data-badge attributes to the title heading.
            if (!string.IsNullOrEmpty(item.StatusForRecommend) && item.StatusForRecommend.Equals("not viewed"))
            {
                badgeState = @"id=""badgeCompleted"" data-badge=""""";
            }

            // A pre-set RestrictedTitle is used as is. Only when it is null is a value derived
            // from Title and the session's RestrictedTitleLength. The description follows the same
            // rule on the next line.
            string tempTitle = (item.RestrictedTitle == null) ? StringHelper.GetRestrictedString(item.Title, CASessionInformation.RestrictedTitleLength) : item.RestrictedTitle;
            string tempDescription = (item.RestrictedDescription == null) ? StringHelper.GetRestrictedString(item.Description, CASessionInformation.RestrictedDescriptionLength) : item.RestrictedDescription;
            // A null Description becomes "" here, so the tooltip and title-attribute Replace calls
            // below always have a string to work on.
            string instrDescription = item.Description == null ? "" : item.Description;

            // Double quotes become &quot; so the text cannot close the title attribute early. In
            // compact mode the description joins the tooltip after a blank line, because the
            // description paragraph below is left empty in that mode.
            var tooltipText = CASessionInformation.SessionComData.UseCompactUI ? item.Title.Replace("\"", "&quot;") + "\n\n" + instrDescription.Replace("\"", "&quot;") : item.Title.Replace("\"", "&quot;");

            // The itemID attribute is EventLink, a '|', and Date in the current culture's default
            // format, HTML-encoded. The same key is passed as OpenEventsUrl's second argument,
            // escaped through GetJSStringAttributeValue.
            string htmlMarkup = @"
                            <div class=""common-item"" itemType=""" + item.Type.ToString() + @""" itemID=""" + WebUtility.HtmlEncode(item.EventLink + "|" + item.Date.ToString()) + @""" itemSubType=""" + item.SubType.ToString() + @""">

                                <!-- icon -->
                                <img class=""content-icon"" 
                                     src=""" + ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameBentley) + @""" 
                                     title=""" + item.Type.ToString() + @""" />";

            // A recommended item gets the badge and a title prefixed with its date and time in
            // "MMM dd,yyyy HH:mm " form plus the session time zone. A plain item shows only its
            // title.
            if (!string.IsNullOrEmpty(strRecommendedBy))
            {
                htmlMarkup += @"<!-- title -->
                                <h4 class=""common-title""" + badgeState + @"style=""margin-bottom:0px""
                                    title=""" + tooltipText + @""" ><a onclick=""OpenEventsUrl('" + GetJSStringAttributeValue(item.EventLink) + @"', '" + GetJSStringAttributeValue(item.EventLink + "|" + item.Date.ToString()) + "', '" + item.Type + @"',  '" + item.SubType.ToString() + @"')"" href=""javascript:void(0);"">(" + item.Date.ToString("MMM dd,yyyy HH:mm ") + CASessionInformation.LocalTimeZone + @") " + tempTitle.GetSafeString() + @"</a></h4>";
            }
            else
            {
                htmlMarkup += @"<!-- title -->
                                <h4 class=""common-title"" 
                                    title=""" + tooltipText + @""" ><a onclick=""OpenEventsUrl('" + GetJSStringAttributeValue(item.EventLink) + @"', '" + GetJSStringAttributeValue(item.EventLink + "|" + item.Date.ToString()) + "', '" + item.Type + @"', '" + item.SubType.ToString() + @"')"" href=""javascript:void(0);"">" + tempTitle.GetSafeString() + @"</a></h4>";
            }

            // RecommendedbyNames is assigned in the same block that makes strRecommendedBy
            // non-empty, so it is set whenever this branch runs. The full comma list always goes
            // into the title attribute.
            if (!string.IsNullOrEmpty(strRecommendedBy))
            {
                if (RecommendedbyNames.Count == 1)
                {
                    htmlMarkup += @"<h4 class=""common-title-recommend"" title=""" + WebUtility.HtmlEncode(strRecommendedBy) + @""" >Recommended By: " + RecommendedbyNames[0].GetHtmlEncodedString() + @"</h4>";
                }
                else
                {
                    // With several names, only the part of the first name before its first space
                    // is shown. For ["Ann Lee","Bob","Cy"] the line reads "Recommended By: Ann and
                    // +2".
                    var firtsSpaceFound = RecommendedbyNames[0].Split(' ')[0];
                    var dispNames = string.IsNullOrEmpty(firtsSpaceFound) ? RecommendedbyNames[0] : firtsSpaceFound;
                    htmlMarkup += @"<h4 class=""common-title-recommend"" title=""" + WebUtility.HtmlEncode(strRecommendedBy) + @""" >Recommended By: " + dispNames.GetHtmlEncodedString() + @" and +" + (RecommendedbyNames.Count - 1).ToString() + @"</h4>";
                }
            }

            // The body is empty in compact mode, the full Description when IsDisplayEntire is set,
            // and the shortened text otherwise. The footer shows RecommendedDate for recommended
            // items and Date for the rest, and the right side shows the main category that
            // EventTypeMapper gives for item.EventType.
            htmlMarkup +=  @"<!-- description -->
                                <p class=""common-description""title=""" + (instrDescription.Replace("\"", "&quot;")) + @""">" + (CASessionInformation.SessionComData.UseCompactUI ? "" : CASessionInformation.IsDisplayEntire ? item.Description.GetSafeString() : tempDescription.GetSafeString()) + @"</p>

                                <!-- footer items -->
                                <p class=""common-info"" >

                                    <!-- date -->
                                    " + BaseHtmlProvider.GetFloatLeftDiv() + @" 
                                        <img class=""common-logoinfo-img"" 
                                             width=""15px"" 
                                             src=""" + ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameCalendar) + @""" />

                                        <span class=""common-logoinfo-text""> " + ((!string.IsNullOrEmpty(item.RecommendedBy) ? item.RecommendedDate.ToString("MMM dd,yyyy HH:mm ") + CASessionInformation.LocalTimeZone : item.Date.ToString("MMM dd,yyyy HH:mm ") + CASessionInformation.LocalTimeZone)) + @"</span>                                             
                                    " + BaseHtmlProvider.EndDiv() + @"
                                    " + BaseHtmlProvider.GetRightAlignDiv() + @" 
                                        <span class=""common-logoinfo-text""> " + Bentley.Connect.Advisor.Entity.Globals.EventTypeMapper.getEventMainCategory(item.EventType) + @"</span>" + BaseHtmlProvider.EndDiv() + @"

                                </p>
                            </div>
                            ";

            return htmlMarkup;
        }
        /// <summary>
        /// Same layout and rules as the EventItem overload. Only the icon differs (FileNameLearn),
        /// and the fields are read from a LiveCoursesItem. A change to one overload usually needs
        /// the same change in the other.
        /// </summary>
        public string GetDefaultHTMLMarkup(LiveCoursesItem item)
        {
            string strRecommendedBy = string.Empty;
            List<string> RecommendedbyNames = null;
            if (!string.IsNullOrEmpty(item.RecommendedBy))
            {
                // Same name handling as for events: split on commas, trim, remove duplicates.
                // Duplicates are counted once in the "and +N" total below.
                RecommendedbyNames = new List<string>(item.RecommendedBy.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(name => name.Trim()).Distinct());
                strRecommendedBy = "Recommended By: ";
                for (int i = 0; i < RecommendedbyNames.Count; i++)
                {
                    strRecommendedBy += RecommendedbyNames[i].Trim();
                    if (i < RecommendedbyNames.Count - 1)
                    {
                        strRecommendedBy += ", ";
                    }
                }
            }
            string badgeState = string.Empty;
            if (!string.IsNullOrEmpty(item.StatusForRecommend) && item.StatusForRecommend.Equals("not viewed"))
            {
                badgeState = @"id=""badgeCompleted"" data-badge=""""";
            }
            // A null RestrictedTitle or RestrictedDescription is derived from the full text using
            // the session length limits. Values already on the item are kept.
            string tempTitle = (item.RestrictedTitle == null) ? StringHelper.GetRestrictedString(item.Title, CASessionInformation.RestrictedTitleLength) : item.RestrictedTitle;
            string tempDescription = (item.RestrictedDescription == null) ? StringHelper.GetRestrictedString(item.Description, CASessionInformation.RestrictedDescriptionLength) : item.RestrictedDescription;
            string instrDescription = item.Description == null ? "" : item.Description;

            // Quotes are replaced so the tooltip stays inside its attribute. Compact mode adds the
            // description because the card body shows none.
            var tooltipText = CASessionInformation.SessionComData.UseCompactUI ? item.Title.Replace("\"", "&quot;") + "\n\n" + instrDescription.Replace("\"", "&quot;") : item.Title.Replace("\"", "&quot;");

            // The itemID here is built as EventLink|Date, the same way as for events, so both item
            // kinds give OpenEventsUrl keys of the same shape.
            string htmlMarkup = @"
                            <div class=""common-item"" itemType=""" + item.Type.ToString() + @""" itemID=""" + WebUtility.HtmlEncode(item.EventLink + "|" + item.Date.ToString()) + @""" itemSubType=""" + item.SubType.ToString() + @""">

                                <!-- icon -->
                                <img class=""content-icon"" 
                                     src=""" + ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameLearn) + @""" 
                                     title=""" + item.Type.ToString() + @""" />";
                                                    
            if (!string.IsNullOrEmpty(strRecommendedBy))
            {
                htmlMarkup += @"<!-- title -->
                                <h4 class=""common-title""" + badgeState + @" style=""margin-bottom:0px""
                                    title=""" + tooltipText + @""" ><a onclick=""OpenEventsUrl('" + GetJSStringAttributeValue(item.EventLink) + @"', '" + GetJSStringAttributeValue(item.EventLink + "|" + item.Date.ToString()) + "', '" + item.Type + @"', '" + item.SubType.ToString() + @"')"" href=""javascript:void(0);"">(" + item.Date.ToString("MMM dd,yyyy HH:mm ") + CASessionInformation.LocalTimeZone + @") " + tempTitle.GetSafeString() + @"</a></h4>";
            }
            else
            {
                htmlMarkup += @"<!-- title -->
                                <h4 class=""common-title"" 
                                    title=""" + tooltipText + @""" ><a onclick=""OpenEventsUrl('" + GetJSStringAttributeValue(item.EventLink) + @"', '" + GetJSStringAttributeValue(item.EventLink + "|" + item.Date.ToString()) + "', '" + item.Type + @"', '" + item.SubType.ToString() + @"')"" href=""javascript:void(0);"">" + tempTitle.GetSafeString() + @"</a></h4>";
            }
            
            // RecommendedbyNames is non-null in this branch, because strRecommendedBy is only
            // non-empty after the list was built.
            if (!string.IsNullOrEmpty(strRecommendedBy))
            {
                if (RecommendedbyNames.Count == 1)
                {
                    htmlMarkup += @"<h4 class=""common-title-recommend"" title=""" + WebUtility.HtmlEncode(strRecommendedBy) + @""" >Recommended By: " + RecommendedbyNames[0].GetHtmlEncodedString() + @"</h4>";
                }
                else
                {
                    var firtsSpaceFound = RecommendedbyNames[0].Split(' ')[0];
                    var dispNames = string.IsNullOrEmpty(firtsSpaceFound) ? RecommendedbyNames[0] : firtsSpaceFound;
                    htmlMarkup += @"<h4 class=""common-title-recommend"" title=""" + WebUtility.HtmlEncode(strRecommendedBy) + @""" >Recommended By: " + dispNames.GetHtmlEncodedString() + @" and +" + (RecommendedbyNames.Count - 1).ToString() + @"</h4>";
                }
            }

            // The description and footer follow the EventItem rules: empty in compact mode, full
            // or shortened text otherwise, and the recommended date in place of the event date
            // when recommenders exist.
            htmlMarkup +=  @"<!-- description -->
                                <p class=""common-description"" title=""" + (instrDescription.Replace("\"", "&quot;")) + @""">" + (CASessionInformation.SessionComData.UseCompactUI ? "" : CASessionInformation.IsDisplayEntire ? item.Description.GetSafeString() : tempDescription.GetSafeString()) + @"</p>

                                <!-- footer items -->
                                <p class=""common-info"" >

                                    <!-- date -->
                                    " + BaseHtmlProvider.GetFloatLeftDiv() + @" 
                                        <img class=""common-logoinfo-img"" 
                                             width=""15px"" 
                                             src=""" + ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameCalendar) + @""" />

                                        <span class=""common-logoinfo-text""> " + ((!string.IsNullOrEmpty(item.RecommendedBy) ? item.RecommendedDate.ToString("MMM dd,yyyy HH:mm ") + CASessionInformation.LocalTimeZone : item.Date.ToString("MMM dd,yyyy HH:mm ") + CASessionInformation.LocalTimeZone)) + @"</span>                                             
                                    " + BaseHtmlProvider.EndDiv() + @"
                                    " + BaseHtmlProvider.GetRightAlignDiv() + @" 
                                        <span class=""common-logoinfo-text""> " + Bentley.Connect.Advisor.Entity.Globals.EventTypeMapper.getEventMainCategory(item.EventType) + @"</span>" + BaseHtmlProvider.EndDiv() + @"

                                </p>

                            </div>
                            ";

            return htmlMarkup;
        }
        /// <summary>
        /// Returns the whole page. Through the out parameter it also returns how many items fell
        /// into the four slots combined.
        /// </summary>
        public string GetEventsDisplayDocument(List<CommonItem> itemsList, out int numberOfItemsDisplayed)
        {
            // Order matters in this string. The library includes come first, then the callbacks:
            // OpenEventsUrl receives the title links' onclick arguments, and EventsDateChanged
            // receives the calendar's picks. The calendar script comes after both, since it calls
            // EventsDateChanged and attaches to the #datepicker div in the body.
            string styleMarkup = BaseHtmlProvider.CSSOpenSansFont +
                                    BaseHtmlProvider.CSSBootstrap +
                                    BaseHtmlProvider.CSSBootstrapDatePicker +
                                    BaseHtmlProvider.CSSBentleyUILibrary +
                                    BaseHtmlProvider.CSSCustom +
                                    BaseHtmlProvider.CSSContextMenu +
                                    BaseHtmlProvider.JSJquery +
            BaseHtmlProvider.JSCustom +
            BaseHtmlProvider.JSContextMenuJquery +
            BaseHtmlProvider.JSCustomContextMenuJquery +
            BaseHtmlProvider.JSContextMenuPosition +
            BaseHtmlProvider.JSMoment +
                                    BaseHtmlProvider.JSBootstrap +
                                    BaseHtmlProvider.JSBootstrapDatePicker +
                                    BaseHtmlProvider.GetJSCallbackMarkup("OpenEventsUrl", new List<string>() { "url", "itemID", "type", "itemSubType" }) +
                                    BaseHtmlProvider.GetJSCallbackMarkup("EventsDateChanged", new List<string>() { "newDate" }) +
                                    BaseHtmlProvider.GetJSCallbackMarkup("WriteToFavorite", new List<string>() { "type", "id" }) +
                                    BaseHtmlProvider.GetJSCallbackMarkup("RemoveFavorite", new List<string>() { "type", "id" }) +
                                    BaseHtmlProvider.GetJSCallbackMarkup("WriteToRecommendList", new List<string>() { "type", "id" }) +
                                    BaseHtmlProvider.GetJSCallbackMarkup("RemoveRecommendedItem", new List<string>() { "type", "id" }) +
                                    this.GetCalendarJSMarkup(itemsList) +
            BaseHtmlProvider.GetContextMenuHideJSMarkup() +
            BaseHtmlProvider.GetContextMenuJSMarkup() +
            BaseHtmlProvider.GetJSZoomLevelModificationMarkup();

            // The interpolation calls GetEventsContentMarkup, which is where
            // numberOfItemsDisplayed is assigned. The calendar script fills the empty #datepicker
            // div when the page runs.
            string bodyMarkup = $@"
                            <div class=""list-container"" >
                                <div class=""centered-inner"" 
                                     id=""datepicker"" >
                                </div>
                                <div>{ GetEventsContentMarkup(itemsList, out numberOfItemsDisplayed) }
                                </div>
                            </div> 
                            ";

            string htmlMarkup = BaseHtmlProvider.GetHTMLDocument(styleMarkup, bodyMarkup, "body-fix");

            return htmlMarkup;
        }


        #endregion

        #region Private Helper Methods

        /// <summary>
        /// Walks four back-to-back slots starting at SelectedDate, each filtered as [start, end).
        /// With SelectedDate as day D: today is [D, D+1), tomorrow is [D+1, D+2), the week slot is
        /// [D+2, D+10), and later is [D+10, D+10 plus 999 years). Together they cover every item
        /// from D on, and the total adds up each slot's count.
        /// </summary>
        private string GetEventsContentMarkup(List<CommonItem> itemsList, out int numberOfItemsDisplayed)
        {
            string contentMarkup = string.Empty;
            numberOfItemsDisplayed = 0;
            DateTime slotStartDate = SelectedDate;
            DateTime slotEndDate = SelectedDate.AddDays(1);
            // The resource headings for today, tomorrow and the next seven days appear only when
            // SelectedDate is the current date. For any other day the headings are formatted
            // dates.
            string headingText = (slotStartDate == DateTime.Now.Date) ? Resources.EventsToday : slotStartDate.Date.ToString("MMM dd, yyyy");
            int currentNumberOfItemsFound = 0;
            contentMarkup += GetEventsRangeMarkup(headingText, itemsList, slotStartDate, slotEndDate, out currentNumberOfItemsFound);
            numberOfItemsDisplayed += currentNumberOfItemsFound;

            //Tomorrow
            slotStartDate = SelectedDate.AddDays(1);
            slotEndDate = SelectedDate.AddDays(2);
            headingText = (slotStartDate == DateTime.Now.Date.AddDays(1)) ? Resources.EventsTomorrow : slotStartDate.ToString("MMM dd, yyyy");
            currentNumberOfItemsFound = 0;
            contentMarkup += GetEventsRangeMarkup(headingText, itemsList, slotStartDate, slotEndDate, out currentNumberOfItemsFound);
            numberOfItemsDisplayed += currentNumberOfItemsFound;

            // The week slot starts where tomorrow's slot ended. slotEndDate is set to start plus
            // seven days, and that value is the last day printed in the heading.
            slotStartDate = slotEndDate.AddDays(0);
            slotEndDate = slotStartDate.AddDays(7);
            headingText = (slotStartDate == DateTime.Now.Date.AddDays(2)) ? Resources.EventsNext7Days : slotStartDate.ToString("MMM dd, yyyy") + " - " + slotEndDate.ToString("MMM dd, yyyy");
            currentNumberOfItemsFound = 0;
            contentMarkup += GetEventsRangeMarkup(headingText, itemsList, slotStartDate, slotEndDate.AddDays(1), out currentNumberOfItemsFound); //Not sure why this is needed, but a query will not compare the breakover point
            numberOfItemsDisplayed += currentNumberOfItemsFound;

            // The later slot starts one day after the printed week end, which is the same bound
            // the week query used, so no item falls into two slots or into neither.
            slotStartDate = slotEndDate.AddDays(1);
            slotEndDate = slotStartDate.AddYears(999);
            headingText = Resources.EventsLater;
            currentNumberOfItemsFound = 0;
            contentMarkup += GetEventsRangeMarkup(headingText, itemsList, slotStartDate, slotEndDate, out currentNumberOfItemsFound);
            numberOfItemsDisplayed += currentNumberOfItemsFound;

            return contentMarkup;
        }
        /// <summary>
        /// Writes the heading, then either the NoEvents text or one card per item. The count comes
        /// back through the out parameter, even when it is zero.
        /// </summary>
        private string GetEventsRangeMarkup(string heading, List<CommonItem> itemsList, DateTime startDate, DateTime endDate, out int itemsFoundInDataSpan)
        {
            itemsFoundInDataSpan = 0;
            string contentMarkup = string.Empty;
            IEnumerable<CommonItem> filteredItems = null;
            if (itemsList != null && itemsList.Count > 0)
            {
                // The Where is lazy. Count() here, Count() in the check below and the foreach each
                // run the filter over itemsList again.
                filteredItems = itemsList.Where(item => item.Date >= startDate && item.Date < endDate);
                itemsFoundInDataSpan = (filteredItems != null) ? filteredItems.Count() : 0;
            }
            contentMarkup += string.Format(
                            @"
                       <h3><b>{0}</b></h3>
                        ", heading
            );
            // A null list, an empty list and an empty filter result all give the NoEvents
            // paragraph under the heading.
            if (itemsList == null || itemsList.Count == 0 || filteredItems == null || filteredItems.Count() == 0)
            {
                contentMarkup += string.Format(@"
                            <p>{0}</p>
                            ", Resources.NoEvents);
            }
            else
            {
                foreach (CommonItem item in filteredItems)
                {
                    // The cast to dynamic makes the call pick the ToDefaultHTMLMarkup overload
                    // that matches each item's runtime type rather than CommonItem.
                    contentMarkup += Extenstions.ToDefaultHTMLMarkup((dynamic)item);
                }
            }

            return contentMarkup;
        }
        /// <summary>
        /// Emits the script that starts the inline datepicker with the item dates embedded. It
        /// marks those days with the active-date class and sends each pick to EventsDateChanged.
        /// </summary>
        private string GetCalendarJSMarkup(List<CommonItem> itemsList)
        {
            // beforeShowDay builds day/month/year with no zero padding, matching the strings from
            // GetActiveDates, so for month 3 day 5 both sides give "5/3/" plus the year. The
            // changeDate handler sends month/day/year instead.
            string contentMarkup = @"
                            <script type=""text/javascript"">

                                 $(function() {
                                     var active_dates = " + this.GetActiveDates(itemsList) + @" ;

                                     $(""#datepicker"").datepicker({
                                         startDate : 'd',
                                         endDate: '+61d',
                                         format: ""dd/mm/yyyy"",
                                         todayHighlight: true,
                                         inline: true,
                                         beforeShowDay: function(date) {
                                             var d = date;
                                             var curr_date = d.getDate();
                                             var curr_month = d.getMonth() + 1; //Months are zero based
                                             var curr_year = d.getFullYear();
                                             var formattedDate = curr_date + ""/"" + curr_month + ""/"" + curr_year
                                            

                                             if ($.inArray(formattedDate, active_dates) != -1) {
                                                 return {
                                                     classes: ""active-date""
                                                 };
                                             }
                                             return;
                                         }
                                     }).on(""changeDate"", function(e) {
                                            var d1 = e.date;
                                            if (d1 != null)
                                            {
                                                var month = d1.getMonth() + 1;
                                                var formatedDateTime = month + ""/"" + d1.getDate() + ""/"" + d1.getFullYear();
                                                EventsDateChanged(formatedDateTime);
                                            }
                                     });
                                    $(""#datepicker"").datepicker('update', new Date(" + SelectedDate.Year.ToString() + ", " + (SelectedDate.Month - 1).ToString() + ", " + SelectedDate.Day.ToString() + @"));

                                 });
                            </script>
                            ";

            return contentMarkup;
        }

        /// <summary>
        /// Makes a value fit inside a single-quoted JavaScript string that sits in an HTML
        /// attribute. A null value gives an empty string.
        /// </summary>
        private static string GetJSStringAttributeValue(string value)
        {
            if (value == null)
                return string.Empty;
            // Backslashes are doubled first so the escapes added afterwards are not doubled again.
            // Quotes, CR, LF, U+2028 and U+2029 become escapes, and < and > become \x3C and \x3E.
            // For a'b this step yields a\'b.
            string jsValue = value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"")
                                  .Replace("\r", "\\r").Replace("\n", "\\n").Replace("\u2028", "\\u2028")
                                  .Replace("\u2029", "\\u2029").Replace("<", "\\x3C").Replace(">", "\\x3E");
            // HTML-encoding comes last, so a\'b becomes a\&#39;b. The browser decodes the
            // attribute back to a\'b before the script parses it.
            return WebUtility.HtmlEncode(jsValue);
        }

        /// <summary>
        /// Returns a JavaScript array literal of quoted day/month/year strings, one per item. Days
        /// with several items repeat, and an empty list gives "[]".
        /// </summary>
        private string GetActiveDates(List<CommonItem> itemsList)
        {
            string strDates = "[";
            foreach (var item in itemsList)
            {
                string formattedDate = item.Date.Day.ToString() + "/" + item.Date.Month.ToString() + "/" + item.Date.Year.ToString();
                strDates += "\"" + formattedDate + "\"";
                // A comma is added after every item except one that equals the list's last
                // element.
                if (!itemsList.LastOrDefault().Equals(item))
                    strDates += @",";
            }
            strDates += "]";
            return strDates;
        }
        #endregion
    }
}
