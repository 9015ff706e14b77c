using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Bentley.Connect.Advisor.UI.Model
{
    /// <summary>
    /// Common Item  Type of the RSSItem and StreamItem
    /// </summary>
    [Serializable]
    public abstract class CommonItem
    {
        /// <summary>
        /// type
        /// </summary>
        protected ContentType m_type;
        /// <summary>
        /// Title
        /// </summary>
        protected string m_title;
        /// <summary>
        /// RestrictedTitle
        /// </summary>
        protected string m_restrictedTitle;

        /// <summary>
        /// Description
        /// </summary>
        protected string m_description;

        /// <summary>
        /// RestrictedDescription
        /// </summary>
        protected string m_restrictedDescription;

        /// <summary>
        /// Author
        /// </summary>
        protected string m_author;

        /// <summary>
        /// Date
        /// </summary>
        protected DateTime m_date;

        /// <summary>
        /// Relevance
        /// </summary>
        protected double m_relevance;

        /// <summary>
        /// List of RSS Categories
        /// </summary>
        protected List<string> m_categories;

        /// <summary>
        /// views
        /// </summary>
        protected string m_views;

        /// <summary>
        /// items type
        /// </summary>
        [XmlIgnore]
        public abstract ContentType Type { get; set; }

        /// <summary>
        /// Title of the Item
        /// </summary>
        [XmlIgnore]
        public abstract string Title { get; set; }

        /// <summary>
        /// RestricetedTitle of the Item
        /// </summary>
        [XmlIgnore]
        public abstract string RestrictedTitle { get; set; }

        /// <summary>
        /// Description of the Item
        /// </summary>
        [XmlIgnore]
        public abstract string Description { get; set; }

        /// <summary>
        /// RestrictedDescription of the Item
        /// </summary>
        [XmlIgnore]
        public abstract string RestrictedDescription { get; set; }

        /// <summary>
        /// Author of the Item
        /// </summary>
        [XmlIgnore]
        public abstract string Author { get; set; }

        /// <summary>
        /// Date of the Item
        /// </summary>
        [XmlIgnore]
        public abstract DateTime Date { get; set; }

        /// <summary>
        /// Categories of the Item
        /// </summary>
        [XmlIgnore]
        public abstract List<string> Categories { get; set; }

        /// <summary>
        /// Relevance of the Item
        /// </summary>
        [XmlIgnore]
        public abstract double Relevance { get; set; }

        /// <summary>
        /// views of the Item
        /// </summary>
        [XmlIgnore]
        public abstract string Views { get; set; }

        /// <summary>
        /// Method to get the Html Representation of the Item.
        /// Each item determines its own way of how its Html will be constructed
        /// </summary>
        /// <returns>The Html Representation</returns>
        public abstract string ToDefaultHTMLMarkup();

        /// <summary>
        /// Subclasses return a one-line dump of the item's state for logs. The protected fields
        /// above are only storage. Each subclass decides whether its properties read and write
        /// them, so a dump built from the fields shows only what the subclass stored there.
        /// </summary>
        public abstract string ToDebugString();
    }
}
