/*
 * Json.NET model of a community search response: CommunitiesRawItems is the root page, holding
 * paging counts, facets and a list of CommunitiesRawItem hits. Each hit can carry tags, search
 * fields, a Group, a list of Users and a Content record, and Content in turn links a creator and
 * an application, both of which point at a Container. Members typed as object receive whatever
 * value Json.NET builds for them, such as a JObject for a nested object or a plain string or
 * number for a primitive, so callers must check the runtime type before use.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Bentley.Connect.Advisor.Entity;

namespace Bentley.Connect.Advisor.Entity
{
    /// <summary>
    /// Key-value pair attached to a Group through its ExtendedAttributes list.
    /// </summary>
    public class ExtendedAttribute
    {
        [JsonProperty("Key")]
        public string Key { get; set; }

        [JsonProperty("Value")]
        public string Value { get; set; }

    }
    /// <summary>
    /// Identifies the container a group or application belongs to, with its display name, link and
    /// avatar.
    /// </summary>
    public class Container
    {
        [JsonProperty("ContainerId")]
        public string ContainerId { get; set; }

        [JsonProperty("ContainerTypeId")]
        public string ContainerTypeId { get; set; }

        [JsonProperty("HtmlName")]
        public string HtmlName { get; set; }

        [JsonProperty("Url")]
        public string Url { get; set; }

        [JsonProperty("AvatarUrl")]
        public string AvatarUrl { get; set; }

    }
    /// <summary>
    /// Community group returned inside a search hit; its non-nullable numbers, dates and flags
    /// default to zero, DateTime.MinValue or false when absent, and a JSON null for any of them
    /// makes deserialization fail.
    /// </summary>
    public class Group
    {
        [JsonProperty("AvatarUrl")]
        public string AvatarUrl { get; set; }

        [JsonProperty("DateCreated")]
        public DateTime DateCreated { get; set; }

        [JsonProperty("Description")]
        public string Description { get; set; }

        [JsonProperty("Key")]
        public string Key { get; set; }

        [JsonProperty("Name")]
        public string Name { get; set; }

        [JsonProperty("ParentGroupId")]
        public int ParentGroupId { get; set; }

        [JsonProperty("Url")]
        public string Url { get; set; }

        [JsonProperty("TotalMembers")]
        public int TotalMembers { get; set; }

        [JsonProperty("HasGroups")]
        public bool HasGroups { get; set; }

        [JsonProperty("GroupCount")]
        public int GroupCount { get; set; }

        [JsonProperty("GroupType")]
        public string GroupType { get; set; }

        [JsonProperty("EnableGroupMessages")]
        public bool EnableGroupMessages { get; set; }

        [JsonProperty("EnableContact")]
        public bool EnableContact { get; set; }

        [JsonProperty("SearchUniqueId")]
        public string SearchUniqueId { get; set; }

        [JsonProperty("IsEnabled")]
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Null when the JSON omits the array; an empty array gives an empty list.
        /// </summary>
        [JsonProperty("ExtendedAttributes")]
        public IList<ExtendedAttribute> ExtendedAttributes { get; set; }

        [JsonProperty("ContainerId")]
        public string ContainerId { get; set; }

        [JsonProperty("ContainerTypeId")]
        public string ContainerTypeId { get; set; }

        /// <summary>
        /// Nested container object; ContainerId and ContainerTypeId above are filled independently
        /// from their own JSON keys.
        /// </summary>
        [JsonProperty("Container")]
        public Container Container { get; set; }

        /// <summary>
        /// Numeric id, whereas CurrentStatus and CommunitiesRawItem use string ids.
        /// </summary>
        [JsonProperty("Id")]
        public int Id { get; set; }
    }
    /// <summary>
    /// A user's latest status post; Author, Group, AttachedUrl, HasReplies, Url and Content are
    /// untyped, so any JSON shape is accepted for them.
    /// </summary>
    public class CurrentStatus
    {
        [JsonProperty("Author")]
        public object Author { get; set; }

        [JsonProperty("Body")]
        public string Body { get; set; }

        [JsonProperty("CreatedDate")]
        public DateTime CreatedDate { get; set; }

        [JsonProperty("ReplyCount")]
        public int ReplyCount { get; set; }

        [JsonProperty("Group")]
        public object Group { get; set; }

        [JsonProperty("AttachedUrl")]
        public object AttachedUrl { get; set; }

        [JsonProperty("HasReplies")]
        public object HasReplies { get; set; }

        [JsonProperty("ContentId")]
        public string ContentId { get; set; }

        [JsonProperty("ContentType")]
        public string ContentType { get; set; }

        [JsonProperty("Url")]
        public object Url { get; set; }

        [JsonProperty("Content")]
        public object Content { get; set; }

        [JsonProperty("Id")]
        public string Id { get; set; }
    }
    /// <summary>
    /// User and CreatedByUser have identical members and JSON names, so the same JSON object
    /// deserializes into either.
    /// </summary>
    public class User
    {
        [JsonProperty("AvatarUrl")]
        public string AvatarUrl { get; set; }

        [JsonProperty("DisplayName")]
        public string DisplayName { get; set; }

        [JsonProperty("ProfileUrl")]
        public string ProfileUrl { get; set; }

        [JsonProperty("Username")]
        public string Username { get; set; }

        [JsonProperty("CurrentStatus")]
        public CurrentStatus CurrentStatus { get; set; }

        [JsonProperty("Id")]
        public int Id { get; set; }
    }

    public class CreatedByUser
    {
        [JsonProperty("AvatarUrl")]
        public string AvatarUrl { get; set; }

        [JsonProperty("DisplayName")]
        public string DisplayName { get; set; }

        [JsonProperty("ProfileUrl")]
        public string ProfileUrl { get; set; }

        [JsonProperty("Username")]
        public string Username { get; set; }

        [JsonProperty("CurrentStatus")]
        public CurrentStatus CurrentStatus { get; set; }

        [JsonProperty("Id")]
        public int Id { get; set; }
    }

    /// <summary>
    /// Application a content item belongs to, with its own container reference.
    /// </summary>
    public class CommunitiesApplication
    {
        [JsonProperty("ApplicationId")]
        public string ApplicationId { get; set; }

        [JsonProperty("ApplicationTypeId")]
        public string ApplicationTypeId { get; set; }

        [JsonProperty("HtmlName")]
        public string HtmlName { get; set; }

        [JsonProperty("HtmlDescription")]
        public string HtmlDescription { get; set; }

        [JsonProperty("Url")]
        public string Url { get; set; }

        [JsonProperty("AvatarUrl")]
        public string AvatarUrl { get; set; }

        [JsonProperty("Container")]
        public Container Container { get; set; }
    }

    /// <summary>
    /// Content record behind a search hit, linking its creator and its application.
    /// </summary>
    public class Content
    {
        [JsonProperty("CreatedByUser")]
        public CreatedByUser CreatedByUser { get; set; }

        [JsonProperty("ContentId")]
        public string ContentId { get; set; }

        [JsonProperty("ContentTypeId")]
        public string ContentTypeId { get; set; }

        [JsonProperty("CreatedDate")]
        public DateTime CreatedDate { get; set; }

        [JsonProperty("HtmlName")]
        public string HtmlName { get; set; }

        [JsonProperty("HtmlDescription")]
        public string HtmlDescription { get; set; }

        [JsonProperty("Url")]
        public string Url { get; set; }

        [JsonProperty("AvatarUrl")]
        public string AvatarUrl { get; set; }

        [JsonProperty("Application")]
        public CommunitiesApplication Application { get; set; }
    }
    /// <summary>
    /// One search hit; SectionId, ThreadId and WikiId are nullable, so a missing or null value
    /// stays null rather than becoming zero.
    /// </summary>
    public class CommunitiesRawItem
    {
        [JsonProperty("Id")]
        public string Id { get; set; }

        [JsonProperty("ContentId")]
        public string ContentId { get; set; }

        [JsonProperty("Title")]
        public string Title { get; set; }

        [JsonProperty("Url")]
        public string Url { get; set; }

        [JsonProperty("Date")]
        public DateTime Date { get; set; }

        [JsonProperty("ContentType")]
        public string ContentType { get; set; }

        [JsonProperty("Body")]
        public string Body { get; set; }

        [JsonProperty("BestMatch")]
        public string BestMatch { get; set; }

        [JsonProperty("BestMatchTitle")]
        public string BestMatchTitle { get; set; }

        [JsonProperty("SearchFields")]
        public IList<SearchField> SearchFields { get; set; }

        [JsonProperty("SectionId")]
        public int? SectionId { get; set; }

        [JsonProperty("ThreadId")]
        public int? ThreadId { get; set; }

        [JsonProperty("WikiId")]
        public int? WikiId { get; set; }

        [JsonProperty("Tags")]
        public IList<Tag> Tags { get; set; }

        [JsonProperty("Group")]
        public Group Group { get; set; }

        [JsonProperty("Users")]
        public IList<User> Users { get; set; }

        /// <summary>
        /// Like Date, this is non-nullable, so an absent value reads as DateTime.MinValue.
        /// </summary>
        [JsonProperty("IndexedAt")]
        public DateTime IndexedAt { get; set; }

        [JsonProperty("GuidId")]
        public string GuidId { get; set; }

        [JsonProperty("ApplicationId")]
        public string ApplicationId { get; set; }

        [JsonProperty("ContainerId")]
        public string ContainerId { get; set; }

        [JsonProperty("ContentTypeId")]
        public string ContentTypeId { get; set; }

        /// <summary>
        /// IsContent, IsApplication and IsContainer are independent flags; nothing here requires
        /// exactly one of them to be set.
        /// </summary>
        [JsonProperty("IsContent")]
        public bool IsContent { get; set; }

        [JsonProperty("IsApplication")]
        public bool IsApplication { get; set; }

        [JsonProperty("IsContainer")]
        public bool IsContainer { get; set; }

        [JsonProperty("ViewHtml")]
        public string ViewHtml { get; set; }

        /// <summary>
        /// Untyped, unlike ViewHtml, so it may hold a string or any other JSON value.
        /// </summary>
        [JsonProperty("PreviewHtml")]
        public object PreviewHtml { get; set; }

        [JsonProperty("Content")]
        public Content Content { get; set; }
    }

    /// <summary>
    /// Count of documents sharing one value of a named field, as reported in the page's facets.
    /// </summary>
    public class FieldFacet
    {
        [JsonProperty("FieldName")]
        public string FieldName { get; set; }

        [JsonProperty("FieldValue")]
        public string FieldValue { get; set; }

        [JsonProperty("DocumentCount")]
        public int DocumentCount { get; set; }
    }
    /// <summary>
    /// Root of the response; PageSize, PageIndex and TotalCount are kept as sent, and nothing here
    /// checks them against the number of hits.
    /// </summary>
    public class CommunitiesRawItems
    {
        [JsonProperty("PageSize")]
        public int PageSize { get; set; }

        [JsonProperty("PageIndex")]
        public int PageIndex { get; set; }

        [JsonProperty("TotalCount")]
        public int TotalCount { get; set; }

        /// <summary>
        /// The JSON key is SearchResults even though the property is named CommunitiesRawItem;
        /// renaming the property leaves the wire format unchanged, but changing the attribute
        /// breaks binding.
        /// </summary>
        [JsonProperty("SearchResults")]
        public IList<CommunitiesRawItem> CommunitiesRawItem {get;set;}

        [JsonProperty("FieldFacets")]
        public IList<FieldFacet> FieldFacets { get; set; }

        /// <summary>
        /// Date-range facets, info, warnings and errors are kept as untyped lists, so each element
        /// is whatever value Json.NET produces.
        /// </summary>
        [JsonProperty("DateRangeFacets")]
        public IList<object> DateRangeFacets { get; set; }

        [JsonProperty("Info")]
        public IList<object> Info { get; set; }

        [JsonProperty("Warnings")]
        public IList<object> Warnings { get; set; }

        [JsonProperty("Errors")]
        public IList<object> Errors { get; set; }

    }
}
