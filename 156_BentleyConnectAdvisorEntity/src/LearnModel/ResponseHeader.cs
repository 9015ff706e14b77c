/*
 * Response header carrying status, query time and the echoed Params.
 */
namespace Bentley.Connect.Advisor.Entity.LearnModel
{
    public class ResponseHeader
    {
        public int status { get; set; }
        public int QTime { get; set; }
        public Params @params { get; set; }
    }
}
