using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.Entity.Enums;
using System.Net;

namespace Bentley.Connect.Advisor.Entity
{
    /// <summary>
    /// Search hit inside a PDF manual. Type is fixed to ProductDocumentation, and page, file and
    /// occurrence counts describe where the text was found.
    /// </summary>
    [Serializable]
    public class PDFItem : CommonItem
    {
        /// <summary>
        /// Specifies the item type ( Products, Services, Resources, Communities, Trainnings, etc.)
        /// </summary>
        public override ContentType Type
        {
            // The getter ignores m_type and the setter discards the value, so Type cannot be
            // changed.
            get
            {
                return ContentType.ProductDocumentation;
            }
            set
            {
                m_type = ContentType.ProductDocumentation;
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
        public override string Title
        {
            get
            {
                // Only trims the title; no prefixes are removed.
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
        public override string RestrictedTitle
        {
            get
            {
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
        public override string Author
        {
            get
            {
                // Null is normalized to an empty string and stored.
                if (string.IsNullOrEmpty(m_author))
                {
                    m_author = "";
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
        public override DateTime Date
        {
            get
            {
                return m_date;
            }
            set
            {
                m_date = value;
            }
        }

        /// <summary>
        /// Specifies the relevance of the search item to the search query
        /// </summary>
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
        public override List<string> Categories
        {
            get
            {
                // Created on first read, so Categories never returns null through the getter.
                if (m_categories == null)
                {
                    m_categories = new List<string>();
                }
                return m_categories;
            }
            set
            {
                m_categories = value;
                // Decodes each entry in place, changing the caller's list.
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
        /// Specifies number of views of the search result item
        /// </summary>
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
        /// Specifies page number of the pdf file on which the text is found 
        /// </summary>
        public int PageNumber { get; set; }

        /// <summary>
        /// Specifies the search string searched 
        /// </summary>
        public string SearchString { get; set; }

        /// <summary>
        /// Specifies the pdf file name 
        /// </summary>
        public string File { get; set; }

        /// <summary>
        /// Specifies the occurrence count of the search string on a page
        /// </summary>
        public int PageOccurrenceCount { get; set; }

        /// <summary>
        /// Specifies the count of the search string in title of the result pdf
        /// </summary>
        public int TitleOccurrenceCount { get; set; }

        /// <summary>
        /// Specifies the identifier of the item
        /// </summary>
        public override string Id { get; set; }

        /// <summary>
        /// Writes the m_type field, which only holds ProductDocumentation after the Type setter has
        /// run.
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
