/*
 * Plain data classes that mirror a search response: RootObject wraps a ResponseHeader, holding
 * status, timing and the query Params, and a Response whose docs list holds LearnItem results.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Script.Serialization;
using System.Runtime.Serialization.Json;
using Bentley.Connect.Advisor.Logging;

namespace Bentley.Connect.Advisor.UI.Model.LearnModel
{
    public class Params
    {
        public string q { get; set; }
        public string sort { get; set; }
        public string rows { get; set; }
        public string wt { get; set; }
    }

    public class ResponseHeader
    {
        public int status { get; set; }
        public int QTime { get; set; }
        /// <summary>
        /// The @ prefix lets the property use the C# keyword params as its name.
        /// </summary>
        public Params @params { get; set; }
    }

    public class Response
    {
        public int numFound { get; set; }
        public int start { get; set; }
        public List<LearnItem> docs { get; set; }
    }

    public class RootObject
    {
        public ResponseHeader responseHeader { get; set; }
        public Response response { get; set; }
    }    
} 
