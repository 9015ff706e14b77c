/*
 * Represents one communities search result or RSS feed entry. It is filled either by XmlSerializer
 * from feed elements (title, description, author, category, Dublin Core creator, link, pubDate,
 * guid) or by the constructor from a CommunitiesRawItem. Setters normalize input as it arrives:
 * text fields go through GetSafeHtmlString, categories, creator and guid are HTML-decoded, and the
 * link is URL-decoded. Author and Creator each fall back to the other when empty, and the Title
 * getter strips forum or wiki prefixes and reply markers on read, storing the result. One date
 * field is shared by the DateTime Date property and the pubDate text.
 */
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.Entity.Enums;

namespace Bentley.Connect.Advisor.Entity
{
    [Serializable]
    public class RSSItem : CommonItem, Bentley.Connect.Cloud.Interface.ICommunitiesItem
    {
        /// <summary>
        /// Public backing fields for Creator, Link and Guid; writing them directly skips the
        /// decoding that the setters apply.
        /// </summary>
        public string m_creator;
        public string m_link;
        public string m_guid;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to build items from feed XML.
        /// </summary>
        public RSSItem()
        {
            
        }

        /// <summary>
        /// Creates Instance of RSSItem from SearchResponse Object
        /// </summary>
        /// <param name="rawItem">SearchResponse Object</param>
        public RSSItem(CommunitiesRawItem rawItem)
        {
            #region Author
            // The first listed user becomes both creator and author; if the lookup throws, both
            // are set to empty strings.
            try
            {
                if (rawItem.Users != null && rawItem.Users.Count > 0)
                {
                    Creator = rawItem.Users[0].DisplayName;
                    Author = rawItem.Users[0].DisplayName;
                }
            }
            catch (Exception ex)
            {
                Creator = string.Empty;
                Author = string.Empty;
            }
            #endregion (Author)

            #region Relevance
            try
            {
                if (rawItem.SearchFields != null)
                {
                    // A missing score field, or a value that double.Parse rejects, leaves
                    // Relevance at 0.0. Invariant culture means "1.5" parses as one and a half on
                    // any system locale.
                    if (rawItem.SearchFields.Where(p => p.Name == "score").FirstOrDefault().Value != null)
                        Relevance = double.Parse(rawItem.SearchFields.Where(p => p.Name == "score").FirstOrDefault().Value, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex)
            {
                Relevance = 0.0;
            }
            #endregion (Relevance)

            #region GUID
            if (rawItem.GuidId != null)
                Guid = rawItem.GuidId;
            else
                Guid = string.Empty;
            #endregion (GUID)

            #region URL
            if (rawItem.Url != null)
                Link = rawItem.Url;
            else
                Link = string.Empty;
            #endregion (URL)

            #region Date
            // Falls back to the current time in UTC when the raw item carries no date.
            if (rawItem.Date != null)
                Date = rawItem.Date;
            else
                Date = DateTime.Now.ToUniversalTime();
            #endregion (Date)

            #region Description
            if (rawItem.Body != null)
                Description = rawItem.Body;
            else
                Description = string.Empty;
            #endregion (Description)

            #region Title
            // Goes through the Title setter, so the stored text is the GetSafeHtmlString form;
            // prefix stripping happens later, on read.
            if (rawItem.Title != null)
                Title = rawItem.Title;
            else
                Title = string.Empty;
            #endregion (Title)

            #region Category
            if (rawItem.Tags != null)
            {
                // The list must exist before the parallel loop adds to it; with zero entries the
                // setter's decode loop does nothing, so each tag is decoded as it is added.
                Categories = new List<string>();
                // Tags are added from several threads, so the lock around the shared List is
                // needed, and the final order of Categories need not match the order of
                // rawItem.Tags.
                Parallel.ForEach(rawItem.Tags, r =>
                {
                    lock (Categories)
                    {
                        Categories.Add(WebUtility.HtmlDecode(r.Value));
                    }
                });
                    
            }
            else
                Categories = new List<string>();
            #endregion (Category)

            // Set last; the Type setter stores any value, so this is what marks the item as a
            // communities result.
            Type = ContentType.Communities;
        }

        /// <summary>
        /// Specifies the item type ( Products, Services, Resources, Communities, Trainnings, etc.)
        /// </summary>
        [XmlIgnore]
        public override ContentType Type
        {
            // Stores whatever is assigned; XmlIgnore keeps it out of feed XML.
            get
            {
                return m_type;
            }
            set
            {
                m_type = value;
            }
        }

        /// <summary>
        /// Specifies the sub item type ( User Articles, Bentley Articles, etc)
        /// </summary>
        public override ContentSubType SubType
        {
            get
            {
                return m_subtype;
            }
            set
            {
                m_subtype = value;
            }
        }

        /// <summary>
        /// Specifies the Title of the search result item
        /// </summary>
        [XmlElement("title")]
        public override string Title
        {
            // Reading the title rewrites m_title. If the text has a colon and the part before the
            // first colon contains forum or wiki in any case, that part, the colon and the next
            // character are dropped; then leading RE: markers are removed repeatedly. Example:
            // "Forum: RE: Re: Hello" becomes "RE: Re: Hello", then "Re: Hello", then "Hello". A
            // title like "Wiki:" makes Substring throw, and the empty catch keeps the title
            // unchanged.
            get
            {
                try
                {
                    string title = "";
                    string[] titleString = m_title.Split(':');
                    if (titleString != null && titleString.Length > 1)
                    {
                        if (titleString[0].ToLower().Contains("forum") || titleString[0].ToLower().Contains("wiki"))
                        {
                            title = m_title.Substring(titleString[0].Length + 2);
                            m_title = title;
                        }
                        // Runs only for titles that contain a colon; it compares after ToUpper and
                        // Trim, so "Re:", "re:" and leading spaces are all caught.
                        while (m_title.ToUpper().Trim().StartsWith("RE:"))
                        {
                            title = m_title.Trim().Substring(3);
                            m_title = title.Trim();
                        }
                    }
                }
                catch { }
                return m_title.Trim();
            }
            set
            {
                m_title = GetSafeHtmlString(value);
            }
        }

        /// <summary>
        /// Specifies the restricted version of Title of the search result item
        /// </summary>
        [XmlIgnore]
        public override string RestrictedTitle
        {
            get
            {
                // Cuts the raw stored m_title, so the prefix stripping done by the Title getter
                // shows here only after Title has been read once.
                if (m_restrictedTitle == null)
                    return StringHelper.GetRestrictedString(m_title, CASessionInformation.RestrictedTitleLength);
                else
                    return m_restrictedTitle;
            }
            set
            {
                m_restrictedTitle = value;
            }
        }

        /// <summary>
        /// Specifies the Description of the search result item
        /// </summary>
        [XmlElement("description")]
        public override string Description
        {
            get
            {
                return m_description;
            }
            set
            {
                m_description = GetSafeHtmlString(value);
            }
        }

        /// <summary>
        /// Specifies the restricted version of Description of the search result item
        /// </summary>
        [XmlIgnore]
        public override string RestrictedDescription
        {
            get
            {
                if (m_restrictedDescription == null)
                    return StringHelper.GetRestrictedString(m_description, CASessionInformation.RestrictedDescriptionLength);
                else
                    return m_restrictedDescription;
            }
            set
            {
                m_restrictedDescription = value;
            }
        }

        /// <summary>
        /// Specifies the Author of the search result item
        /// </summary>
        [XmlElement("author")]
        public override string Author
        {
            get
            {
                // Falls back to the creator and stores it, so Author and Creator agree after
                // either is read; if both are empty the result stays empty or null.
                if (string.IsNullOrEmpty(m_author))
                {
                    m_author = m_creator;
                }
                return m_author;
            }
            set
            {
                m_author = GetSafeHtmlString(value);
            }
        }

        /// <summary>
        /// Specifies the date of the publication of the search item
        /// </summary>
        [XmlIgnore]
        public override DateTime Date
        {
            get
            {
                return m_date;
            }
            // Stored as given with no time zone conversion; XmlIgnore leaves pubDate as the only
            // date carried in feed XML.
            set
            {
                m_date = value;
            }
        }

        /// <summary>
        /// Specifies the relevance of the search item to the search query
        /// </summary>
        [XmlIgnore]
        public override double Relevance
        {
            get
            {
                return m_relevance;
            }
            set
            {
                m_relevance = value;
            }
        }

        /// <summary>
        /// Specifies the the categories of the search result item
        /// </summary>
        [XmlElement("category")]
        public override List<string> Categories
        {
            get
            {
                return m_categories;
            }
            set
            {
                m_categories = value;
                // Expects a non-null list. Entries are HTML-decoded in place, so the caller's list
                // changes too: "A &amp; B" becomes "A & B".
                if (m_categories.Count > 0)
                {
                    for (int i = 0; i < m_categories.Count; i++)
                    {
                        m_categories[i] = WebUtility.HtmlDecode(m_categories[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Creator of an item
        /// </summary>
        [XmlElement(ElementName = "creator", Namespace = "http://purl.org/dc/elements/1.1/")]
        public string Creator
        {
            get
            {
                // Mirror of the Author fallback: an empty creator takes the author value, which
                // went through GetSafeHtmlString rather than HtmlDecode.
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

        /// <summary>
        /// Specifies the URL of the the search result item
        /// </summary>
        [XmlElement("link")]
        public string Link
        {
            get
            {
                return m_link;
            }
            set
            {
                // URL-decoding turns "a%20b" into "a b" and "+" into a space.
                m_link = WebUtility.UrlDecode(value);
            }
        }

        /// <summary>
        /// Specifies the Date in an RFC 822 format ( Constants.DateTimeFormatter ) of the item
        /// </summary>
        [XmlElement("pubDate")]
        public string PubDate
        {
            get
            {
                // Formats with Constants.DateTimeFormatter2 and invariant month and day names, so
                // the output text does not depend on the system culture.
                return m_date.ToString(Constants.DateTimeFormatter2, CultureInfo.InvariantCulture.DateTimeFormat);
            }
            set
            {
                try
                {
                    // Any text that DateTime.Parse rejects under invariant rules sets the date to
                    // the current local time, whereas the constructor's fallback uses UTC.
                    m_date = DateTime.Parse(value, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    m_date = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Specifies GUID of the search result item
        /// </summary>
        [XmlElement("guid")]
        public string Guid
        {
            get
            {
                return m_guid;
            }
            set
            {
                // Example: "&amp;" in the feed becomes "&".
                m_guid = WebUtility.HtmlDecode(value);
            }
        }

        /// <summary>
        /// Specifies number of views of the search result item
        /// </summary>
        [XmlIgnore]
        public override string Views
        {
            get
            {
                return m_views;
            }
            set
            {
                m_views = value;
            }
        }

        /// <summary>
        /// Specifies the identifier of the item
        /// </summary>
        [XmlIgnore]
        public override string Id
        {
            get; set;
        }

        /// <summary>
        /// Builds a JSON-like string from the raw fields rather than the getters, so Title shows
        /// its unstripped form and the Author and Creator fallbacks are not applied. Values are not
        /// escaped, and empty or null text prints NULL. An exception while building appends its
        /// text between marker lines instead of propagating.
        /// </summary>
        public override string ToDebugString()
        {
            string debugString = string.Empty;
            try
            {
                debugString += "{";
                debugString += "\"Title\":\"" + (string.IsNullOrEmpty(m_title) ? "NULL" : m_title) + "\",";
                debugString += "\"RestrictedTitle\":\"" + (string.IsNullOrEmpty(m_restrictedTitle) ? "NULL" : m_restrictedTitle) + "\",";
                debugString += "\"Description\":\"" + (string.IsNullOrEmpty(m_description) ? "NULL" : m_description) + "\",";
                debugString += "\"RestrictedDescription\":\"" + (string.IsNullOrEmpty(m_restrictedDescription) ? "NULL" : m_restrictedDescription) + "\",";
                debugString += "\"Author\":\"" + (string.IsNullOrEmpty(m_author) ? "NULL" : m_author) + "\",";
                debugString += "\"Date\":\"" + m_date.ToString() + "\",";
                debugString += "\"Relevance\":\"" + m_relevance.ToString() + "\",";
                debugString += "\"Categories\":\"" + (m_categories != null ? string.Join(", ", m_categories.ToArray()) : "NULL") + "\",";
                debugString += "\"Views\":\"" + (string.IsNullOrEmpty(m_views) ? "NULL" : m_views) + "\",";
                debugString += "\"Creator\":\"" + (string.IsNullOrEmpty(m_creator) ? "NULL" : m_creator) + "\",";
                debugString += "\"Link\":\"" + (string.IsNullOrEmpty(m_link) ? "NULL" : m_link) + "\",";
                debugString += "\"Guid\":\"" + (string.IsNullOrEmpty(m_guid) ? "NULL" : m_guid) + "\",";
                // The last entry has no trailing comma, and ContentType prints the enum member
                // name.
                debugString += "\"ContentType\":\"" + m_type.ToString() + "\"";
                debugString += "}";
            }
            catch (Exception ex)
            {
                debugString += "--------------caught Exception-----------------";
                debugString += ex.ToString();
                debugString += "------------------Exception---------------------";
            }

            return debugString;
        }
    }
}
