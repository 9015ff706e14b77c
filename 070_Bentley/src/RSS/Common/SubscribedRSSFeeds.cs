using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Bentley.RSS.Common
{
    /// <summary>
    /// This class holds the RSS feeds which user subscribed.
    /// </summary>
    [Serializable]
    [XmlRoot("RSSFeeds")]
    public class SubscribedRSSFeeds
    {
        /// <summary>
        /// Written as the version attribute of the RSSFeeds root when no other value has been read.
        /// </summary>
        private string m_version = "1.0";
        private Head m_head = new Head();
        /// <summary>
        /// Left null until set or deserialized; a file without a body element leaves this null,
        /// which DeserializeSubscribedFeeds treats as "no subscriptions".
        /// </summary>
        private List<Outline> m_outlines;

        /// <summary>
        /// The attribute version of the root node RSSFeeds
        /// </summary>
        [XmlAttribute("version")]
        public string Version
        {
            get { return m_version; }
            set { m_version = value; }
        }

        /// <summary>
        /// The Head element of the RSSFeeds
        /// </summary>
        [XmlElement("head")]
        public Head OpmlHead
        {
            get { return m_head; }
            set { m_head = value; }
        }

        /// <summary>
        /// The Outline list of the the RSSFeeds which the user subscribed.
        /// </summary>
        [XmlArray("body")]
        [XmlArrayItem("outline")]
        public List<Outline> Outlines
        {
            // Serialized as body with one outline element per entry.
            get { return m_outlines; }
            set { m_outlines = value; }
        }
    }
}
