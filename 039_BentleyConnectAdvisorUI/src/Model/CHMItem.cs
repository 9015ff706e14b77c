using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Bentley.Connect.Advisor.UI.HtmlProviders;

namespace Bentley.Connect.Advisor.UI.Model
{
    /// <summary>
    /// Class for storing all the RSS properties in CHM
    /// </summary>
    [Serializable]
    public class CHMItem : CommonItem
    {
        private string m_URL;

        private double m_Ratings;
        private string m_Locale;

        private string m_Location;

        /// <summary>
        /// Type of RSS CHM item
        /// </summary>
        public override ContentType Type
        {
            get
            {
                // Always ProductDocumentation, whatever was assigned to the property.
                return ContentType.ProductDocumentation;
            }
            set
            {
                // The assigned value is ignored and only m_type is written; the getter never reads
                // m_type.
                this.m_type = ContentType.ProductDocumentation;
            }
        }
        /// <summary>
        /// Title of RSS item
        /// </summary>
        public override string Title
        {
            get
            {
                // Requires a title to have been set, since m_title starts null and Trim on null
                // throws. Surrounding spaces are removed on every read, not when the value is
                // stored.
                return this.m_title.Trim();
            }
            set
            {
                // Entities are decoded once when stored, e.g. "Tips &amp; Tricks" is kept as "Tips
                // & Tricks". WebUtility.HtmlDecode passes null and empty strings through
                // unchanged.
                this.m_title = WebUtility.HtmlDecode(value);
            }
        }

        /// <summary>
        /// Restricted Title of RSS item
        /// </summary>
        public override string RestrictedTitle
        {
            get
            {
                // Null means no override: the shortened form is derived from the trimmed Title on
                // each read and is never cached. An empty string is returned as is, so assign null
                // to get the derived value back.
                if (this.m_restrictedTitle == null)
                {
                    return RssFeedReader.GetRestrictedString(this.Title, SmartAdvisorInformation.RestrictedTitleLength);
                }
                return this.m_restrictedTitle;
            }
            set
            {
                this.m_restrictedTitle = value;
            }
        }

        /// <summary>
        /// Description of RSS item
        /// </summary>
        public override string Description
        {
            get
            {
                return this.m_description;
            }
            set
            {
                this.m_description = value;
            }
        }

        /// <summary>
        /// Ratings of RSS item
        /// </summary>
        public double Ratings
        {
            get
            {
                return this.m_Ratings;
            }
            set
            {
                this.m_Ratings = value;
            }
        }

        /// <summary>
        /// URL of RSS item
        /// </summary>
        public string URL
        {
            get
            {
                return this.m_URL;
            }
            set
            {
                this.m_URL = value;
            }
        }

        /// <summary>
        /// Locale of RSS item
        /// </summary>
        public string Locale
        {
            get
            {
                return this.m_Locale;
            }
            set
            {
                this.m_Locale = value;
            }
        }
        /// <summary>
        /// Location of RSS item
        /// </summary>
        public string Location
        {
            get
            {
                return this.m_Location;
            }
            set
            {
                this.m_Location = value;
            }
        }

        /// <summary>
        /// Returns the Html Representation of this Item.
        /// Each item determines its own way of how its Html will be constructed
        /// </summary>
        /// <returns>The Html Representation</returns>
        public override string ToDefaultHTMLMarkup()
        {
            // Markup comes from the shared provider instance; this item only passes itself.
            return CHMHtmlProvidercs.Instance.GetDefaultHTMLMarkup(this);
        }

        /// <summary>
        /// method to print CHM Information
        /// </summary>
        public override string ToDebugString()
        {
            string contents = string.Empty;
            try
            {
                // Fields are read directly, not through the properties, so no trimming or derived
                // shortening is applied.
                contents += "{";
                contents += $"\"Title\":\"{this.m_title}\",";
                contents += $"\"RestrictedTitle\":\"{this.m_restrictedTitle}\",";
                contents += $"\"Description\":\"{this.m_description}\",";
                contents += $"\"RestrictedDescription\":\"{this.m_restrictedDescription}\",";
                contents += $"\"Author\":\"{this.m_author}\",";
                contents += $"\"Date\":\"{this.m_date}\",";
                contents += $"\"Relevance\":\"{this.m_relevance}\",";
                // A null m_categories makes this line throw. The catch then appends the exception
                // text after the part already built, so the closing brace is not written.
                contents += $"\"Categories\":\"{string.Join(", ", this.m_categories.ToArray())}\",";
                contents += $"\"Views\":\"{this.m_views}\",";
                contents += "}";
            }
            catch (Exception ex)
            {
                contents += $"--------------caught Exception-----------------";
                contents += ex.ToString();
                contents += $"------------------Exception---------------------";
            }
            return contents;
        }

        /// <summary>
        /// Restricted Description of RSS item
        /// </summary>
        public override string RestrictedDescription
        {
            get
            {
                // Same rule as RestrictedTitle: null derives the value from Description, cut to
                // RestrictedDescriptionLength, on each read.
                if (this.m_restrictedDescription == null)
                {
                    return RssFeedReader.GetRestrictedString(this.Description, SmartAdvisorInformation.RestrictedDescriptionLength);
                }
                return this.m_restrictedDescription;
            }
            set
            {
                this.m_restrictedDescription = value;
            }
        }
        /// <summary>
        /// Author of RSS item
        /// </summary>
        public override string Author
        {
            // These auto-properties keep their own backing values, separate from the protected
            // fields in CommonItem.
            get;
            set;
        }

        /// <summary>
        /// Date of RSS item
        /// </summary>
        public override DateTime Date
        {
            get;
            set;
        }

        /// <summary>
        /// Categories of RSS item
        /// </summary>
        public override List<string> Categories
        {
            get;
            set;
        }

        /// <summary>
        /// Relevance of RSS item
        /// </summary>
        public override double Relevance
        {
            get;
            set;
        }

        /// <summary>
        /// views of RSS item
        /// </summary>
        public override string Views
        {
            get;
            set;
        }

        /// <summary>
        /// Filename of RSS item
        /// </summary>
        public string FileName
        {
            get;
            set;
        }
    }
}
