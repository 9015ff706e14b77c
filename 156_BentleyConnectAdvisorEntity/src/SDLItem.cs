using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;


using Bentley.Connect.SmartAdvisor.UI.Properties;
using System.Globalization;
using System.Net;
using Bentley.Connect.Advisor.Entity.Globals;
using Bentley.Connect.Advisor.Entity.Enums;

namespace Bentley.Connect.Advisor.Entity
{
    /// <summary>
    /// Search result from product documentation. Its Type always reads ProductDocumentation.
    /// </summary>
    [Serializable]
    public class SDLItem : CommonItem
    {
        private string m_link;
        
        /// <summary>
        /// Specifies the item type ( Products, Services, Resources, Communities, Trainnings, etc.)
        /// </summary>
        public override ContentType Type
        {
            // Type is fixed: the getter ignores m_type and the setter discards the value, so
            // deserialization cannot change it.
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
        /// Specifies the Title of the search result item
        /// </summary>
        public override string Title
        {
            get
            {
                // Only trims; unlike community titles, no prefixes are removed.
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
                // Null is normalized to an empty string and stored, so callers never get null.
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
                return m_categories;
            }
            set
            {
                m_categories = value;
                // Decodes each entry in place, so the caller's list is changed as well.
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
        /// Specifies the URL of the the search result item
        /// </summary>
        public string Link
        {
            get
            {
                return m_link;
            }
            set
            {
                m_link = WebUtility.UrlDecode(value);
            }
        }

        /// <summary>
        /// Specifies the Date in an RFC 822 format ( Constants.DateTimeFormatter ) of the item
        /// </summary>
        public string PubDate
        {
            get
            {
                return m_date.ToString(Constants.DateTimeFormatter2, CultureInfo.InvariantCulture.DateTimeFormat);
            }
            set
            {
                // Drops the last three characters before parsing. A value shorter than three
                // characters throws, and there is no fallback date.
                m_date = DateTime.Parse(value.Substring(0, value.Length - 3), CultureInfo.InvariantCulture);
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
        /// Writes Link through its property and has no ContentType entry.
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
                debugString += "\"Link\":\"" + (string.IsNullOrEmpty(Link) ? "NULL" : Link) + "\"";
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
