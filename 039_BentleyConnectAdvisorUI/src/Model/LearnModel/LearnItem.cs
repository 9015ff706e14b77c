/*
 * A course record from a learning search, deserialized with Newtonsoft.Json and exposed through
 * the shared CommonItem members. JsonProperty attributes map incoming keys onto the backing
 * fields. Author, Date, Categories, Type and the restricted texts are marked JsonIgnore and are
 * derived or filled in code instead. Date is reached from JSON only through LastUpdatedDate, whose
 * setter tries several parse paths. Display markup comes from LearnHtmlProvider, and ToDebugString
 * dumps the fields as a JSON-shaped string.
 */
using System;
using System.Collections.Generic;
using Bentley.Connect.Advisor.UI.HtmlProviders;
namespace Bentley.Connect.Advisor.UI.Model.LearnModel
{
    [Serializable]
    public class LearnItem : CommonItem
    {
        private string m_parentCourseID;
        private string m_courseURL;
        private string m_primaryProduct;
        private string m_productID;
        private string m_releaseDate;
        private string m_courseLevel;
        private string m_language;
        private string m_generation;
        private string m_courseID;
        private string m_releaseLabel;
        private string m_deliveryType;
        private string m_duration;
        private string m_CourseType;
        /// <summary>
        /// Kept as object so that whatever JSON type arrives for _version_ is stored without
        /// conversion to a fixed type.
        /// </summary>
        private object m_version;
        private string m_skillsTaught;
        /// <summary>
        /// The getter returns LEARN whatever m_type holds, and the setter ignores its value and
        /// writes LEARN, so every instance reports LEARN.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public override ContentType Type { get { return ContentType.LEARN; } set { m_type = ContentType.LEARN; } }
        [Newtonsoft.Json.JsonProperty(PropertyName ="Title")]
        public override string Title { get { return m_title; } set { m_title = value; } }
        [Newtonsoft.Json.JsonIgnore]
        public override string RestrictedTitle
        {
            get
            {
                // While no value has been assigned, the shortened title is recomputed from Title
                // on every read using SmartAdvisorInformation.RestrictedTitleLength, so later
                // Title changes show through. Assigning a non-null value fixes it, and assigning
                // null goes back to computing it.
                if (m_restrictedTitle == null)
                    return RssFeedReader.GetRestrictedString(Title, SmartAdvisorInformation.RestrictedTitleLength);
                else
                    return m_restrictedTitle;

            }
            set { m_restrictedTitle = value; }
        }
        [Newtonsoft.Json.JsonProperty(PropertyName = "Description")]
        public override string Description { get { return m_description; } set { m_description = value; } }
        [Newtonsoft.Json.JsonIgnore]
        public override string RestrictedDescription
        {
            get
            {
                // Same rule as RestrictedTitle, computed from Description with
                // RestrictedDescriptionLength.
                if (m_restrictedDescription == null)
                    return RssFeedReader.GetRestrictedString(Description,
                        SmartAdvisorInformation.RestrictedDescriptionLength);
                else
                    return m_restrictedDescription;

            }
            set { m_restrictedDescription = value; }
        }
        [Newtonsoft.Json.JsonIgnore]
        public override string Author { get { return m_author; } set { m_author = value; } }
        [Newtonsoft.Json.JsonIgnore]
        public override DateTime Date { get { return m_date; } set { m_date = value; } }
        /// <summary>
        /// The getter creates an empty list when the field is null, so readers never get null, even
        /// after null has been assigned.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public override List<string> Categories { get { if (m_categories == null) { m_categories = new List<string>(); } return m_categories; } set { m_categories = value; } }
        /// <summary>
        /// Relevance is filled from the search result's "score" key.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName ="score")]
        public override double Relevance { get { return m_relevance; } set { m_relevance = value; } }
        /// <summary>
        /// The getter formats m_date with DateTimeFormator and the invariant culture. In the
        /// setter, a value ending in "(UTC)" must match that format exactly. Any other value goes
        /// through culture-sensitive DateTime.Parse and is converted to UTC, and a value without an
        /// offset is treated as local time. If either path throws, DateTime.Parse is retried
        /// without conversion, and any exception it throws leaves the setter. For null, EndsWith
        /// throws and is caught, and then DateTime.Parse throws ArgumentNullException.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "LastUpdatedDate")]
        public string LastUpdatedDate { get { return m_date.ToString(Properties.Constants.DateTimeFormator, System.Globalization.DateTimeFormatInfo.InvariantInfo); } set { try { if (value.EndsWith("(UTC)")) { m_date = DateTime.ParseExact(value, Properties.Constants.DateTimeFormator, System.Globalization.DateTimeFormatInfo.InvariantInfo); } else { m_date = DateTime.Parse(value).ToUniversalTime(); } } catch (Exception) { m_date = DateTime.Parse(value); } } }
        [Newtonsoft.Json.JsonProperty(PropertyName = "ParentCourseID")]
        public string ParentCourseID { get { return m_parentCourseID; } set { m_parentCourseID = value; } }
        [Newtonsoft.Json.JsonProperty(PropertyName = "CourseURL")]
        public string CourseURL { get { return m_courseURL; } set { m_courseURL = value; } }
        [Newtonsoft.Json.JsonProperty(PropertyName = "PrimaryProduct")]
        public string PrimaryProduct { get { return m_primaryProduct; } set { m_primaryProduct = value; } }
        [Newtonsoft.Json.JsonProperty(PropertyName = "ProductID")]
        public string ProductID { get { return m_productID; } set { m_productID = value; } }
        [Newtonsoft.Json.JsonProperty(PropertyName = "ReleaseDate")]
        public string ReleaseDate { get { return m_releaseDate; } set { m_releaseDate = value; } }
        [Newtonsoft.Json.JsonProperty(PropertyName = "CourseLevel")]
        public string CourseLevel { get { return m_courseLevel; } set { m_courseLevel = value; } }
        [Newtonsoft.Json.JsonProperty(PropertyName = "Language")]
        public string Language { get { return m_language; } set { m_language = value; } }
        [Newtonsoft.Json.JsonProperty(PropertyName = "Generation")]
        public string Generation { get { return m_generation; } set { m_generation = value; } }
        [Newtonsoft.Json.JsonProperty(PropertyName = "CourseID")]
        public string CourseID { get { return m_courseID; } set { m_courseID = value; } }
        [Newtonsoft.Json.JsonProperty(PropertyName = "ReleaseLabel")]
        public string ReleaseLabel { get { return m_releaseLabel; } set { m_releaseLabel = value; } }
        [Newtonsoft.Json.JsonProperty(PropertyName = "DeliveryType")]
        public string DeliveryType { get { return m_deliveryType; } set { m_deliveryType = value; } }
        [Newtonsoft.Json.JsonProperty(PropertyName = "CourseType")]
        public string CourseType { get { return m_CourseType; } set { m_CourseType = value; } }
        [Newtonsoft.Json.JsonProperty(PropertyName = "Duration")]
        public string Duration { get { return m_duration; } set { m_duration = value; } }
        /// <summary>
        /// Bound to the "_version_" key; the property name matches the key.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "_version_")]
        public object _version_ { get { return m_version; } set { m_version = value; } }
        /// <summary>
        /// View count arrives under "NumberViews" and is kept as a string.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "NumberViews")]
        public override string Views { get { return m_views; } set { m_views = value; } }
        [Newtonsoft.Json.JsonProperty(PropertyName = "SkillsTaught")]
        public string SkillsTaught { get { return m_skillsTaught; } set { m_skillsTaught = value; } }

        /// <summary>
        /// Markup is produced by the LearnHtmlProvider singleton from this item's properties.
        /// </summary>
        public override string ToDefaultHTMLMarkup()
        {
            return LearnHtmlProvider.Instance.GetDefaultHTMLMarkup(this);
        }

        /// <summary>
        /// Concatenates fields into a JSON-shaped string with values inserted as-is, without
        /// escaping. Version is the last pair, so it carries no trailing comma.
        /// </summary>
        public override string ToDebugString()
        {
            String data = String.Empty;
            try
            {
                data += "{";
                data += "\"Title\":\"" + m_title + "\",";
                data += "\"RestrictedTitle\":\"" + m_restrictedTitle + "\",";
                data += "\"Description\":\"" + m_description + "\",";
                data += "\"RestrictedDescription\":\"" + m_restrictedDescription + "\",";
                data += "\"Author\":\"" + m_author + "\",";
                data += "\"Date\":\"" + m_date + "\",";
                data += "\"Relevance\":\"" + m_relevance + "\",";
                // If m_categories is null, ToArray throws NullReferenceException, and the catch
                // appends the exception text to whatever has been built so far. The field is read
                // directly, bypassing the Categories getter's lazy list.
                data += "\"Categories\":\"" + String.Join(", ", m_categories.ToArray()) + "\",";
                data += "\"Views\":\"" + m_views + "\",";
                data += "\"ParentCourseID\":\"" + m_parentCourseID + "\",";
                data += "\"CourseURL\":\"" + m_courseURL + "\",";
                data += "\"PrimaryProduct\":\"" + m_primaryProduct + "\",";
                data += "\"ProductID\":\"" + m_productID + "\",";
                data += "\"ReleaseDate\":\"" + m_releaseDate + "\",";
                data += "\"CourseLevel\":\"" + m_courseLevel + "\",";
                data += "\"Language\":\"" + m_language + "\",";
                data += "\"Generation\":\"" + m_generation + "\",";
                data += "\"CourseID\":\"" + m_courseID + "\",";
                data += "\"ReleaseLabel\":\"" + m_releaseLabel + "\",";
                data += "\"DeliveryType\":\"" + m_deliveryType + "\",";
                data += "\"Duration\":\"" + m_duration + "\",";
                data += "\"Version\":\"" + m_version + "\"";
                data += "}";
            }
            catch (Exception ex)
            {
                data += "--------------caught Exception-----------------";
                data += ex.ToString();
                data += "------------------Exception---------------------";
            }
            // Always returns a string: either the full field text, or the partial text followed by
            // the exception between marker lines.
            return data;
        }
    }

}
