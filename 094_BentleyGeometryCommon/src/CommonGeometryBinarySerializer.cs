using System.IO;
using System.Xml;

using Bentley.Collections;
using Bentley.Serialization;

namespace Bentley.Geometry.Common
{
    /// <summary>
    /// A class providing APIs to serialize a geometry as byte array based on dynamic binary serialization.
    /// </summary>
    public class CommonGeometryBinarySerializer : NamedValueAccessor<CommonGeometryBinarySerializer, CommonGeometryBinarySerializer>
        {
        /// <summary>
        /// The handler is registered once per type, before any instance serializes.
        /// </summary>
        static CommonGeometryBinarySerializer ()
            {
            DynamicSerializer.RegisterHandler (null);
            }

        MemoryStream AutoMemoryStream
            {
            get
                {
                // The stream and writer are created once and reused across calls, so one instance
                // is not safe for concurrent calls to SerializeGeometry.
                if (m_memoryStream == null)
                    m_memoryStream = new MemoryStream ();
                return m_memoryStream;
                }
            }
        XmlDictionaryWriter AutoXmlWriter
            {
            get
                {
                if (m_xmlWriter == null)
                    m_xmlWriter = XmlDictionaryWriter.CreateBinaryWriter (AutoMemoryStream);
                return m_xmlWriter;
                }
            }

        MemoryStream m_memoryStream;
        XmlDictionaryWriter m_xmlWriter;

        /// <summary>
        /// Serializes the input geometry into a byte array.
        /// </summary>
        /// <param name="commonGeometryValue">The CommonGeometry to be serialized.</param>
        /// <returns>The byte array of serialized geometry data.</returns>
        public byte[] SerializeGeometry (IGeometry commonGeometryValue)
            {
            MemoryStream memoryStream = this.AutoMemoryStream;
            XmlDictionaryWriter writer = this.AutoXmlWriter;
            // Truncating the stream drops the previous call's bytes; ToArray then returns only
            // this geometry. The reused writer keeps its own state between calls.
            memoryStream.SetLength(0);
            DynamicXmlSerializer.Serialize (writer, commonGeometryValue);
            // The flush must happen before ToArray, or buffered bytes would be missing from the
            // result.
            writer.Flush ();
            return memoryStream.ToArray ();
            }

        /// <summary>
        /// Deserialize the byte array data to a geometry object.
        /// </summary>
        /// <param name="byteArray">The byte array to be deserialized.</param>
        /// <returns>The deserialized CommonGeometry object.</returns>
        public IGeometry DeserializeGeometry (byte[] byteArray)
            {
            using (MemoryStream stream = new MemoryStream (byteArray))
                using (XmlDictionaryReader reader = XmlDictionaryReader.CreateBinaryReader (stream, XmlDictionaryReaderQuotas.Max))
                    return DynamicXmlSerializer.Deserialize (reader) as IGeometry;
            }
        }
    }
