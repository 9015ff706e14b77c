using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using Bentley.RSS.Common.Support;

namespace Bentley.RSS.Common
{
    /// <summary>
    /// According RSS format version 2.0.
    /// The manifest of the specified user for subscribe RSS feeds.
    /// </summary>
    [Serializable]
    [XmlRoot("opml")]
    public class RSSManifestSeed
    {
        /// <summary>
        /// Written as the version attribute of the opml root unless the file supplies another.
        /// </summary>
        private string m_version = "2.0";
        private Head m_head = new Head();
        private List<Outline> m_outlines;

        /// <summary>
        /// Version of the RSS.
        /// </summary>
        [XmlAttribute("version")]
        public string Version
        {
            get { return m_version; }
            set { m_version = value; }
        }

        /// <summary>
        /// HEad of the rss manifest.
        /// </summary>
        [XmlElement("head")]
        public Head OpmlHead
        {
            get { return m_head; }
            set { m_head = value; }
        }

        /// <summary>
        /// Outline of the RSS
        /// </summary>
        [XmlArray("body")]
        [XmlArrayItem("outline")]
        public List<Outline> Outlines
        {
            get { return m_outlines; }
            set { m_outlines = value; }
        }
    }

    /// <summary>
    /// The head part of the rss manifest seed.
    /// </summary>
    [Serializable]
    public class Head
    {
        private string m_title = "Bentley RSS Feeds";
        /// <summary>
        /// Both times start at construction time, so a head that is built and saved without being
        /// set records the moment it was created.
        /// </summary>
        private DateTime m_createdTime = DateTime.Now;
        private DateTime m_modifiedTime = DateTime.Now;
        private string m_ownerName = "Bentley System";
        private string m_docs = "";

        /// <summary>
        /// The title of the RSS
        /// </summary>
        [XmlElement("title")]
        public string Title
        {
            get { return m_title; }
            set { m_title = value; }
        }

        /// <summary>
        /// The date when created.
        /// </summary>
        [XmlElement("dateCreated")]
        public string DateCreated
        {
            get { return CreatedTime.ToString(BentleyRSSResourceManager.GetLocalizedString("DateTimeFormator"), DateTimeFormatInfo.InvariantInfo); }
            // Parsed without trimming, unlike the RSS dates, so the stored text must be in a form
            // the invariant culture accepts as is.
            set { CreatedTime = DateTime.Parse(value, CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// The created time of the RSS
        /// </summary>
        [XmlIgnore()]
        public DateTime CreatedTime
        {
            get { return m_createdTime; }
            set { m_createdTime = value; }
        }

        /// <summary>
        /// The time when RSS modified.
        /// </summary>
        [XmlElement("dateModified")]
        public string DateModified
        {
            get { return ModifiedTime.ToString(BentleyRSSResourceManager.GetLocalizedString("DateTimeFormator"), DateTimeFormatInfo.InvariantInfo); }
            // Same rule as DateCreated: read with an invariant-culture parse of the whole string.
            set { ModifiedTime = DateTime.Parse(value, CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// The Modified time.
        /// </summary>
        [XmlIgnore()]
        public DateTime ModifiedTime
        {
            get { return m_modifiedTime; }
            set { m_modifiedTime = value; }
        }

        /// <summary>
        /// The owner of the RSS
        /// </summary>
        [XmlElement("ownerName")]
        public string OwnerName
        {
            get { return m_ownerName; }
            set { m_ownerName = value; }
        }

        /// <summary>
        /// Documents for the RSS
        /// </summary>
        [XmlElement("docs")]
        public string Docs
        {
            get { return m_docs; }
            set { m_docs = value; }
        }

        
    }

    /// <summary>
    /// outline of the RSS.
    /// </summary>
    [Serializable]
    public class Outline : IEquatable<Outline>
    {
        /// <summary>
        /// New outlines default to type "rss".
        /// </summary>
        private string m_type = "rss";
        private string m_text;
        private string m_language;
        private string m_xmlUrl;
        private string m_buddiName;
        private string m_description;
        private string m_category;
        private List<Outline> m_outlines;
        private string m_region;
        private DateTime m_dateCreated;

        /// <summary>
        /// Indicate whether this feed is an Announcement or Feed Update
        /// </summary>
        [XmlAttribute("announcements")]
        public string IsAnnouncement
        {
            // Stored as text, not a bool; the default feed sets it to "Y".
            get;
            set;
        }

        /// <summary>
        /// The country or region the rss feed belong.
        /// </summary>
        [XmlAttribute("region")]
        public string Region
        {
            get { return m_region; }
            set { m_region = value; }
        }

        /// <summary>
        /// The outline of the element outline.
        /// </summary>
        [XmlElement("outline")]
        public List<Outline> Outlines
        {
            // Child outlines nest directly under an outline element, without a body wrapper.
            get { return m_outlines; }
            set { m_outlines = value; }
        }
        /// <summary>
        /// The date when created.
        /// </summary>
        [XmlAttribute("dateCreated")]
        public DateTime DateCreated
        {
            get { return m_dateCreated; }
            set { m_dateCreated = value; }
        }
        /// <summary>
        /// The text of the outline.
        /// </summary>
        [XmlAttribute("text")]
        public string Text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        /// <summary>
        /// The language of the element outline.
        /// </summary>
        [XmlAttribute("language")]
        public string Language
        {
            get { return m_language; }
            set { m_language = value; }
        }

        /// <summary>
        /// The type of the element outline.
        /// </summary>
        [XmlAttribute("type")]
        public string Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        /// <summary>
        /// XmlUrl of the element outline.
        /// </summary>
        [XmlAttribute("xmlUrl")]
        public string XmlUrl
        {
            get { return m_xmlUrl; }
            set { m_xmlUrl = value; }
        }

        /// <summary>
        /// BUDDI Service Name of the element outline.
        /// </summary>
        [XmlAttribute("buddiName")]
        public string BuddiName
        {
            get { return m_buddiName; }
            set { m_buddiName = value; }
        }

        /// <summary>
        /// The description of the element outline.
        /// </summary>
        [XmlAttribute("description")]
        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        /// <summary>
        /// The categories of the element Outline.
        /// </summary>
        [XmlAttribute("categories")]
        public string Category
        {
            get { return m_category; }
            set { m_category = value; }
        }

        /// <summary>
        /// Copy this instance of the outline.
        /// </summary>
        /// <param name="includeChirldren">Indicate whether this copy include the children outlines</param>
        /// <returns></returns>
        public Outline Copy(bool includeChirldren)
        {
            Outline result = new Outline();
            result.BuddiName = this.BuddiName;
            result.Category = this.Category;
            result.DateCreated = this.DateCreated;
            result.Description = this.Description;
            result.Language = this.Language;
            result.Text = this.Text;
            result.Type = this.Type;
            result.XmlUrl = this.XmlUrl;
            result.Region = this.Region;
            result.IsAnnouncement = this.IsAnnouncement;
            if (includeChirldren)
            {
                // Children are shared, not copied: the copy holds the same list object, so changes
                // to it show in both outlines.
                result.Outlines = this.Outlines;
            }
            return result;
        }

        #region IEquatable<Outline> Members

        bool IEquatable<Outline>.Equals(Outline other)
        {
            if (other == null)
            {
                return false;
            }

            // Equal when Text and XmlUrl both match; two null values count as a match.
            return (string.Equals(Text, other.Text) && string.Equals(XmlUrl, other.XmlUrl));
        }
        #endregion

    }

}
