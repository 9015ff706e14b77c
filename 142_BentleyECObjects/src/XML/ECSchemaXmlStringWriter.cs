using System.IO;
using System.Xml;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.XML
    {
    /// <summary>
    /// Serializes an ECSchema to a string of ECSchema XML.
    /// </summary>
    public class ECSchemaXmlStringWriter : ECSchemaXmlWriter
        {
        /// <summary>
        /// Returns the whole ECSchema XML document of schema.
        /// </summary>
        public string Serialize (IECSchema schema)
            {
            StringWriter stringWriter = new StringWriter ();
            using (XmlTextWriter xmlWriter = new XmlTextWriter (stringWriter))
                Serialize (xmlWriter, schema);
            return stringWriter.ToString ();
            }
        }
    }
