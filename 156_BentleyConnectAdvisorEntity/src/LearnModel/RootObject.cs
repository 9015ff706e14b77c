/*
 * Holds a reply split into its response header and its response body.
 */
namespace Bentley.Connect.Advisor.Entity.LearnModel
{
    public class RootObject
    {
        public ResponseHeader responseHeader { get; set; }
        public Response response { get; set; }
    }

}
