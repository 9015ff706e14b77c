// The GPX 1.1 document classes (the public GPS exchange format, http://www.topografix.com/GPX/1/1) that GpsDocument
// writes with XmlSerializer: only the elements it fills.
using System;
using System.Xml.Serialization;

namespace Bentley.ClashDetection
    {
    [XmlRoot ("gpx", Namespace = "http://www.topografix.com/GPX/1/1")]
    [XmlType (Namespace = "http://www.topografix.com/GPX/1/1")]
    public class gpxType
        {
        public metadataType metadata;
        [XmlElement ("wpt")] public wptType[] wpt;
        [XmlAttribute] public string version = "1.1";
        [XmlAttribute] public string creator;
        }

    [XmlType (Namespace = "http://www.topografix.com/GPX/1/1")]
    public class metadataType
        {
        public string desc;
        public personType author;
        public DateTime time;
        }

    [XmlType (Namespace = "http://www.topografix.com/GPX/1/1")]
    public class personType
        {
        public string name;
        }

    [XmlType (Namespace = "http://www.topografix.com/GPX/1/1")]
    public class wptType
        {
        public decimal ele;
        [XmlIgnore] public bool eleSpecified;
        public string name;
        public string desc;
        [XmlAttribute] public decimal lat;
        [XmlAttribute] public decimal lon;
        }
    }
