/*
 * Describes a knowledge-map tree node built on CommonItem and serializable with Json.NET. Titles
 * and descriptions pass through the inherited GetSafeHtmlString on write, and titles are trimmed
 * on read. Each node owns a list of child nodes and a Data object, which carries the course id,
 * relative URL and library name under lowercase JSON names. Both are created in the constructor,
 * so a newly built node can take children and data without null checks.
 */
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity.Globals;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Bentley.Connect.Advisor.Entity.KnowledgeMap
{
    [System.Serializable]
    public class KnowledgeMapItem : CommonItem
    {
        /// <summary>
        /// Creates the child list and the Data holder up front, so callers can append to children
        /// or set Data fields straight away.
        /// </summary>
        public KnowledgeMapItem()
        {
            children = new List<KnowledgeMapItem>();
            this.Data = new Data();
        }
        public string ProductId { get; set; }
        public string SequenceNo { get; set; }
        string m_uniqueId;
        
        public override string Id { get; set; }
        public List<string> RelatedProducts { get; set; }
        public override string Title
        {
            get
            {
                // Reading returns the stored text trimmed of surrounding whitespace, so
                // surrounding spaces in the input never reach display.
                return m_title.Trim();
            }
            set
            {
                m_title = GetSafeHtmlString(value);
            }
        }
        public string TitleWithId { get; set; }
        public override string Description
        {
            get { return m_description; }
            set { m_description = GetSafeHtmlString(value); }
        }
        public string ReleaseLabel { get; set; }
        public string Generation { get; set; }
        public string Level { get; set; }
        public override string CourseLevel
        {
            get { return m_courseLevel; }
            set { m_courseLevel = value; }
        }
        public string CourseID { get; set; }
        public string Tags { get; set; }
        public List<KnowledgeMapItem> children { get; set; }

        public bool IsDeleted { get; set; }

        public string LibraryName { get; set; }
        public string RelativeUrl { get; set; }
        public string DomainName { get; set; }
        public Data Data { get; set; }
        public string Status { get; set; }
        public string Name { get; set; }       
        public string UniqueId
        {
            get
            {
                // Null and empty are both normalized to an empty string and written back, so a
                // node whose id was never set reads as "" rather than null.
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
        public override ContentType Type
        {
            get { return m_type; }
            set { m_type = value; }
        }
        /// <summary>
        /// This lowercase string maps to JSON "type" and is separate from the Type enum property
        /// above; each is set on its own.
        /// </summary>
        [JsonProperty("type")]
        public string type { get; set; }
        public override string RestrictedTitle
        {
            get { return m_restrictedTitle; }
            set { m_restrictedTitle = value; }
        }
        public override string RestrictedDescription
        {
            get { return m_restrictedDescription; }
            set { m_restrictedDescription = value; }
        }

        /// <summary>
        /// Produces no debug text for this type; it always returns an empty string.
        /// </summary>
        public override string ToDebugString()
        {
            return "";
        }
    }

    /// <summary>
    /// Holds the payload nested under a node, with JSON names in lowercase (courseid, relativeurl,
    /// libraryname).
    /// </summary>
    [System.Serializable]
    public class Data 
    {
        [JsonProperty("courseid")]
        public string CourseID { get; set; }
        [JsonProperty("relativeurl")]
        public string RelativeUrl { get; set; }
        [JsonProperty("libraryname")]
        public string LibraryName { get; set; }       
    }
}
