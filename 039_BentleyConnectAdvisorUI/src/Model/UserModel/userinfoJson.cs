/*
 * Plain classes shaped to match a JSON search response about users, for use with a JSON
 * deserializer. RootObject holds a responseHeader with the status, query time and query
 * parameters. It also holds a response with the match count, paging start, top score and a list of
 * Doc records, one for each user.
 */
using System.Collections.Generic;
namespace Bentley.Connect.Advisor.UI.Model.UserModel
{
   /// <summary>
   /// Its two properties have no access modifier, so they are private and separate from the
   /// RootObject shape.
   /// </summary>
   public class userinfoJson
    {
        ResponseHeader hdr { get; set; }
        Response resp { get; set; }
    }
        public class Params
    {
        public string q { get; set; }
        public string wt { get; set; }
    }

    public class ResponseHeader
    {
        public int status { get; set; }
        public int QTime { get; set; }
        /// <summary>
        /// The @ prefix lets the C# keyword params be used as a property name, so it still matches
        /// the JSON key "params".
        /// </summary>
        public Params @params { get; set; }
    }

    public class Doc
    {
        public string Zip { get; set; }
        public string OrganizationName { get; set; }
        public string Email { get; set; }
        public string AccountId { get; set; }
        public string CountryISO { get; set; }
        public string CreatedDate { get; set; }
        public string AlternateEmail { get; set; }
        public string OrganizationId { get; set; }
        public string JobTitle { get; set; }
        /// <summary>
        /// An integer rather than a bool, so it takes a numeric JSON value.
        /// </summary>
        public int Locked { get; set; }
        public string Language { get; set; }
        public string Phone { get; set; }
        public string BusinessPartnerId { get; set; }
        public string FirstName { get; set; }
        public string City { get; set; }
        public string Address1 { get; set; }
        public string UserId { get; set; }
        public string State { get; set; }
        public string LastLogin { get; set; }
        public string Country { get; set; }
        public string LastName { get; set; }
        public string LanguageISO { get; set; }
        public string AccountName { get; set; }
        public List<string> FriendlyName { get; set; }
        public bool IsUserInRole { get; set; }
        public List<string> RoleId { get; set; }
        public List<string> RoleName { get; set; }
        public List<string> SiteID { get; set; }
        public List<string> SiteName { get; set; }
        /// <summary>
        /// Named with underscores to match the JSON key exactly as spelled.
        /// </summary>
        public long _version_ { get; set; }
        public bool HasPassport { get; set; }
    }

    public class Response
    {
        public int numFound { get; set; }
        /// <summary>
        /// Offset of the first returned doc in the full result set; numFound may be larger than
        /// docs.Count.
        /// </summary>
        public int start { get; set; }
        public double maxScore { get; set; }
        public List<Doc> docs { get; set; }
    }

    public class RootObject
    {
        public ResponseHeader responseHeader { get; set; }
        public Response response { get; set; }
    }

}
