/*
 * Describes a user's training transcript entry and the envelopes around it.
 * SharepointUserTranscript holds course, library, media, time spent, duration, start and
 * completion dates, status and metadata under JsonProperty names. The response type wraps one such
 * record with an id, user id, namespace and filter values; the request type uses DataContract
 * names and adds a page size and a continuation token. FilterProperties is shared by both
 * envelopes.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Runtime.Serialization;


namespace Bentley.Connect.Advisor.Entity
{
    [Serializable]
    public class SharepointUserTranscript
    {
        [JsonProperty(PropertyName = "CourseId")]
        public string CourseId { get; set; }

        [JsonProperty(PropertyName = "Title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "LibraryName")]
        public string LibraryName { get; set; }

        [JsonProperty(PropertyName = "MediaType")]
        public string MediaType { get; set; }

        [JsonProperty(PropertyName = "ParentLink")]
        public string ParentLink { get; set; }

        /// <summary>
        /// Stored as doubles; the unit for LastTimeSpent and Duration is not set here.
        /// </summary>
        [JsonProperty(PropertyName = "LastTimeSpent")]
        public double LastTimeSpent { get; set; }

        [JsonProperty(PropertyName = "Duration")]
        public double Duration { get; set; }

        /// <summary>
        /// Not nullable, so a date missing from the input stays at DateTime.MinValue.
        /// </summary>
        [JsonProperty(PropertyName = "StartedOnDate")]
        public DateTime StartedOnDate { get; set; }

        [JsonProperty(PropertyName = "CompletedOnDate")]
        public DateTime CompletedOnDate { get; set; }

        [JsonProperty(PropertyName = "DomainName")]
        public string DomainName { get; set; }

        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "Metadata")]
        public Dictionary<string,string> Metadata { get; set; }
    }

    [Serializable]
    public class SharepointUserTranscriptResponse
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "userdefid")]
        public string UserDefId { get; set; }

        [JsonProperty(PropertyName = "namespace")]
        public string Namespace { get; set; }

        [JsonProperty(PropertyName = "filterprops")]
        public FilterProperties Filters { get; set; }

        [JsonProperty(PropertyName = "properties")]
        public SharepointUserTranscript SharepointUserTranscriptRecord { get; set; }
    }

    [DataContract]
    public class SharepointUserTranscriptRequest
    {
        [DataMember(Name = "userdefid")]
        public string UserDefId { get; set; }

        /// <summary>
        /// PageSize and ContinuationToken are only carried here; no paging logic runs in this
        /// class.
        /// </summary>
        [DataMember(Name = "pagesize")]
        public int PageSize { get; set; }

        [DataMember(Name = "continuationtoken")]
        public string ContinuationToken { get; set; }

        [DataMember(Name = "namespace")]
        public string Namespace { get; set; }

        [DataMember(Name = "filterprops")]
        public FilterProperties Filters { get; set; }

        [DataMember(Name = "properties")]
        public SharepointUserTranscript Properties { get; set; }
    }

    /// <summary>
    /// Has no attributes, so its keys are the property names as written, unlike the lowercase keys
    /// of the types that hold it.
    /// </summary>
    public class FilterProperties
    {
        public string Status { get; set; }
        public string DomainName { get; set; }
        public string LibraryName { get; set; }
        public string MediaType { get; set; }
    }







}
