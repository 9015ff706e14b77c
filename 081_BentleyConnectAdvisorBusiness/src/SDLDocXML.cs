/*
 * Describes the shape of an XML search response so that XmlSerializer can read it: the search root
 * maps to SDLDocXML, each result child to a searchResult, and the searchtitle, keyword and span
 * parts of a result to the smaller classes. Members are public read/write properties over private
 * fields, since XmlSerializer binds public read/write members, and most XML attributes stay as
 * strings. searchResult also offers read-only SearchTitle and Description, which join the three
 * span texts of the first or second p under kwic and return an empty string for any other shape.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Bentley.Connect.Advisor.Business
{
    /// <summary>
    /// XmlSerializer matches the document element named search to this class. The members below map
    /// that element's attributes and its result children, using the names given in their attributes
    /// or, where none is given, the property name.
    /// </summary>
    [XmlRoot("search")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class SDLDocXML {
        
        /// <summary>
        /// One searchResult per result child element of search, kept in document order.
        /// </summary>
        private searchResult[] resultField;
        
        private string fullresultsField;
        
        private string resultsField;
        
        /// <summary>
        /// totalHits, results, chunkSize and minResult are kept as the raw attribute text, so any
        /// caller that needs numbers has to parse them.
        /// </summary>
        private string totalHitsField;
        
        private string chunkSizeField;
        
        private string minResultField;
        
        private string evalTextField;
        
        private string queryField;
        
        /// <summary>
        /// seconds is the one numeric attribute of search: XmlSerializer parses it as xs:decimal,
        /// so text it cannot read as a decimal makes Deserialize throw instead of yielding a value.
        /// </summary>
        private decimal secondsField;


        [System.Xml.Serialization.XmlElementAttribute("result")]
        public searchResult[] result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string fullresults {
            get {
                return this.fullresultsField;
            }
            set {
                this.fullresultsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string results {
            get {
                return this.resultsField;
            }
            set {
                this.resultsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string totalHits {
            get {
                return this.totalHitsField;
            }
            set {
                this.totalHitsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string chunkSize {
            get {
                return this.chunkSizeField;
            }
            set {
                this.chunkSizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string minResult {
            get {
                return this.minResultField;
            }
            set {
                this.minResultField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string evalText {
            get {
                return this.evalTextField;
            }
            set {
                this.evalTextField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string query {
            get {
                return this.queryField;
            }
            set {
                this.queryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal seconds {
            get {
                return this.secondsField;
            }
            set {
                this.secondsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class searchResult {
        
        /// <summary>
        /// Maps the searchtitle child element; SearchTitleGuid reads its id.
        /// </summary>
        private searchResultSearchtitle searchtitleField;
        
        /// <summary>
        /// Jagged array filled from the kwic element: each outer entry is one p element and each
        /// inner entry is one span inside that p, as set by the two XmlArrayItem attributes at
        /// nesting levels 0 and 1. SearchTitle reads kwic[0] and Description reads kwic[1].
        /// </summary>
        private searchResultPSpan[][] kwicField;
        
        private string langField;
        
        private string srchidField;
        
        private string resource_typeField;
        
        private string doctypeField;
        
        /// <summary>
        /// Parsed by XmlSerializer as an xs:dateTime value, so the attribute must be in that form
        /// for deserialization to succeed.
        /// </summary>
        private System.DateTime modified_dateField;
        
        private string filenameField;
        
        private string extensionField;
        
        private string standardField;
        
        private string pubidField;
        
        private string idField;
        
        private string pathField;
        
        private string resourceField;
        
        /// <summary>
        /// Parsed as xs:double; every other attribute of a result except modified_date stays a
        /// string.
        /// </summary>
        private double relevancyField;

        /// <remarks/>
        public searchResultSearchtitle searchtitle {
            get {
                return this.searchtitleField;
            }
            set {
                this.searchtitleField = value;
            }
        }

        /// <summary>
        /// Read-only, so XmlSerializer neither writes nor reads it. It dereferences
        /// searchtitleField directly, so a result with no searchtitle element makes this getter
        /// throw NullReferenceException.
        /// </summary>
        public string SearchTitleGuid { get { return this.searchtitleField.id; } }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("p", IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute("span", IsNullable=false, NestingLevel=1)]
        public searchResultPSpan[][] kwic {
            get {
                return this.kwicField;
            }
            set {
                this.kwicField = value;
            }
        }

        /// <summary>
        /// Builds a one-line title from the first p of kwic. It needs at least one p with exactly
        /// three span elements in it, trims each span's text, treats null text as empty, and joins
        /// the three with single spaces. Any other shape, or a null kwic or span, gives an empty
        /// string. Being read-only, it is skipped by XmlSerializer.
        /// </summary>
        public string SearchTitle
        {
            get
            {
                try
                {
                    // A null kwic makes this access throw; the catch below turns that into an
                    // empty string.
                    if (this.kwic.Length == 0)
                    {
                        return string.Empty;
                    }
                    else if (this.kwic[0].Length != 3)
                    {
                        // A first p with two or four spans is rejected whole rather than joined
                        // partially.
                        return string.Empty;
                    }

                    // Example: span texts " Intro", "to " and null give "Intro" + " " + "to" + " "
                    // + "", that is "Intro to " with a trailing space, since the separators are
                    // added even around empty parts.
                    return (this.kwic[0][0].Value == null ? "" : this.kwic[0][0].Value.Trim()) + " "
                            + (this.kwic[0][1].Value == null ? "" : this.kwic[0][1].Value.Trim()) + " "
                            + (this.kwic[0][2].Value == null ? "" : this.kwic[0][2].Value.Trim());

                }
                catch (System.Exception)
                {
                    // Reached when kwic, its first entry or one of the three span objects is null.
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Same join as SearchTitle but over the second p of kwic, and stricter on shape: kwic must
        /// hold exactly two p elements. A result with one p, or with three or more, gets an empty
        /// description even when its second p is well formed.
        /// </summary>
        public string Description
        {
            get
            {
                try
                {
                    if (this.kwic.Length != 2)
                    {
                        return "";
                    }
                    else if (this.kwic[1].Length != 3)
                    {
                        return "";
                    }
                    // With spans "Pump", "curve" and "data" the result is "Pump curve data".
                    return (this.kwic[1][0].Value == null ? "" : this.kwic[1][0].Value.Trim()) + " "
                        + (this.kwic[1][1].Value == null ? "" : this.kwic[1][1].Value.Trim()) + " "
                        + (this.kwic[1][2].Value == null ? "" : this.kwic[1][2].Value.Trim());

                }
                catch (System.Exception)
                {
                    // Covers a null kwic, a null second entry or a null span, each of which would
                    // otherwise throw NullReferenceException.
                    return string.Empty;
                }
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string lang {
            get {
                return this.langField;
            }
            set {
                this.langField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string srchid {
            get {
                return this.srchidField;
            }
            set {
                this.srchidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string resource_type {
            get {
                return this.resource_typeField;
            }
            set {
                this.resource_typeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string doctype {
            get {
                return this.doctypeField;
            }
            set {
                this.doctypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime modified_date {
            get {
                return this.modified_dateField;
            }
            set {
                this.modified_dateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string filename {
            get {
                return this.filenameField;
            }
            set {
                this.filenameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string extension {
            get {
                return this.extensionField;
            }
            set {
                this.extensionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string standard {
            get {
                return this.standardField;
            }
            set {
                this.standardField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string pubid {
            get {
                return this.pubidField;
            }
            set {
                this.pubidField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string path {
            get {
                return this.pathField;
            }
            set {
                this.pathField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string resource {
            get {
                return this.resourceField;
            }
            set {
                this.resourceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double relevancy {
            get {
                return this.relevancyField;
            }
            set {
                this.relevancyField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class searchResultSearchtitle {
        
        /// <summary>
        /// Maps a keyword element nested in searchtitle; it stays null when that child is absent.
        /// </summary>
        private resultSearchtitleKeyword keywordField;
        
        /// <summary>
        /// id attribute of searchtitle, surfaced on each result as SearchTitleGuid.
        /// </summary>
        private string idField;
        
        private string classField;
        
        /// <summary>
        /// Filled from the text content of searchtitle through the XmlText attribute on Value; text
        /// inside the keyword child is held by keyword.Value instead.
        /// </summary>
        private string valueField;

        /// <remarks/>
        public resultSearchtitleKeyword keyword {
            get {
                return this.keywordField;
            }
            set {
                this.keywordField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string @class {
            // The verbatim identifier @class lets the property bind to an attribute literally
            // named class, which is a C# keyword.
            get {
                return this.classField;
            }
            set {
                this.classField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class resultSearchtitleKeyword {
        
        /// <summary>
        /// The class and outputclass attributes of keyword, both kept as raw strings.
        /// </summary>
        private string classField;
        
        private string outputclassField;
        
        private string valueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string @class {
            get {
                return this.classField;
            }
            set {
                this.classField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string outputclass {
            get {
                return this.outputclassField;
            }
            set {
                this.outputclassField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class searchResultPSpan {
        
        /// <summary>
        /// class attribute of one span element inside a kwic p.
        /// </summary>
        private string classField;
        
        /// <summary>
        /// Text of the span; SearchTitle and Description trim it and treat null as empty.
        /// </summary>
        private string valueField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string @class {
            get {
                return this.classField;
            }
            set {
                this.classField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
}
