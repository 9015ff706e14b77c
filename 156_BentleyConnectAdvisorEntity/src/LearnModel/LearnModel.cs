/*
 * Holds one learning-course entry and the response object that carries a list of them, mapped to
 * and from JSON with Newtonsoft.Json. LearnItem overrides CommonItem members to bind each one to a
 * JSON key. It passes the title, description and author through GetSafeHtmlString when they are
 * assigned, and it derives the restricted texts and a numeric course level when they are read.
 * Response deserializes its docs array into LearnItem objects through those same mappings, and
 * Params holds four query settings as strings. ToDebugString writes an item's fields into one
 * brace-delimited string.
 */
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Bentley.Connect.Advisor.Entity.LearnModel
{
    /// <summary>
    /// Implements ILearnItem on top of CommonItem. Members marked JsonIgnore are kept out of the
    /// JSON in both directions: Type, SubType, Author, Categories, both restricted texts,
    /// CourseLevelInt and Id.
    /// </summary>
    [Serializable]
    public class LearnItem : CommonItem, Bentley.Connect.Cloud.Interface.ILearnItem
    {
        public string m_parentCourseID;        
        public string m_courseURL;
        public string m_primaryProduct;
        public string m_productID;
        public string m_releaseDate;
        public string m_language;
        public string m_generation;
        public string m_courseID;
        public string m_releaseLabel;
        public string m_deliveryType;
        public string m_duration;
        public string m_CourseType;
        /// <summary>
        /// Typed as Object so that _version_ can hold whatever JSON value type arrives under that
        /// key.
        /// </summary>
        public Object m_version;
        public string m_skillsTaught;
        private string[] m_relatedProductID;
        private string m_keywords;
        /// <summary>
        /// Starts at DateTime.MinValue, so LastUpdatedDate returns MinValue formatted with
        /// DateTimeFormatter2 until a date has been assigned.
        /// </summary>
        private DateTime m_lastupdateddate;
        /// <summary>
        /// Creates Data up front so a new item has a Data instance until something assigns null to
        /// it.
        /// </summary>
        public LearnItem(){
            Data = new KnowledgeMap.Data();
        }
        [JsonIgnore]
        public override ContentType Type
        {
            // The type is fixed: the getter always returns LEARN, and the setter ignores the
            // incoming value and writes LEARN to m_type.
            get { return ContentType.LEARN; }
            set { m_type = ContentType.LEARN; }
        }
        [JsonProperty(PropertyName = "Title")]
        public override string Title
        {
            get{ return m_title; }
            // Every assignment, including the one made during JSON deserialization of "Title",
            // stores the result of GetSafeHtmlString rather than the raw text.
            set{ m_title = GetSafeHtmlString(value); }
        }
        [JsonIgnore]
        public override ContentSubType SubType
        {
            get{ return m_subtype; }
            set{ m_subtype = value; }
        }
        [JsonIgnore]
        public override string RestrictedTitle
        {
            // An explicitly assigned value wins. While it is null, the value is derived again on
            // every read from the current m_title and the session's RestrictedTitleLength, so it
            // follows later changes to either. Assigning null returns it to this derived mode.
            get { return m_restrictedTitle ?? Bentley.Connect.Advisor.Entity.Globals.StringHelper.GetRestrictedString(m_title, Globals.CASessionInformation.RestrictedTitleLength); }
            set { m_restrictedTitle = value; }
        }
        [JsonProperty(PropertyName = "Description")]
        public override string Description
        {
            get { return m_description; }
            set { m_description = GetSafeHtmlString(value); }
        }
        [JsonIgnore]
        public override string RestrictedDescription
        {
            // Follows the same rule as RestrictedTitle, using m_description and
            // RestrictedDescriptionLength.
            get { return m_restrictedDescription ?? Bentley.Connect.Advisor.Entity.Globals.StringHelper.GetRestrictedString(m_description, Globals.CASessionInformation.RestrictedDescriptionLength); }
            set { m_restrictedDescription = value; }
        }
        [JsonIgnore]
        public override string Author
        {
            get { return m_author; }
            set { m_author = GetSafeHtmlString(value); }           
        }
        [JsonProperty(PropertyName = "Date")]
        public override DateTime Date
        {
            get { return m_date; }
            set { m_date = value; }
        }
        [JsonIgnore]
        public override List<string> Categories
        {
            // The getter never returns null. It creates an empty list on first read, and again
            // after null has been assigned.
            get {
                if (m_categories == null)
                {
                    m_categories = new List<string>();
                }
                return m_categories;
            }
            set { m_categories = value; }
        }
        [JsonProperty(PropertyName="score")]
        public override double Relevance
        {
            // Bound to the JSON key "score", not "Relevance".
            get{ return m_relevance; }
            set{ m_relevance = value; }
        }       
        [JsonProperty(PropertyName = "LastUpdatedDate")]
        public string LastUpdatedDate
        {
            get
            {
                // Formats with the invariant culture, so the text written out does not depend on
                // the machine's culture settings.
                return m_lastupdateddate.ToString(Constants.DateTimeFormatter2, DateTimeFormatInfo.InvariantInfo);
            }
            set {
                try {
                    // A null value leaves the previous date in place. Parsing uses the current
                    // thread culture first, then the invariant culture.
                    if (value != null)
                    {
                        m_lastupdateddate = DateTime.Parse(value);
                    }                   
                }catch (Exception) {
                    // Reached only when DateTime.Parse throws for a non-null string. If the
                    // invariant parse also fails, the previous date is kept and no exception
                    // leaves the setter.
                    DateTime parsed;
                    if (DateTime.TryParse(value, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out parsed))
                    {
                        m_lastupdateddate = parsed;
                    }
                }
            }
        }
        
        [JsonProperty(PropertyName = "ParentCourseID")]
        public string ParentCourseID
        {
            get { return m_parentCourseID; }
            set { m_parentCourseID = value; }
        }
        [JsonProperty(PropertyName = "CourseURL")]
        public string CourseURL
        { 
            get { return m_courseURL; }
            set { m_courseURL = value; }
        }

        [JsonProperty(PropertyName = "PrimaryProduct")]
        public string PrimaryProduct
        {
            get { return m_primaryProduct; }
            set { m_primaryProduct = value; }
        }
        [JsonProperty(PropertyName = "ProductID")]
        public string ProductID
        {
            get { return m_productID; }
            set { m_productID = value; }
        }

        [JsonProperty(PropertyName = "ReleaseDate")]
        public string ReleaseDate
        {
            get { return m_releaseDate; }
            set { m_releaseDate = value; }
        }

        [JsonProperty(PropertyName = "CourseLevel")]
        public override string CourseLevel
        {
            // The text here is what CourseLevelInt compares against the resource strings.
            get { return m_courseLevel; }
            set { m_courseLevel = value; }
        }

        [JsonProperty(PropertyName = "Language")]
        public string Language
        {
            get { return m_language; }
            set { m_language = value; }
        }

        [JsonProperty(PropertyName = "Generation")]
        public string Generation
        {
            get { return m_generation; }
            set { m_generation = value; }
        }
        [JsonProperty(PropertyName = "CourseID")]
        public string CourseID
        {
            get { return m_courseID; }
            set { m_courseID = value; }
        }
        [JsonProperty(PropertyName = "ReleaseLabel")]
        public string ReleaseLabel
        {
            get { return m_releaseLabel; }
            set { m_releaseLabel = value; }
        }

        [JsonProperty(PropertyName = "DeliveryType")]
        public string DeliveryType
        {
            get { return m_deliveryType; }
            set { m_deliveryType = value; }
        }
        [JsonProperty(PropertyName = "CourseType")]
        public string CourseType
        {
            get { return m_CourseType; }
            set { m_CourseType = value; }
        }

        [JsonProperty(PropertyName = "Duration")]
        public string Duration
        {
            get { return m_duration; }
            set { m_duration = value; }
        }

        /// <summary>
        /// The property is named exactly like the JSON key it maps to.
        /// </summary>
        [JsonProperty(PropertyName = "_version_")]
        public Object _version_
        {
            get { return m_version; }
            set { m_version = value; }
        }
        [JsonProperty(PropertyName = "NumberViews")]
        public override string Views
        {
            // Bound to the JSON key "NumberViews".
            get { return m_views; }
            set { m_views = value; }
        }
        [JsonProperty(PropertyName = "SkillsTaught")]
        public string SkillsTaught
        {
            get { return m_skillsTaught; }
            set { m_skillsTaught = value; }
        }

        [JsonIgnore]
        public override int CourseLevelInt
        {
            get
            {
                // CourseLevel must be set, because Equals is called on it directly. The comparison
                // is exact against the Resources strings. For example, a level equal to
                // Resources.Intermediate returns 2 and stores 2 in m_courseLevelInt, while any
                // text that matches none of the three strings gives 0.
                if (m_courseLevel.Equals(Resources.Fundamental))
                    return m_courseLevelInt = 1;
                else if (m_courseLevel.Equals(Resources.Intermediate))
                    return m_courseLevelInt = 2;
                else if (m_courseLevel.Equals(Resources.Advanced))
                    return m_courseLevelInt = 3;
                return m_courseLevelInt = 0;
            }
            // A value assigned here is overwritten on the next read, because the getter always
            // recomputes it from CourseLevel.
            set { m_courseLevelInt = value; }
        }

        [JsonProperty(PropertyName = "RelatedProductID")]
        public string[] RelatedProductID
        {
            get { return m_relatedProductID; }
            set { m_relatedProductID = value; }
        }
        [JsonProperty(PropertyName = "Keywords")]
        public string Keywords
        {
            get { return m_keywords; }
            set { m_keywords = value; }
        }
        [JsonIgnore]
        public override String Id {get;set;}
        [JsonProperty("text")]
        public string TitleWithId { get; set; }
        /// <summary>
        /// Data and type use the lowercase JSON keys "data" and "type".
        /// </summary>
        [JsonProperty("data")]
        public KnowledgeMap.Data Data
        {
            get;
            set;
        }

        [JsonProperty("type")]
        public string type
        {
            get;
            set;
        }
        /// <summary>
        /// Any string field that is null or empty is shown as NULL. Date and Relevance use ToString
        /// with the current culture. Keywords, SkillsTaught, RelatedProductID, TitleWithId, Data
        /// and Id are left out.
        /// </summary>
        public override String ToDebugString()
        {
            String debugString = String.Empty;
            try
            {
                debugString = "{";
                debugString += "\"Title\":\"" + ((String.IsNullOrEmpty(m_title)) ? "NULL" : m_title) + "\",";
                debugString += "\"RestrictedTitle\":\"" + ((String.IsNullOrEmpty(m_restrictedTitle)) ? "NULL" : m_restrictedTitle) + "\",";
                debugString += "\"Description\":\"" + ((String.IsNullOrEmpty(m_description)) ? "NULL" : m_description) + "\",";
                // This entry is always recomputed from m_description and never takes
                // m_restrictedDescription, so an explicitly assigned restricted description does
                // not appear here.
                debugString += "\"RestrictedDescription\":\"" + Bentley.Connect.Advisor.Entity.Globals.StringHelper.GetRestrictedString(m_description, Globals.CASessionInformation.RestrictedDescriptionLength) + "\",";
                debugString += "\"Author\":\"" + ((String.IsNullOrEmpty(m_author)) ? "NULL" : m_author) + "\",";
                debugString += "\"Date\":\"" + m_date.ToString() + "\",";
                debugString += "\"Relevance\":\"" + m_relevance.ToString() + "\",";
                debugString += "\"Categories\":\"" + ((m_categories != null) ? String.Join(", ",m_categories.ToArray()) : "NULL") + "\",";
                debugString += "\"Views\":\"" + ((String.IsNullOrEmpty(m_views)) ? "NULL" : m_views) + "\",";
                debugString += "\"ParentCourseID\":\"" + ((String.IsNullOrEmpty(ParentCourseID)) ? "NULL" : ParentCourseID) + "\",";
                debugString += "\"CourseURL\":\"" + ((String.IsNullOrEmpty(CourseURL)) ? "NULL" : CourseURL) + "\",";
                debugString += "\"PrimaryProduct\":\"" + ((String.IsNullOrEmpty(PrimaryProduct)) ? "NULL" : PrimaryProduct) + "\",";
                debugString += "\"ProductID\":\"" + ((String.IsNullOrEmpty(ProductID)) ? "NULL" : ProductID) + "\",";
                debugString += "\"ReleaseDate\":\"" + ((String.IsNullOrEmpty(ReleaseDate)) ? "NULL" : ReleaseDate) + "\",";
                debugString += "\"CourseLevel\":\"" + ((String.IsNullOrEmpty(CourseLevel)) ? "NULL" : CourseLevel) + "\",";
                debugString += "\"Language\":\"" + ((String.IsNullOrEmpty(Language)) ? "NULL" : Language) + "\",";
                debugString += "\"Generation\":\"" + ((String.IsNullOrEmpty(Generation)) ? "NULL" : Generation) + "\",";
                debugString += "\"CourseID\":\"" + ((String.IsNullOrEmpty(CourseID)) ? "NULL" : CourseID) + "\",";
                debugString += "\"ReleaseLabel\":\"" + ((String.IsNullOrEmpty(ReleaseLabel)) ? "NULL" : ReleaseLabel) + "\",";
                debugString += "\"DeliveryType\":\"" + ((String.IsNullOrEmpty(DeliveryType)) ? "NULL" : DeliveryType) + "\",";
                debugString += "\"Duration\":\"" + ((String.IsNullOrEmpty(Duration)) ? "NULL" : Duration) + "\",";
                // String concatenation turns a null _version_ into an empty value between the
                // quotes, not into NULL.
                debugString += "\"Version\":\"" + _version_ + "\"";
                debugString += "}";
            }
            catch (Exception ex)
            {
                // Whatever was built before the exception is kept, and the exception text is
                // appended between two marker lines.
                debugString += "--------------caught Exception-----------------";
                debugString += ex.ToString();
                debugString += "------------------Exception---------------------";
            }
            return debugString;
        }
    }
    /// <summary>
    /// All four settings are plain strings, so rows is carried as text rather than as a number.
    /// </summary>
    public class Params
    {
        public string q { get; set; }
        public string sort { get; set; }
        public string rows { get; set; }
        public string wt { get; set; }
    }

    
    /// <summary>
    /// The integers numFound and start are read from JSON keys of the same names. Each element of
    /// docs is deserialized as a LearnItem, which runs the sanitizing setters above.
    /// </summary>
    public class Response
    {
        public int numFound { get; set; }
        public int start { get; set; }
        public List<LearnItem> docs { get; set; }
    }
}
