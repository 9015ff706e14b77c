/*
 * Abstract base for content items: subclasses supply type, title, description, their restricted
 * forms and a debug dump, while shared metadata such as author, date, categories and
 * recommendation details lives here. Subclasses normalise incoming text through GetSafeHtmlString,
 * and Clone gives a shallow copy. Every public property declared here carries XmlIgnore, so
 * XmlSerializer skips all of them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Common.Logging;
using System.Web;
using Newtonsoft.Json;

namespace Bentley.Connect.Advisor.Entity
{
    [Serializable]
    public abstract class CommonItem : ICloneable
    { 
        /// <summary>
        /// Protected state shared with subclasses; the virtual auto-properties below keep separate
        /// storage, so these fields hold values only where a subclass writes them.
        /// </summary>
        protected Enums.ContentType m_type;
        protected string m_title;
        protected string m_restrictedTitle;
        protected string m_description;
        protected string m_restrictedDescription;
        protected string m_author;
        protected DateTime m_date;
        protected double m_relevance;
        protected List<string> m_categories;
        protected string m_views;
        protected string m_sortOrder;
        protected string m_courseLevel;
        protected int m_courseLevelInt;
        protected Enums.ContentSubType m_subtype;

        protected CommonItem()
        {
        }
        [XmlIgnore]
        public abstract Enums.ContentType Type { get; set; }
        [XmlIgnore]
        public abstract string Title { get; set; }
        [XmlIgnore]
        public abstract string RestrictedTitle { get; set; }
        [XmlIgnore]
        public abstract string Description { get; set; }
        [XmlIgnore]
        public abstract string RestrictedDescription { get; set; }
        public abstract string ToDebugString();

        /// <summary>
        /// Logger created per instance and used only by GetSafeHtmlString to record failures.
        /// </summary>
        private Common.Logging.ILog Logger = LogManager.GetLogger(typeof(CommonItem));

        [XmlIgnore]
        public virtual string Id { get; set; }

        [XmlIgnore]
        public string SortOrder { get; set; }

        /// <summary>
        /// SubType of the content item
        /// </summary>
        [XmlIgnore]
        public virtual Enums.ContentSubType SubType
        {
            get;
            set;
        }

        /// <summary>
        /// SettingType of the content item 
        /// </summary>
        [XmlIgnore]
        public virtual Enums.SettingType SettingType
        {
            get;
            set;
        }

        [XmlIgnore]
        public virtual string Author { get; set; }

        [XmlIgnore]
        public virtual DateTime Date { get; set; }

        [XmlIgnore]
        public virtual List<string> Categories { get; set; }

        [XmlIgnore]
        public virtual double Relevance { get; set; }

        [XmlIgnore]
        public virtual string Views { get; set; }

        [XmlIgnore]
        public virtual string CourseLevel { get; set; }

        [XmlIgnore]
        public virtual int CourseLevelInt { get; set; }

        [XmlIgnore]
        public string RecommendedBy { get; set; }

        [XmlIgnore]
        public DateTime RecommendedDate { get; set; }

        [XmlIgnore]
        public string RecommendedByUserID { get; set; }

        [XmlIgnore]
        public string StatusForRecommend { get; set; }

        [XmlIgnore]
        public double CompletionPercentage { get; set; }

        [XmlIgnore]
        public object Meta { get; set; }

        #region ICloneable Members

        /// <summary>
        /// MemberwiseClone makes a shallow copy: the clone shares the same Categories list and Meta
        /// object, so changing their contents affects both items.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion

        /// <summary>
        /// Get Safe Html Fragment
        /// </summary>
        public string GetSafeHtmlString(string unsafeHtmlString)
        {
            // Both branches sanitize the entity-decoded text, because when decoding changes
            // nothing the raw input already equals it; for example "&lt;b&gt;" is first decoded to
            // "<b>", so the sanitizer sees real markup. The sanitizer's output is then decoded
            // once more, turning any entities it produced back into plain characters.
            string safeHtmlString = string.Empty;
            try
            {
                string decodedText = HttpUtility.HtmlDecode(unsafeHtmlString);
                if (decodedText != unsafeHtmlString)
                {
                    safeHtmlString = HttpUtility.HtmlDecode(unsafeHtmlString);
                    safeHtmlString = Microsoft.Security.Application.Sanitizer.GetSafeHtmlFragment(safeHtmlString);
                    safeHtmlString = HttpUtility.HtmlDecode(safeHtmlString);
                }
                else
                {
                    safeHtmlString = Microsoft.Security.Application.Sanitizer.GetSafeHtmlFragment(unsafeHtmlString);
                    safeHtmlString = HttpUtility.HtmlDecode(safeHtmlString);
                }
            }
            catch (Exception ex)
            {
                // On any failure the error is logged and the original input is returned unchanged.
                Logger.Error("CommonItem GetSafeHtmlString", ex);
                safeHtmlString = unsafeHtmlString;
            }
            return safeHtmlString;
        }
    }
}
