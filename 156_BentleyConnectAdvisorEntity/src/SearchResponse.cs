/*
 * Data contract for one search result: the searched text, a relevance score and a timestamp that
 * keeps its UTC offset.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Bentley.Connect.Advisor.Entity
{
    [DataContract]
    public class SearchResponse
    {
        [DataMember]
        public string searchString { get; set; }
        [DataMember]
        public double relevance { get; set; }
        [DataMember]
        public DateTimeOffset timestamp { get; set; }
    }
}
