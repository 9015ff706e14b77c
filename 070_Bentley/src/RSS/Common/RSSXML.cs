using System;
using System.Collections.Generic;
using Bentley.RSS.Common.Support;
using System.Xml.Serialization;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Bentley.RSS.Common
{
    /// <summary>
    /// Feed XML.
    /// </summary>
    [Serializable]
    [XmlRoot("rss")]
    public class RSSXML
    {
        private RSSChannel m_channel;

        /// <summary>
        /// The Channel element of the RSS feed.
        /// </summary>
        [XmlElement("channel")]
        public RSSChannel Channel
        {
            get { return m_channel; }
            set { m_channel = value; }
        }
    }

    /// <summary>
    /// Channel class for RSS Feed.
    /// </summary>
    public class RSSChannel
    {
        #region private members
        private string m_title;
        private string m_link;
        private string m_language;
        private DateTime m_pubDate;
        private DateTime m_lastBuildDate;
        private string m_copyright;
        private string m_docs;
        private string m_managingEditor;
        private string m_webMaster;
        private string m_version;
        private string m_generator;
        private List<RSSItem> m_items;
        #endregion private members
        /// <summary>
        /// The attribute version of the Channel element.
        /// </summary>
        [XmlAttribute("version")]
        public string Version
        {
            get { return m_version; }
            // Every decoded string property runs HtmlDecode on set, so entities such as &amp; in
            // the feed are turned into plain text once, at load time.
            set { m_version = System.Web.HttpUtility.HtmlDecode(value); }
        }

        /// <summary>
        /// The title of the channel element.
        /// </summary>
        [XmlElement("title")]
        public string Title
        {
            get { return m_title; }
            set { m_title = System.Web.HttpUtility.HtmlDecode(value); }
        }

        /// <summary>
        /// The link of the channel element.
        /// </summary>
        [XmlElement("link")]
        public string Link
        {
            get { return m_link; }
            set { m_link = System.Web.HttpUtility.HtmlDecode(value); }
        }

        /// <summary>
        /// The language of the channel dc:language
        /// </summary>
        [XmlElement("language", Namespace="http://purl.org/dc/elements/1.1/")]
        public string language
        {
            // Bound to the Dublin Core language element; it shares the backing field with
            // Language, so whichever element the feed uses fills the same value.
            get { return m_language; }
            set { m_language = System.Web.HttpUtility.HtmlDecode(value); }
        }

        /// <summary>
        /// The language of the channel.
        /// </summary>
        [XmlElement("language")]
        public string Language
        {
            get { return m_language; }
            // The plain language element is stored as is, without the HtmlDecode applied to the
            // Dublin Core form.
            set { m_language = value ; }
        }

        /// <summary>
        /// The generator of the channel.
        /// </summary>
        [XmlElement("generator")]
        public string Generator
        {
            get { return m_generator; }
            set { m_generator = System.Web.HttpUtility.HtmlDecode(value); }
        }

        /// <summary>
        /// Teh Date time of the channel to publish.
        /// </summary>
        [XmlIgnore()]
        public DateTime PubDate
        {
            get { return m_pubDate; }
            set { m_pubDate = value; }
        }

        /// <summary>
        /// The publish date string of the channel
        /// </summary>
        [XmlElement("pubDate")]
        public string PubDateString
        {
            // Written back with the localized "DateTimeFormator" pattern under the invariant
            // culture, so the text written need not match the text that was read.
            get { return PubDate.ToString(BentleyRSSResourceManager.GetLocalizedString("DateTimeFormator"), DateTimeFormatInfo.InvariantInfo); }
            // A trailing zone, letters or a numeric offset, is cut before parsing, so a value ending
            // in " GMT" or " +0000" parses as "Tue, 10 Jun 2003 04:00:00"; an empty value leaves the
            // date unset.
            set { if (!string.IsNullOrEmpty(value)) PubDate = DateTime.Parse(Regex.Replace(value, @"\s+([A-Za-z]+|[+-]\d{4})$", ""), CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// The date when last build.
        /// </summary>
        [XmlIgnore()]
        public DateTime LastBuildDate
        {
            get { return m_lastBuildDate; }
            set { m_lastBuildDate = value; }
        }

        /// <summary>
        /// The string of the Last build date.
        /// </summary>
        [XmlElement("lastBuildDate")]
        public string LastBuildDateString
        {
            get { return LastBuildDate.ToString(BentleyRSSResourceManager.GetLocalizedString("DateTimeFormator"), DateTimeFormatInfo.InvariantInfo); }
            // Same rule as PubDateString: a trailing zone is dropped before an invariant-culture
            // parse, and an empty value leaves the date unset.
            set { if (!string.IsNullOrEmpty(value)) LastBuildDate = DateTime.Parse(Regex.Replace(value, @"\s+([A-Za-z]+|[+-]\d{4})$", ""), CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// The webmaster.
        /// </summary>
        [XmlElement("webMaster")]
        public string WebMaster
        {
            get { return m_webMaster; }
            set { m_webMaster = System.Web.HttpUtility.HtmlDecode(value); }
        }

        /// <summary>
        /// The person who manages the rss feed editor.
        /// </summary>
        [XmlElement("managingEditor")]
        public string ManagingEditor
        {
            get { return m_managingEditor; }
            set { m_managingEditor = System.Web.HttpUtility.HtmlDecode(value); }
        }

        /// <summary>
        /// Documents for this rss feed.
        /// </summary>
        [XmlElement("docs")]
        public string Docs
        {
            get { return m_docs; }
            set { m_docs = System.Web.HttpUtility.HtmlDecode(value); }
        }

        /// <summary>
        /// Copy right of this rss feed.
        /// </summary>
        [XmlElement("copyright")]
        public string Copyright
        {
            get { return m_copyright; }
            set { m_copyright = System.Web.HttpUtility.HtmlDecode(value); }
        }

        /// <summary>
        /// All items of the channel.
        /// </summary>
        [XmlElement("item")]
        public List<RSSItem> Items
        {
            get { return m_items; }
            set { m_items = value; }
        }
    }

    /// <summary>
    /// item class of the Channel element of the Rss Feed.
    /// </summary>
    [Serializable]
    public class RSSItem : IEquatable<RSSItem>
    {
        #region private members
        
        private string m_title;
        private string m_link;
        private string m_description;
        private List<string> m_categories;
        private string m_guid;
        private DateTime m_pubDate;
        private string m_author;
        private string m_creator;

        #endregion
        
        /// <summary>
        /// The title of the item.
        /// </summary>
        public string title
        {
            get { return m_title; }
            set { m_title = System.Web.HttpUtility.HtmlDecode(value); }
        }

        
        /// <summary>
        /// The author of the item.
        /// </summary>
        public string author
        {
            get
            {
                if (String.IsNullOrEmpty(m_author))
                {
                    // Falls back to the Dublin Core creator when no author element was given, and
                    // keeps that value from then on.
                    m_author = m_creator;
                }
                return m_author;
            }
            set { m_author = System.Web.HttpUtility.HtmlDecode(value); }
        }

        /// <summary>
        /// The author of the item.
        /// </summary>
        [XmlElement("creator", Namespace = "http://purl.org/dc/elements/1.1/")]
        public string creator
        {
            get
            {
                if (String.IsNullOrEmpty (m_creator))
                {
                    // The mirror fallback of author, so either element fills both properties.
                    m_creator = m_author;
                }
                return m_creator;
            }
            set { m_creator = System.Web.HttpUtility.HtmlDecode (value); }
        }

        /// <summary>
        /// Link of the item
        /// </summary>
        public string link
        {
            get { return m_link; }
            // Links are URL-decoded rather than HTML-decoded, so percent escapes such as %20
            // become literal characters.
            set { m_link = System.Web.HttpUtility.UrlDecode(value); }
        }
        /// <summary>
        /// The date to publish.
        /// </summary>
        [XmlIgnore()]
        public DateTime pubDate
        {
            get { return m_pubDate; }
            set { m_pubDate = value; }
        }
        /// <summary>
        /// The date string to publish.
        /// </summary>
        [XmlElement("pubDate")]
        public string pubDateString
        {
            get { return pubDate.ToString(BentleyRSSResourceManager.GetLocalizedString("DateTimeFormator"), DateTimeFormatInfo.InvariantInfo); }
            // Drops a trailing zone like the channel dates, so "Tue, 10 Jun 2003 04:00:00 GMT" or
            // "... -0700" becomes "Tue, 10 Jun 2003 04:00:00" before parsing; an empty value leaves
            // the date unset.
            set { if (!string.IsNullOrEmpty(value)) pubDate = DateTime.Parse(Regex.Replace(value, @"\s+([A-Za-z]+|[+-]\d{4})$", ""), CultureInfo.InvariantCulture); }
        }
        /// <summary>
        /// The description of the item.
        /// </summary>
        public string description
        {
            get { return m_description; }
            set { m_description = System.Web.HttpUtility.HtmlDecode(value); }
        }

        /// <summary>
        /// return first 500 letters of description, to keep simple and clean.
        /// </summary>
        [XmlIgnore()]
        public string simpleDescription
        {
            // Shortens the decoded description to at most 500 through GetRestrictedString; the
            // setter does nothing so the serializer can still treat the property as writable.
            get { return RssFeedReader.GetRestrictedString(m_description, 500); }
            set { ; }
        }
        /// <summary>
        /// The categories of the item.
        /// </summary>
        [XmlElement("category")]
        public List<string> Categories
        {
            get { return m_categories; }
            set
            {
                m_categories = value;

                // Decodes each category in place inside the list that was passed in, so the
                // caller's list is changed as well; a null list throws here.
                if (m_categories.Count > 0)
                {
                    for (int i = 0; i < m_categories.Count; i++)
                    {
                        m_categories[i] = System.Web.HttpUtility.HtmlDecode(m_categories[i]);
                    }
                }
            }
        }
        /// <summary>
        /// The guid of the item.
        /// </summary>
        public string guid
        {
            get { return m_guid; }
            set { m_guid = System.Web.HttpUtility.HtmlDecode(value); }
        }

        #region IEquatable<RSSItem> Members

        bool IEquatable<RSSItem>.Equals(RSSItem other)
        {
            if (other == null)
            {
                return false;
            }

            // Two items are equal when both title and link match; a null title or link on this
            // item throws instead of returning false.
            return (title.Equals(other.title) && link.Equals(other.link));
        }

        #endregion
    } 
}
