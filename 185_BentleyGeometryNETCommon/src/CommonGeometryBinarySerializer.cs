using System.Xml;
using System.IO;
using Bentley.Collections;
using Bentley.Serialization;

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Utility class to serialize/deserialize <see cref="IGeometry"/> to and from byte[].
    /// </summary>
    /// <remarks>
    /// Instances of this class are not thread safe.
    /// </remarks>
    public class CommonGeometryBinarySerializer: NamedValueAccessor<CommonGeometryBinarySerializer, CommonGeometryBinarySerializer>
        {
        static CommonGeometryBinarySerializer()
            {
            // Runs once per AppDomain before first use, so handler registration happens before any
            // serialize or deserialize call.
            DynamicSerializer.RegisterHandler (null);
            }
        MemoryStream m_memoryStream;
        /// <summary>
        /// The stream and writer are created on first use and reused, which is why an instance must
        /// not be shared across threads.
        /// </summary>
        private MemoryStream AutoMemoryStream
            {
            get
                {
                if (m_memoryStream == null)
                    m_memoryStream = new MemoryStream ();

                return m_memoryStream;
                }
            }
        XmlDictionaryWriter m_xmlWriter;
        private XmlDictionaryWriter AutoXmlWriter
            {
            get
                {
                if (m_xmlWriter == null)
                    m_xmlWriter = XmlDictionaryWriter.CreateBinaryWriter (AutoMemoryStream);                

                return m_xmlWriter;
                }
            }
        /// <summary>
        /// Serialize a <see cref="IGeometry"/> instance to byte[].
        /// </summary>
        /// <param name="commonGeometryValue"></param>
        /// <returns></returns>
        public byte[] SerializeGeometry (IGeometry commonGeometryValue)
            {
            MemoryStream memoryStream = AutoMemoryStream;
            XmlDictionaryWriter xmlWriter = AutoXmlWriter;

            // The reused stream is truncated so that bytes from a previous call do not leak into
            // this result.
            memoryStream.SetLength (0);

            DynamicXmlSerializer.Serialize (xmlWriter, commonGeometryValue);
            // The binary writer buffers, so it must be flushed before ToArray or the output would
            // be truncated.
            xmlWriter.Flush ();

            return memoryStream.ToArray ();
            }

        /// <summary>
        /// Deserialize an array of bytes to become an <see cref="IGeometry"/> instance.
        /// </summary>
        /// <param name="byteArray"></param>
        /// <returns></returns>
        public IGeometry DeserializeGeometry (byte[] byteArray)
            {
            using (MemoryStream memoryStream = new MemoryStream (byteArray))
                using (XmlDictionaryReader reader = XmlDictionaryReader.CreateBinaryReader (memoryStream, XmlDictionaryReaderQuotas.Max))
                    return DynamicXmlSerializer.Deserialize(reader) as IGeometry;
            }
        }        
    }
