/*
 * Models one Yammer message as a CommonItem whose Type is fixed to YammerContent, whatever value
 * is assigned. Title, Description and Author are stored through the inherited GetSafeHtmlString,
 * and Title is trimmed on read. Author and Link read as an empty string instead of null.
 * LastUpdatedDate is a string view over the same m_date that Date exposes. Reading it formats that
 * date in the invariant culture, and writing it parses the string, using the current local time
 * when parsing fails. The Yammer-specific members such as MessageID, SenderID, ThreadId and
 * NotifiedUsers are plain storage with no checks.
 */
using System;
using System.Collections.Generic;
using Bentley.Connect.Advisor.Entity.Globals;
using Newtonsoft.Json;
using Bentley.Connect.Advisor.Entity.Enums;
using System.Windows;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using System.Globalization;

namespace Bentley.Connect.Advisor.Entity
{
    [Serializable]
    public class YammerItem : CommonItem
    {
        public override ContentType Type
        {
            get { return ContentType.YammerContent; }
            // The setter discards the incoming value and stores YammerContent.
            set { m_type = ContentType.YammerContent; }
        }
        public override string Title
        {
            get { return m_title.Trim(); }
            set
            {
                m_title = GetSafeHtmlString(value);
            }
        }



        public override string RestrictedTitle
        {
            get { return m_restrictedTitle; }
            set { m_restrictedTitle = value; }
        }

        public override String Description
        {
            get { return m_description; }
            set
            {

                m_description = GetSafeHtmlString(value);
            }
        }

        public override string RestrictedDescription
        {
            get { return m_restrictedDescription; }
            set
            {

                m_restrictedDescription = value;
            }
        }

        public override String Author
        {
            get
            {
                // A null author becomes an empty string and is stored back, so the getter never
                // returns null; Link below does the same.
                if (string.IsNullOrEmpty(m_author))
                {
                    m_author = "";
                }
                return m_author;
            }
            set
            {
                m_author = GetSafeHtmlString(value);
            }
        }

        public String Link
        {
            get
            {
                if (string.IsNullOrEmpty(m_link))
                {
                    m_link = "";
                }
                return m_link;
            }
            set
            {

                m_link = value;

            }
        }

        public override DateTime Date
        {
            get { return m_date; }
            set { m_date = value; }
        }

        public override ContentSubType SubType
        {
            get { return m_subtype; }
            set { m_subtype = value; }
        }

        public String LastUpdatedDate
        {
            get
            {
                // Writes with DateTimeFormatter2, which is a different constant from the
                // DateTimeFormator that the setter uses for strings ending in "(UTC)".
                return m_date.ToString(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.DateTimeFormatter2, DateTimeFormatInfo.InvariantInfo);
            }
            set
            {
                try
                {
                    // Strings ending in "(UTC)" must match DateTimeFormator exactly; any other
                    // string drops a trailing zone (letters or a numeric offset) before a free parse.
                    if (value.EndsWith("(UTC)"))
                    {
                        m_date = DateTime.ParseExact(value, Bentley.Connect.SmartAdvisor.UI.Properties.Constants.DateTimeFormator, DateTimeFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        // An empty string fails to parse, and that exception is caught below too.
                        m_date = DateTime.Parse(System.Text.RegularExpressions.Regex.Replace(value, @"\s+([A-Za-z]+|[+-]\d{4})$", ""), DateTimeFormatInfo.InvariantInfo);
                    }
                }
                catch (Exception)
                {
                    // Any failure, including a null value whose EndsWith call throws, replaces the
                    // date with DateTime.Now. That value is local time and is not converted to
                    // UTC, and the previous date is lost.
                    m_date = DateTime.Now;
                }
            }
        }



        public override double Relevance
        {
            get { return m_relevance; }
            set { m_relevance = value; }
        }

        public override List<string> Categories { get; set; }

        public override String Views { get; set; }

        public override string Id { get; set; }

        /// <summary>
        /// Returns an empty string; Yammer items add nothing to debug output.
        /// </summary>
        public override string ToDebugString()
        {
            return string.Empty;
        }

        /// <summary>
        /// Stays null until assigned, because nothing in this class creates the list.
        /// </summary>
        public List<String> NotifiedUsers { get; set; }

        //Below Properties are related to Yammer
        public String MessageID
        {
            // Backed by m_messageId; the Yammer members below are auto-properties with no
            // validation.
            get { return m_messageId; }
            set { m_messageId = value; }
        }

        public String SenderID { get; set; }
        public String RepliedToID { get; set; }
        public String GroupName { get; set; }
        public String LikedBy { get; set; }
        public String MugshotUrl { get; set; }

        public bool IsLiked { get; set; }

        public String ThreadId { get; set; }

        public String Created { get; set; }

        public String Url { get; set; }

        private string m_link;
        private string m_messageId;


    }
}
