/*
 * Holds a stream given at construction and passes it to the base reader's stream overloads, which
 * load an XmlDocument from it and fill an ECInstance or struct value.
 */
using System.IO;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.XML
    {
    /// <summary>
    /// An ECInstance reader capable of deserializing an ECInstance from a Stream
    /// </summary>
    public class ECInstanceXmlStreamReader : ECInstanceXmlReader
        {
        private Stream m_stream;

        public ECInstanceXmlStreamReader(IECSchema schema, Stream stream) : base(schema)
            {
            m_stream = stream;
            }

        /// <summary>
        /// Without a schema, one is located from the root element's namespace URI when
        /// deserializing.
        /// </summary>
        public ECInstanceXmlStreamReader(Stream stream)
            {
            m_stream = stream;
            }

        public IECInstance Deserialize()
            {
            return Deserialize(m_stream);
            }

        public IECStructValue DeserializeStruct()
            {
            return DeserializeStruct(m_stream);
            }
        }
    }
