/*
 * XML-serializable holder for a single URL, written as an element named Url.
 */
using System;
using System.Xml.Serialization;

namespace Bentley.Connect.Advisor.Entity
{
        [Serializable]
        public class AssessmentObject
        {
            [XmlElement("Url")]
            public string Url { get; set; }

        }
    
}
