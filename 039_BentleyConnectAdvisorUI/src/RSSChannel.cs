namespace Bentley.Connect.Advisor.UI
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Xml;
    using System.Xml.Serialization;
    using Bentley.Connect.Advisor.Entity;
    using Bentley.Connect.Advisor.UI.Properties;

    /// <summary>
    /// RSS channel class
    /// </summary>
    public class RSSChannel
    {
        private string m_version;
        private string m_title;
        private string m_link;
        /// <summary>
        /// Backs both language and Language, so whichever language element is read last wins. Only
        /// the namespaced one decodes HTML entities.
        /// </summary>
        private string m_language;
        private string m_generator;
        /// <summary>
        /// PubDate and LastBuildDate stay DateTime.MinValue when their elements are absent, and the
        /// string getters then format that value.
        /// </summary>
        private DateTime m_pubDate;
        private DateTime m_lastBuildDate;
        private string m_copyright;
        private string m_docs;
        private string m_managingEditor;
        private string m_webMaster;
        /// <summary>
        /// This has no initializer, so the list is null until the serializer or a caller assigns
        /// it.
        /// </summary>
        private List<RSSItem> m_items;

        /// <summary>
        /// Gets or sets Version.
        /// </summary>
        [XmlAttribute("version")]
        public string Version
        {
            get
            {
                return m_version;
            }

            set
            {
                // Entities are decoded on assignment, so the getter and serialization see decoded
                // text. The other decoding setters below work the same way.
                m_version = WebUtility.HtmlDecode(value);
            }
        }

        /// <summary>
        /// Gets or sets Title.
        /// </summary>
        [XmlElement("title")]
        public string Title
        {
            get
            {
                return m_title;
            }

            set
            {
                m_title = WebUtility.HtmlDecode(value);
            }
        }

        /// <summary>
        /// Gets or sets Link.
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
                m_link = WebUtility.HtmlDecode(value);
            }
        }

        /// <summary>
        /// Gets or sets Language.
        /// </summary>
        [XmlElement("language", Namespace = "http://purl.org/dc/elements/1.1/")]
        public string language
        {
            get
            {
                return m_language;
            }

            set
            {
                m_language = WebUtility.HtmlDecode(value);
            }
        }

        /// <summary>
        /// Gets or sets Language.
        /// </summary>
        [XmlElement("language")]
        public string Language
        {
            get
            {
                return m_language;
            }

            set
            {
                // Stores the value undecoded, unlike the namespaced language setter.
                m_language = value;
            }
        }

        /// <summary>
        /// Gets or sets Generator.
        /// </summary>
        [XmlElement("generator")]
        public string Generator
        {
            get
            {
                return m_generator;
            }

            set
            {
                m_generator = WebUtility.HtmlDecode(value);
            }
        }

        /// <summary>
        /// Gets or sets PubDate.
        /// </summary>
        [XmlIgnore]
        public DateTime PubDate
        {
            get
            {
                return m_pubDate;
            }

            set
            {
                m_pubDate = value;
            }
        }

        /// <summary>
        /// Gets or sets PubDate string.
        /// </summary>
        [XmlElement("pubDate")]
        public string PubDateString
        {               
            get
            {
                // Output uses the invariant culture, but the setter drops the trailing zone before
                // parsing, so a written value need not read back equal.
                return PubDate.ToString(Constants.DateTimeFormator, System.Globalization.DateTimeFormatInfo.InvariantInfo);
            }

            set 
            {
                // A trailing zone, letters or a numeric offset ("GMT", "+0000"), is dropped before
                // parsing with the invariant culture. An empty element or one shorter than three
                // characters is skipped, and unparsable text throws FormatException.
                if (!string.IsNullOrEmpty(value) && value.Length >= 3)
                {
                    PubDate = DateTime.Parse(System.Text.RegularExpressions.Regex.Replace(value, @"\s+([A-Za-z]+|[+-]\d{4})$", ""), System.Globalization.DateTimeFormatInfo.InvariantInfo);
                }
            }
        }

        /// <summary>
        /// Gets or sets LastBuildDate.
        /// </summary>
        [XmlIgnore]
        public DateTime LastBuildDate
        {
            get
            {
                return m_lastBuildDate;
            }

            set
            {
                m_lastBuildDate = value;
            }
        }

        /// <summary>
        /// Gets or sets LastBuildDate string.
        /// </summary>
        [XmlElement("lastBuildDate")]
        public string LastBuildDateString
        {
            get
            {
                return LastBuildDate.ToString(Constants.DateTimeFormator, System.Globalization.DateTimeFormatInfo.InvariantInfo);
            }

            set
            {
                // Same trimming and failure rules as PubDateString. A bad lastBuildDate makes the
                // whole Deserialize call throw.
                if (!string.IsNullOrEmpty(value) && value.Length >= 3)
                {
                    LastBuildDate = DateTime.Parse(System.Text.RegularExpressions.Regex.Replace(value, @"\s+([A-Za-z]+|[+-]\d{4})$", ""), System.Globalization.DateTimeFormatInfo.InvariantInfo);
                }
            }
        }

        /// <summary>
        /// Gets or sets WebMaster.
        /// </summary>
        [XmlElement("webMaster")]
        public string WebMaster
        {
            get
            {
                return m_webMaster;
            }

            set
            {
                m_webMaster = WebUtility.HtmlDecode(value);
            }
        }
     
        /// <summary>
        /// Gets or sets ManagingEditor.
        /// </summary>
        [XmlElement("managingEditor")]
        public string ManagingEditor
        {
            get
            {
                return m_managingEditor;
            }

            set
            {
                m_managingEditor = WebUtility.HtmlDecode(value);
            }
        }

        /// <summary>
        /// Gets or sets Docs.
        /// </summary>
        [XmlElement("docs")]
        public string Docs
        {
            get
            {
                return m_docs;
            }

            set
            {
                m_docs = WebUtility.HtmlDecode(value);
            }
        }

        /// <summary>
        /// Gets or sets Copyright.
        /// </summary>
        [XmlElement("copyright")]
        public string Copyright
        {
            get
            {
                return m_copyright;
            }

            set
            {
                m_copyright = WebUtility.HtmlDecode(value);
            }
        }

        /// <summary>
        /// Gets or sets RSS items.
        /// </summary>
        [XmlElement("item")]
        public List<RSSItem> Items
        {
            get
            {
                return m_items;
            }

            set
            {
                m_items = value;
            }
        }
    }
}
