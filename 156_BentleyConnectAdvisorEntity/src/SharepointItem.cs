/*
 * Models one proprietary-content search result as a CommonItem, shaped for JSON through Newtonsoft
 * attributes such as "Title", "text", "data", "CourseLevel" and "CourseID". The setters for Title,
 * Description and Author pass the incoming value through the inherited GetSafeHtmlString before
 * storing it. The restricted variants and most other members store values as given. Date and the
 * string LastUpdatedDate share one backing field: LastUpdatedDate reads and writes the same m_date
 * that Date exposes, so setting either changes the other. CourseLevelInt is recomputed from the
 * CourseLevel string on each read, so it does not keep what its setter stored.
 */
using System;
using System.Collections.Generic;
using Bentley.Connect.Advisor.Entity.Globals;
using Newtonsoft.Json;
using Bentley.Connect.Advisor.Entity.KnowledgeMap;
using System.Windows;
using System.Globalization;
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.SmartAdvisor.UI.Properties;

namespace Bentley.Connect.Advisor.Entity
{
    [Serializable]
    public class SharepointItem : CommonItem
    {
        public SharepointItem()
        {
            // Gives every new item a non-null Data object, so code can reach Data's members on an
            // item built here without a null check.
            Data = new Data();
        }
        /// <summary>
        /// Always reports ProprietaryContent; the setter ignores the incoming value and writes
        /// ProprietaryContent into m_type, so the item cannot be retyped.
        /// </summary>
        public override ContentType Type
        {
            get { return ContentType.ProprietaryContent; }
            set { m_type = ContentType.ProprietaryContent; }
        }
        [JsonProperty("Title")]
        public override string Title
        {
            // Trims surrounding whitespace on every read, while m_title keeps whatever
            // GetSafeHtmlString returned.
            get { return m_title.Trim(); }
            set
            {
                m_title = GetSafeHtmlString(value);
            }
        }

        /// <summary>
        /// Serialized under the lowercase key "text", separately from Title; nothing here keeps the
        /// two in step.
        /// </summary>
        [JsonProperty("text")]
        public string TitleWithId { get; set; }

        [JsonProperty("data")]
        public Data Data { get; set; }

        public override string RestrictedTitle
        {
            get { return m_restrictedTitle; }
            set { m_restrictedTitle = value; }
        }

        public override String Description
        {
            get { return m_description; }
            set
            {
                m_description = GetSafeHtmlString(value);
            }
        }

        public override string RestrictedDescription
        {
            get { return m_restrictedDescription; }
            set
            {

                m_restrictedDescription = value;
            }
        }

        public override String Author
        {
            get
            {
                // A null author is replaced by an empty string and stored back, so this getter
                // never returns null.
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

        [JsonProperty(PropertyName = "CourseLevel")]
        public override String CourseLevel
        {
            get
            {
                return m_courseLevel;
            }
            set
            {
                m_courseLevel = value;
            }
        }

        /// <summary>
        /// Excluded from JSON because its value is recomputed from CourseLevel on every read.
        /// </summary>
        [JsonIgnore]
        public override int CourseLevelInt
        {
            get
            {
                // Compares the stored level with the localized resource strings. For example, a
                // CourseLevel equal to Resources.Intermediate yields 2, and any text that matches
                // none of them yields 0. The result is written to m_courseLevelInt, which replaces
                // whatever the setter stored. CourseLevel must be non-null before this is read,
                // since Equals is called on it.
                if (m_courseLevel.Equals(Bentley.Connect.SmartAdvisor.UI.Properties.Resources.Fundamental))
                {
                    return m_courseLevelInt = 1;
                }
                else if (m_courseLevel.Equals(Bentley.Connect.SmartAdvisor.UI.Properties.Resources.Intermediate))
                {
                    return m_courseLevelInt = 2;
                }
                else if (m_courseLevel.Equals(Bentley.Connect.SmartAdvisor.UI.Properties.Resources.Advanced))
                {
                    return m_courseLevelInt = 3;
                }
                else
                {
                    return m_courseLevelInt = 0;
                }
            }
            set
            {
                m_courseLevelInt = value;
            }
        }

        public String Link
        {
            get
            {
                // Same null-to-empty handling as Author, so Link, and UniqueId below, never return
                // null.
                if (string.IsNullOrEmpty(m_link))
                {
                    m_link = "";
                }
                return m_link;
            }
            set
            {

                m_link = value;

            }
        }

        public String UniqueId
        {
            get
            {
                if (string.IsNullOrEmpty(m_uniqueId))
                {
                    m_uniqueId = "";
                }
                return m_uniqueId;
            }
            set
            {
                m_uniqueId = value;
            }
        }

        public override DateTime Date
        {
            get { return m_date; }
            set { m_date = value; }
        }

        /// <summary>
        /// Kept apart from Date; LastUpdatedDate neither reads nor writes it.
        /// </summary>
        public DateTime Modified
        {
            get { return m_Modified; }
            set { m_Modified = value; }
        }

        public override ContentSubType SubType
        {
            get { return m_subtype; }
            set { m_subtype = value; }
        }

        public String LastUpdatedDate
        {
            get
            {
                // Formats the shared m_date with DateTimeFormatter2 under the invariant culture,
                // so the text does not vary with the user's locale.
                return m_date.ToString(Bentley.Connect.SmartAdvisor.UI.Properties.Constants.DateTimeFormatter2, DateTimeFormatInfo.InvariantInfo);

            }
            set
            {
                // A parsed value goes to UTC. Parsing uses the current thread culture first, then
                // the invariant culture; a null or unparseable string leaves the previous date.
                try
                {
                    m_date = DateTime.Parse(value).ToUniversalTime();
                }
                catch (Exception)
                {
                    DateTime parsed;
                    if (DateTime.TryParse(value, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out parsed))
                    {
                        m_date = parsed.ToUniversalTime();
                    }
                }

            }
        }

        public override String Views{ get; set; }

        public override double Relevance
        {
            get { return m_relevance; }
            set { m_relevance = value; }
        }

        public override List<string> Categories { get; set; }

        public string MediaLength { get; set; }

        public string Generation { get; set; }

        public string Language { get; set; }

        public string ReleaseLabel { get; set; }

        public string FileType { get; set; }

        public string FileSize { get; set; }

        public string LibraryName { get; set; }

        public string ParentLink { get; set; }

        public override string Id { get; set; }


        [JsonProperty(PropertyName = "CourseID")]
        public string CourseID
        {
            get { return m_courseID; }
            set { m_courseID = value; }
        }

        public string RelativeUrl { get; set; }

        [JsonProperty("type")]
        public string type { get; set; }

        public bool Priority { get; set; }

        /// <summary>
        /// Returns an empty string, so this type adds nothing to debug output.
        /// </summary>
        public override string ToDebugString()
        {
            return string.Empty;
        }

        /// <summary>
        /// Public backing fields for CourseID and Modified, so other code can set them directly
        /// without going through the properties.
        /// </summary>
        public string m_courseID;
        public DateTime m_Modified;

        private string m_link;
        private string m_uniqueId;
    }
}
