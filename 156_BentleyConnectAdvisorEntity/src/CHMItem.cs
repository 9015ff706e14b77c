/*
 * Represents a product documentation entry as a CommonItem whose content type is fixed to
 * ProductDocumentation, adding URL, rating, locale, location and file name. Title and description
 * setters route text through GetSafeHtmlString, and the restricted title and description are
 * derived from the stored text on each read unless a value has been set. Several base properties
 * are overridden as auto-properties, so they keep storage of their own apart from the protected
 * CommonItem fields.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Bentley.Connect.Advisor.Entity
{
    [Serializable]
    public class CHMItem : CommonItem
    {
        /// <summary>
        /// Public fields backing URL, Ratings, Locale and Location; those properties add no checks,
        /// so field and property access are interchangeable.
        /// </summary>
        public string m_URL;
        public double m_Ratings;
        public string m_Locale;
        public string m_Location;

        /// <summary>
        /// Always reports ProductDocumentation; any assigned value is ignored and m_type is set to
        /// ProductDocumentation instead.
        /// </summary>
        public override Enums.ContentType Type
        {
            set
            {
                m_type = Enums.ContentType.ProductDocumentation;
            }
            get
            {
                return Enums.ContentType.ProductDocumentation;
            }
        }

        /// <summary>
        /// Reads and writes the protected m_subtype field instead of the base auto-property's
        /// storage, so SubType and m_subtype stay in step for this type.
        /// </summary>
        public override Enums.ContentSubType SubType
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
        /// Trim is called on m_title directly, so m_title must be non-null before Title is read;
        /// the stored text stays untrimmed and only the returned copy is trimmed.
        /// </summary>
        public override string Title
        {
            get
            {
                return m_title.Trim();
            }
            set
            {
               m_title = GetSafeHtmlString(value);
            }
        }
        /// <summary>
        /// Falls back to a value derived from the untrimmed m_title and the session title length,
        /// recomputed on every read; a non-null assigned value takes priority, and assigning null
        /// reverts to the derived one.
        /// </summary>
        public override string RestrictedTitle
        {
            get
            {
                if (m_restrictedTitle == null)
                    return Globals.StringHelper.GetRestrictedString(m_title, Globals.CASessionInformation.RestrictedTitleLength);
                else
                    return m_restrictedTitle;
            }
            set
            {
                this.m_restrictedTitle = value;
            }
        }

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

        public double Ratings
        {
            get
            {
                return m_Ratings;
            }
            set
            {                
                m_Ratings = value;
            }
        }

        public string URL
        {
            get
            {
                return m_URL;
            }
            set
            {
                m_URL = value;
            }
        }

        public string Locale
        {
            get
            {
                return m_Locale;
            }
            set
            {
                m_Locale = value;
            }
        }

        public string Location
        {
            get
            {
                return m_Location;
            }
            set
            {
                m_Location = value;
            }
        }

        /// <summary>
        /// Same fallback rule as RestrictedTitle, based on m_description and the session
        /// description length.
        /// </summary>
        public override string RestrictedDescription
        {
            get
            {
                if (m_restrictedDescription == null)
                    return Globals.StringHelper.GetRestrictedString(m_description, Globals.CASessionInformation.RestrictedDescriptionLength);
                else
                    return m_restrictedDescription;
            }
            set
            {
                this.m_restrictedDescription = value;
            }
        }

        /// <summary>
        /// Author, Date, Categories, Relevance and Views are overridden as auto-properties with
        /// storage of their own, separate from the protected m_author, m_date, m_categories,
        /// m_relevance and m_views fields.
        /// </summary>
        public override string Author { get; set; }

        public override System.DateTime Date { get; set; }

        public override List<string> Categories { get; set; }

        public override double Relevance { get; set; }

        public override string Views { get; set; }

        public string FileName { get; set; }

        /// <summary>
        /// Auto-property override, so the Id value lives in this type's own storage rather than the
        /// base's.
        /// </summary>
        public override String Id
        {
            set;
            get;
        }
        /// <summary>
        /// Writes the protected fields as a JSON-like string, using NULL for null or empty text,
        /// the current culture's format for date and relevance, and a comma-space join of
        /// categories. An exception midway appends its text to the partial output rather than being
        /// thrown.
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
