using System.IO;
using System.Text;
using System.Xml;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.XML
{
    /// <summary>
    /// this class serializes IECInstances to an XML string that conforms to the ECInstanceDataSchema.xsd
    /// </summary>
    public class ECInstanceXmlStringWriter: ECInstanceXmlWriter
    {
        /// <summary>
        /// Constructor for ECInstanceXmlStringWriter.  This object is used to write ECInstances as XML strings.
        /// </summary>
        public ECInstanceXmlStringWriter ()
            {
            }

        /// <summary>
        /// Serializes the IECInstance
        /// </summary>
        /// <param name="instance"></param>
        /// <returns></returns>
        public string Serialize (IECInstance instance)
            {
            // Serialize already flushes the writer, so the stream holds the whole document before
            // it is rewound.
            MemoryStream stream = new MemoryStream();
            XmlTextWriter xmlTextWriter = new XmlTextWriter (stream, Encoding.Unicode);
            Serialize (xmlTextWriter, instance);
            stream.Seek(0, SeekOrigin.Begin);
            // The StreamReader picks the encoding from the Unicode byte order mark the writer put
            // at the start.
            StreamReader sr = new StreamReader(stream);
            string instancesString = sr.ReadToEnd();
            xmlTextWriter.Close();                
            return instancesString;
            }

        /// <summary>
        /// Serializes the IECPropertyValue
        /// </summary>
        /// <param name="propertyValue"></param>
        /// <returns></returns>
        public string SerializePropertyValue (IECPropertyValue propertyValue)
            {
            MemoryStream stream = new MemoryStream();
            XmlTextWriter xmlTextWriter = new XmlTextWriter (stream, Encoding.Unicode);
            // Null schema and namespace mean the property element is written with no namespace.
            SerializePropertyValue (xmlTextWriter, propertyValue, null, null);
            // Unlike Serialize, SerializePropertyValue does not flush, so it is flushed here
            // before the stream is read back.
            xmlTextWriter.Flush();
            stream.Seek(0, SeekOrigin.Begin);
            StreamReader sr = new StreamReader(stream);
            string propertyValueString = sr.ReadToEnd();
            xmlTextWriter.Close();                
            return propertyValueString;
            }
        }
    }
