/*
 * Maps one RSS feed item to and from XML through XmlSerializer attributes, decoding HTML entities
 * (URL escapes for the link) as elements are set. Getters derive display values from the stored
 * fields. The title getter strips a leading forum or wiki label and any chain of "RE:" markers.
 * Restricted title and description fall back to shortened forms, and author and creator each fall
 * back to the other. PubDate converts between element text and Date, and SetContentType picks the
 * item's ContentType from the URL of the feed it came from.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Bentley.Connect.Advisor.UI.HtmlProviders;
using Bentley.Connect.Advisor.UI.Properties;
using System.Net;
using System.Globalization;

namespace Bentley.Connect.Advisor.UI.Model
{
    /// <summary>
    /// Represents a single RSS feed Item.
    /// </summary>
    [Serializable]
    public class RSSItem : CommonItem
    {
        #region fields

        /// <summary>
        /// Filled from the Dublin Core creator element and used as Author's fallback when no author
        /// element was read.
        /// </summary>
        private string m_creator;
        private string m_link;
        private string m_guid;

        #endregion

        #region properties

        /// <summary>
        /// Not part of the XML, so it holds its default after deserialization until SetContentType
        /// or a caller assigns it.
        /// </summary>
        [XmlIgnore]
        public override ContentType Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        [XmlElement("title")]
        public override string Title
        {
            get
            {
                // Cleaning only starts when the title contains a colon. Any exception is swallowed
                // and the current m_title is returned trimmed: for example, "Forum:" has nothing
                // after the colon, so Substring(7) on six characters throws and "Forum:" is
                // returned as is.
                try
                {
                    string value = "";
                    string[] sarr = m_title.Split(':');
                    if (sarr != null && sarr.Length > 1)
                    {
                        if (sarr[0].ToLower().Contains("forum") || sarr[0].ToLower().Contains("wiki"))
                        {
                            // Skips the label, the colon and one following character, assumed to
                            // be a space. Example: "Forum: RE: re: Help" has a label length of 5,
                            // so Substring(7) gives "RE: re: Help".
                            value = m_title.Substring(sarr[0].Length + 2);
                            // The cleaned text is written back into m_title, so later reads, XML
                            // output and ToDebugString all see the shortened title.
                            m_title = value;
                        }

                        // Continuing the example, "RE: re: Help" loses its first marker to give
                        // "re: Help". The comparison is case-insensitive through ToUpper, so the
                        // next pass gives "Help", and the loop stops once no marker leads.
                        while (m_title.ToUpper().Trim().StartsWith("RE:"))
                        {
                            value = m_title.Trim().Substring(3);
                            m_title = value.Trim();
                        }
                    }
                }
                catch (Exception) { }
                // with Trim the title is coming blank as a space is the title
                return m_title.Trim();
            }
            set
            {
                // Decoding happens once on set, so "&amp;" is stored as "&".
                m_title = WebUtility.HtmlDecode(value);
            }
        }

        [XmlIgnore]
        public override string RestrictedTitle
        {
            get
            {
                // While no explicit value has been set, the title is recomputed from the cleaned
                // Title on each read using the configured length. Any non-null assignment
                // overrides it.
                if (m_restrictedTitle == null)
                {
                    return RssFeedReader.GetRestrictedString(Title, SmartAdvisorInformation.RestrictedTitleLength);
                }
                else
                {
                    return m_restrictedTitle;
                }
            }

            set
            {
                m_restrictedTitle = value;
            }
        }

        [XmlElement("description")]
        public override string Description
        {
            get
            {
                return m_description;
            }
            set
            {
                m_description = WebUtility.HtmlDecode(value);
            }
        }

        [XmlIgnore]
        public override string RestrictedDescription
        {
            get
            {
                // Same fallback as RestrictedTitle, using the raw decoded description and the
                // description length limit.
                if (m_restrictedDescription == null)
                {
                    return RssFeedReader.GetRestrictedString(Description, SmartAdvisorInformation.RestrictedDescriptionLength);
                }
                else
                {
                    return m_restrictedDescription;
                }
            }

            set
            {
                m_restrictedDescription = value;
            }
        }

        [XmlElement("author")]
        public override string Author
        {
            get
            {
                // The fallback is stored in m_author, so once it is non-empty, later changes to
                // Creator no longer show here.
                if (string.IsNullOrEmpty(m_author))
                {
                    m_author = m_creator;
                }
                return m_author;
            }
            set
            {
                m_author = WebUtility.HtmlDecode(value);
            }
        }
        
        [XmlIgnore]
        public override DateTime Date
        {
            get { return m_date; }
            set { m_date = value; }
        }

        [XmlIgnore]
        public override double Relevance
        {
            get { return m_relevance; }
            set { m_relevance = value; }
        }

        [XmlElement("category")]     
        public override List<string> Categories
        {
            get { return m_categories; }
            set
            {
                m_categories = value;
                // Decodes entries in place, so the list passed in is itself changed. The value
                // must not be null, because Count is read before any check.
                if(m_categories.Count > 0)
                {
                    for(int categoryNumber=0; categoryNumber< m_categories.Count; categoryNumber++)
                    {
                        m_categories[categoryNumber] = WebUtility.HtmlDecode(m_categories[categoryNumber]);
                    }
                }
            }
        }

        [XmlElement(ElementName = "creator", Namespace = "http://purl.org/dc/elements/1.1/")]
        public string Creator
        {
            get
            {
                // Mirror of Author's fallback: the author is copied in and kept once it is
                // non-empty.
                if (string.IsNullOrEmpty(m_creator))
                {
                    m_creator = m_author;
                }
                return m_creator;
            }
            set
            {
                m_creator = WebUtility.HtmlDecode(value);
            }
        }

        [XmlElement("link")]
        public string Link
        {
            get { return m_link; }
            set
            {
                // URL-decoded rather than HTML-decoded, so for example "%20" becomes a space.
                m_link = WebUtility.UrlDecode(value);
            }
        }

        [XmlElement("pubDate")]
        public string PubDate
        {
            get
            {
              // Always written with Constants.DateTimeFormator and invariant culture, whatever
              // format the value was originally read in.
              return m_date.ToString(Constants.DateTimeFormator, DateTimeFormatInfo.InvariantInfo);
            }
            set
            {
               try
                {
                    // Values ending in "(UTC)" must match Constants.DateTimeFormator exactly, or
                    // the exception falls through to the catch below.
                    if (value.EndsWith("(UTC)"))
                    {
                        m_date = DateTime.ParseExact(value, Constants.DateTimeFormator, DateTimeFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        // Parses with invariant culture and converts to UTC using the zone ("GMT"
                        // or a numeric offset). Otherwise drops the last three characters, such as
                        // a zone name, and parses the rest with no zone.
                        DateTime parsed;
                        if (!DateTime.TryParse(value, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AdjustToUniversal, out parsed))
                        {
                            // A value shorter than three characters makes Substring throw, which
                            // also lands in the catch.
                            parsed = DateTime.Parse(value.Substring(0, (value.Length -3)), DateTimeFormatInfo.InvariantInfo);
                        }
                        m_date = parsed;
                    }

                }
               catch (Exception)
                {
                    // Any failure, including a null value (EndsWith throws), sets Date to the
                    // current local time instead of leaving the previous date.
                    m_date = DateTime.Now;
                }
                         
            }
        }

        [XmlElement("guid")]
        public string Guid
        {
            get { return m_guid; } 
            set
            {
                m_guid = WebUtility.HtmlDecode(value);
            }
        }

        [XmlIgnore]
        public override string Views
        {
            get { return m_views; }
            set { m_views = value; }
        }

        #endregion

        /// <summary>
        /// Method to convert internal data representation to HTML.
        /// </summary>
        /// <returns>HTML representation of the internal data.</returns>
        public override string ToDefaultHTMLMarkup()
        {
            // Rendering is delegated to the shared RssHtmlProvider instance, which receives this
            // whole item.
            return RssHtmlProvider.Instance.GetDefaultHTMLMarkup(this);
        }
        /// <summary>
        /// To String Method for debugging.
        /// </summary>
        /// <returns></returns>
        public override string ToDebugString()
        {
            // Reads fields directly instead of getters, so the author and creator fallbacks are
            // not applied. Title appears cleaned only if the Title getter has already run.
            string debugString = string.Empty;
            try
            {
                debugString = debugString + "{";
                debugString = debugString + @"""Title"":""" + m_title + @""",";
                debugString = debugString + @"""RestrictedTitle"":""" + m_restrictedTitle + @""",";
                debugString = debugString + @"""Description"":""" + m_description + @""",";
                debugString = debugString + @"""RestrictedDescription"":""" + m_restrictedDescription + @""",";
                debugString = debugString + @"""Author"":""" + m_author + @""",";
                debugString = debugString + @"""Date"":""" + m_date + @""",";
                debugString = debugString + @"""Relevance"":""" + m_relevance + @""",";
                debugString = debugString + @"""Categories"":""" + string.Join(", ", m_categories.ToArray()) + @""",";
                debugString = debugString + @"""Views"":""" + m_views + @""",";
                debugString = debugString + @"""Creator"":""" + m_creator + @""",";
                debugString = debugString + @"""Link"":""" + m_link + @""",";
                debugString = debugString + @"""Guid"":""" + m_guid + @""",";
                debugString = debugString + @"""ContentType"":""" + m_type + @"""";
                debugString = debugString + "}";
            }
            catch (Exception e)
            {
                debugString = debugString + "--------------caught Exception-----------------";
                debugString = debugString + e.ToString();
                debugString = debugString + "------------------Exception---------------------";
            }

            return debugString;
        }

        /// <summary>
        /// Setting the type of feed.
        /// </summary>
        /// <param name="url"></param>
        public void SetContentType(string url)
        {
            // Checks run in order: an exact match on the news URL comes first, then any URL
            // containing the communities host. Everything else becomes RapidFeeds.
            if (url.Equals(Constants.newsAndAnnouncementsUrl))
            {
                Type = ContentType.News;
            }
            
            else if (url.Contains(Constants.communitiesHostUrl))
            {
                Type = ContentType.Communities;
            }       
          
            else
            {
                Type = ContentType.RapidFeeds;
            }
        }
    }
}
