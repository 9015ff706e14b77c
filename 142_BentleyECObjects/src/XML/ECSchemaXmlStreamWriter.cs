using System;
using System.IO;
using System.Text;
using System.Xml;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.XML
    {
    /// <summary>
    /// Serializes an ECSchema as an indented UTF-8 ECSchema XML document to a stream; disposing it closes the stream.
    /// </summary>
    public class ECSchemaXmlStreamWriter : ECSchemaXmlWriter, IDisposable
        {
        XmlTextWriter m_xmlTextWriter;

        /// <summary>
        /// Creates a writer on stream.
        /// </summary>
        public ECSchemaXmlStreamWriter (Stream stream)
            {
            m_xmlTextWriter = new XmlTextWriter (stream, new UTF8Encoding (false));
            }

        /// <summary>
        /// Writes schema to the stream.
        /// </summary>
        public void Serialize (IECSchema schema)
            {
            Serialize (m_xmlTextWriter, schema);
            m_xmlTextWriter.Flush ();
            }

        /// <summary>
        /// Closes the underlying writer and stream.
        /// </summary>
        public void Dispose ()
            {
            if (null != m_xmlTextWriter)
                {
                m_xmlTextWriter.Close ();
                m_xmlTextWriter = null;
                }
            }
        }
    }
