/*
 * Shapes for recommending to other users: a request listing user strings, and a reply whose
 * response holds paging counts, a top score and a list of user docs.
 */
using System.Collections.Generic;

namespace Bentley.Connect.Advisor.Entity.RecommendToOthersModel
{
    public class Doc
    {
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string UserId { get; set; }
        public string OrganizationId { get; set; }
        public string LastName { get; set; }
        public string FullName { get; set; }
    }

    /// <summary>
    /// Spells UserID and OrganizationID with capital ID, unlike Doc's UserId and OrganizationId;
    /// nothing here links the two types.
    /// </summary>
    public class OrganizationItem
    {
        public string UserID { get; set; }
        public string OrganizationID { get; set; }
    }

    public class RequestObject
    {
        public List<string> Users { get; set; }
    }

    public class Response
    {
        public int numFound { get; set; }
        public int start { get; set; }
        public double maxScore { get; set; }
        public List<Doc> docs { get; set; }
    }

    public class RootObject
    {
        public Response response { get; set; }
    }
}
