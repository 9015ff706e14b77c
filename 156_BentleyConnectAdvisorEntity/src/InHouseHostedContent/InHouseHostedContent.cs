using System;
using System.Collections.Generic;
using Bentley.Connect.Advisor.Entity.Enums;
using Newtonsoft.Json;

namespace Bentley.Connect.Advisor.Entity.InHouseHostedContent
{
    /// <summary>
    /// The fields that a course and a module of the in-house hosted content index share.
    /// </summary>
    public abstract class InHouseHostedDocument
    {
        public string DocumentID { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Generation { get; set; }
        public string Language { get; set; }
        public string ReleaseLabels { get; set; }
        public string VideoURL { get; set; }
        public string SortOrder { get; set; }
        public string ProductID { get; set; }
        public string ProductName { get; set; }
        public string LastUpdatedDate { get; set; }
        public string SkillsTaught { get; set; }
        public string Tags { get; set; }
        public string Status { get; set; }
        public string ReleaseDate { get; set; }
        public string NumberOfViews { get; set; }
        public ContentType Type { get; set; } = ContentType.ProprietaryContent;
    }

    /// <summary>
    /// A course of the in-house hosted content index; Modules holds its module ids, comma separated.
    /// </summary>
    public class Course : InHouseHostedDocument
    {
        public string CourseID { get; set; }
        public string CourseType { get; set; }
        public string CourseLevel { get; set; }
        public string Modules { get; set; }
    }

    /// <summary>
    /// A module (video) of the in-house hosted content index.
    /// </summary>
    public class Module : InHouseHostedDocument
    {
        public string ModuleID { get; set; }
        public string ModuleType { get; set; }
        public string ModuleLevel { get; set; }
        public string Duration { get; set; }
    }

    /// <summary>
    /// A search index answer: the count of matches ("@odata.count" when asked for) and the documents.
    /// </summary>
    public class SearchIndexResponse<T>
    {
        [JsonProperty("@odata.count")]
        public int count { get; set; }
        public List<T> value { get; set; } = new List<T>();
    }

    public class CoursesResponse : SearchIndexResponse<Course> { }

    public class ModulesResponse : SearchIndexResponse<Module> { }

    /// <summary>
    /// A course or module of the in-house hosted content as the advisor lists it.
    /// </summary>
    [Serializable]
    public class InHouseContentItem : CommonItem
    {
        public override ContentType Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        public override string Title
        {
            get { return m_title; }
            set { m_title = GetSafeHtmlString(value); }
        }

        public override string RestrictedTitle
        {
            get { return m_restrictedTitle; }
            set { m_restrictedTitle = value; }
        }

        public override string Description
        {
            get { return m_description; }
            set { m_description = GetSafeHtmlString(value); }
        }

        public override string RestrictedDescription
        {
            get { return m_restrictedDescription; }
            set { m_restrictedDescription = value; }
        }

        public string DocumentID { get; set; }
        public string CourseID { get; set; }
        public string CourseType { get; set; }
        public string Generation { get; set; }
        public string Language { get; set; }
        public string ReleaseLabels { get; set; }
        public string VideoURL { get; set; }
        public string ProductID { get; set; }
        public string ProductName { get; set; }
        public string LastUpdatedDate { get; set; }
        public string SkillsTaught { get; set; }
        public string Tags { get; set; }
        public string Status { get; set; }
        public string ReleaseDate { get; set; }
        public string NumberOfViews { get; set; }
        public string Modules { get; set; }
        public string Duration { get; set; }

        public override string ToDebugString()
        {
            return "InHouseContentItem: " + CourseID + " " + Title + " (" + CourseType + ")";
        }
    }
}
