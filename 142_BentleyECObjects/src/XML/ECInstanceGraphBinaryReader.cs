/*
 * Reads a binary instance list with ECInstanceBinaryReader and returns only its first instance;
 * the byte-array overload wraps the data in a read-only MemoryStream and closes it afterwards.
 */
using System.IO;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;

namespace Bentley.ECObjects.XML
    {
    /// <summary>
    /// Reads an ECInstanceGraph deserialized binary data
    /// </summary>
    public class ECInstanceGraphBinaryReader
        {
        /// <summary>
        /// Deserializes an ECInstanceGraph from a stream
        /// </summary>
        public IECInstance Deserialize (byte [] data, IECSchema schema, bool stopIfCantDeserializeInstance)
            {
            Stream stream = new MemoryStream (data, false);
            IECInstance instance = Deserialize (stream, schema, stopIfCantDeserializeInstance);
            stream.Close ();
            return instance;
            }

        public IECInstance Deserialize (Stream stream, IECSchema schema, bool stopIfCantDeserializeInstance)
            {
            ECInstanceBinaryReader instanceReader = new ECInstanceBinaryReader ();
            ECInstanceList instanceList = instanceReader.DeserializeInstanceList (stream, schema, stopIfCantDeserializeInstance);
    
            // Other instances in the list are not returned; relationships were already added to
            // their ends' relationship collections during the list read.
            return instanceList[0];
            }
        }
    }
