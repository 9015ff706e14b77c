using System.Collections.Generic;

namespace Bentley.Connect.Advisor.Entity.KnowledgeMap
{
    /// <summary>
    /// Written from its callers (039's knowledge-map editors): one node of a knowledge map as it is uploaded, a
    /// learn module (with a course id) or a group of child nodes.
    /// </summary>
    public class KnowledgeMapChildJsonItem
    {
        public string CourseID { get; set; }

        public string Title { get; set; }

        public List<KnowledgeMapChildJsonItem> Children { get; set; } = new List<KnowledgeMapChildJsonItem>();
    }

    /// <summary>
    /// Written from its callers (039's knowledge-map editor and recorder): a whole knowledge map as it is uploaded
    /// (created, saved or flagged deleted), with its tree of child nodes.
    /// </summary>
    public class KnowledgeMapJsonItem : KnowledgeMapChildJsonItem
    {
        public string Id { get; set; }

        public string Description { get; set; }

        public string ProductId { get; set; }

        public string SequenceNo { get; set; }

        public string ReleaseLabel { get; set; }

        public string Level { get; set; }

        public string Generation { get; set; }

        public List<string> RelatedProducts { get; set; }

        public string Tags { get; set; }

        public bool IsDeleted { get; set; }

        public string UserId { get; set; }

        public string Settingtype { get; set; }
    }

    /// <summary>
    /// The user's access to a knowledge map: the dashboard grants read-write, and the recorder edits when it has
    /// write access, so Write names the same access.
    /// </summary>
    public enum UserAccess
    {
        ReadOnly,
        Read_Write,
        Write = Read_Write
    }
}
