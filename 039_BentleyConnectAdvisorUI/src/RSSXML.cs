namespace Bentley.Connect.Advisor.UI
{
    using System;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// RSSXML
    /// </summary>
    [Serializable()]
    [XmlRoot("rss")]
    public class RSSXML
    {
        /// <summary>
        /// Holds null until the deserializer finds a channel element or a caller assigns one, so
        /// readers check Channel before using it.
        /// </summary>
        private RSSChannel m_channel;

        /// <summary>
        /// Gets or sets Channel.
        /// </summary>
        [XmlElement("channel")]
        public RSSChannel Channel
        {
            get
            {
                return m_channel;
            }

            set
            {
                m_channel = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RSSXML" /> class.
        /// </summary>
        public RSSXML()
        {
        }
    }
}
