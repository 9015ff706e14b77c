/*
 * Models learning-path nodes shown on a knowledge map, built on CommonItem. Title and description
 * pass through the inherited GetSafeHtmlString, and the title is trimmed on read. The type is
 * fixed as LearningPath, and restricted text falls back to a truncation using lengths from
 * CASessionInformation. Children form a tree ordered by Sequence. LearningPathKMapTranscript
 * records a user's status and completion percentage per course id, kept apart from the node tree.
 */
using Bentley.Connect.Advisor.Entity.Enums;
using Bentley.Connect.Advisor.Entity.Globals;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Bentley.Connect.Advisor.Entity.LearningPathKMap
{
    public class LearningPathItem : CommonItem
    {
        public string ProductId { get; set; }
        public override string Id { get; set; }
        public List<string> RelatedProducts { get; set; }
        public override string Title
        {
            get
            {
                // Returns the stored title without surrounding whitespace.
                return m_title.Trim();
            }
            set
            {
                m_title = GetSafeHtmlString(value);
            }
        }
        public override string Description
        {
            get { return m_description; }
            set { m_description = GetSafeHtmlString(value); }
        }
        public string ReleaseLabel { get; set; }
        public string Generation { get; set; }
        public string Level { get; set; }
        public string CourseID { get; set; }
        public string Tags { get; set; }
        /// <summary>
        /// Starts null; unlike KnowledgeMapItem there is no constructor that creates the list.
        /// </summary>
        public List<LearningPathItem> children { get; set; }
        public int Sequence { get; set; }

        [JsonIgnore]
        public override ContentType Type
        {
            // Always LearningPath; any value assigned is ignored, and LearningPath is stored in
            // its place.
            get { return ContentType.LearningPath; }
            set { m_type = ContentType.LearningPath; }
        }
        [JsonIgnore]
        public override string RestrictedTitle
        {
            get
            {
                // An explicitly set value is returned as it is; otherwise the title is truncated
                // to RestrictedTitleLength on each read.
                return m_restrictedTitle ?? Bentley.Connect.Advisor.Entity.Globals.StringHelper.GetRestrictedString(m_title, CASessionInformation.RestrictedTitleLength);
            }
            set
            {
                m_restrictedTitle = value;
            }
        }
        [JsonIgnore]
        public override string RestrictedDescription
        {
            get
            {
                return m_restrictedDescription ?? Bentley.Connect.Advisor.Entity.Globals.StringHelper.GetRestrictedString(m_description, CASessionInformation.RestrictedDescriptionLength);
            }
            set { m_restrictedDescription = value; }
        }

        /// <summary>
        /// Always returns an empty string.
        /// </summary>
        public override string ToDebugString()
        {
            return string.Empty;
        }
        public string Status { get; set; }
        public string Name { get; set; }
    }
    /// <summary>
    /// Holds per-course progress, with Status taken from the CourseStatus enum and completion as a
    /// double.
    /// </summary>
    public class LearningPathKMapTranscript
    {
        public string CourseID;
        public CourseStatus Status;
        public double PercentCompletion;
    }
}
