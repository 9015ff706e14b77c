/*
 * Holds user feedback in two shapes plus a request envelope. FeedbackData is a plain record of
 * product, version, machine, user, type, time, text and ids, with no JSON renames; UserFeedback
 * carries product, release, generation, version, comments, user, date and metadata under lowercase
 * or camelCase keys. UserFeedBackRequest wraps a UserFeedback with DataContract names, paging
 * fields, a namespace and UserFeedbackFilterProperties.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Bentley.Connect.Advisor.Entity
{
    [Serializable]
    public class FeedbackData
    {
        public Int32 ProductId { get; set; }

        public String VersionNumber { get; set; }

        public String MachineName { get; set; }

        public String UserName { get; set; }

        public String IMSID { get; set; }

        public String FeedbackType { get; set; }

        /// <summary>
        /// FeedbackTime is a DateTime, while FeedbackGuid and the id fields are plain strings whose
        /// format is not checked.
        /// </summary>
        public DateTime FeedbackTime { get; set; }

        public String Description { get; set; }

        public String Email { get; set; }

        public String FeedbackGuid { get; set; }

        public String SiteId { get; set; }

        public String OrganizationId { get; set; }

        public String ClientAttributes { get; set; }
    }
    [Serializable]
    public class UserFeedback
    {
        [JsonProperty(PropertyName = "productId")]
        public Int32 ProductId { get; set; }

        [JsonProperty(PropertyName = "releaseLabels")]
        public String ReleaseLabels { get; set; }

        [JsonProperty(PropertyName = "generation")]
        public String Generation { get; set; }

        [JsonProperty(PropertyName = "caversion")]
        public String CAVersion { get; set; }

        [JsonProperty(PropertyName = "comments")]
        public String Comments { get; set; }

        [JsonProperty(PropertyName = "userId")]
        public String UserId { get; set; }

        /// <summary>
        /// Not nullable, so a missing date stays at DateTime.MinValue.
        /// </summary>
        [JsonProperty(PropertyName = "date")]
        public DateTime Date { get; set; }

        /// <summary>
        /// Null until assigned; no empty dictionary is created.
        /// </summary>
        [JsonProperty(PropertyName = "metadata")]
        public Dictionary<String, String> Metadata { get; set; }
    }

    [DataContract]
    public class UserFeedBackRequest
    {
        [DataMember(Name = "userdefid")]
        public string UserDefId { get; set; }

        [DataMember(Name = "pagesize")]
        public int PageSize { get; set; }

        [DataMember(Name = "continuationtoken")]
        public string ContinuationToken { get; set; }

        [DataMember(Name = "namespace")]
        public string Namespace { get; set; }

        [DataMember(Name = "filterprops")]
        public UserFeedbackFilterProperties Filters { get; set; }

        [DataMember(Name = "properties")]
        public UserFeedback Properties { get; set; }
    }

    /// <summary>
    /// Names match UserFeedback's properties but carry no attributes, so they serialize as
    /// ProductId, Generation, ReleaseLabels and CAVersion rather than productId or caversion.
    /// </summary>
    public class UserFeedbackFilterProperties
    {
        public int ProductId { get; set; }
        public string Generation { get; set; }
        public string ReleaseLabels { get; set; }
        public string CAVersion { get; set; }
    }

}
