/*
 * Holds an XML string given at construction and passes it to the base reader's string overloads,
 * which parse it and then fill an ECInstance or struct value.
 */
using System;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.XML
    {
    /// <summary>
    /// An ECInstance reader capable of deserializing an ECInstance from a String
    /// </summary>
    public class ECInstanceXmlStringReader : ECInstanceXmlReader
        {
        private string m_string;

        public ECInstanceXmlStringReader(IECSchema schema, string xmlString) : base(schema)
            {
            m_string = xmlString;
            }

        /// <summary>
        /// A null string is accepted here; the base throws an argument error only when a
        /// deserialize call reaches it.
        /// </summary>
        public ECInstanceXmlStringReader(string xmlString)
            {
            m_string = xmlString;
            }

        public IECInstance Deserialize()
            {
            return Deserialize(m_string);
            }

        public IECStructValue DeserializeStruct()
            {
            return DeserializeStruct(m_string);
            }
        }
    }
