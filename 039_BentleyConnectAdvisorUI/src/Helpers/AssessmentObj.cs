/*
 * Holds one Url value, read from and written to an XML element named Url.
 */
using System;

namespace Bentley.Connect.Advisor.UI.Helpers
{
    [Serializable]
    internal class AssessmentObj
    {
        [System.Xml.Serialization.XmlElement("Url")]
        public string Url { get; set; }
    }
}
