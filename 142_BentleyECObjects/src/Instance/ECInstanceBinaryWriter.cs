using System.IO;
using Bentley.Collections;
using Bentley.ECObjects.XML;
using Bentley.Geometry.Common;

namespace Bentley.ECObjects.Instance
{
    /// <summary>
    /// This class can be used to serialize an IECInstance in binary form within a byte[].
    /// </summary>
    public class ECInstanceBinaryWriter : ECBinaryWriter
    {
        /// <summary>
        /// Write an IECInstance to the stream passed in.
        /// </summary>
		/// <param name="stream">The stream to write the binary data to.</param>
		/// <param name="instance">The instance to serialize.</param>
        /// <param name="fixedStringTable">An optional fixed string table that gives the indecies for specific string containing properties.</param>
        public void SerializeInstance(Stream stream, IECInstance instance, IStringTableAccessor fixedStringTable)
        {
            SerializeInstance(stream, instance, fixedStringTable, null);
        }

        /// <summary>
        /// Write an IECInstance to the stream passed in.
        /// </summary>
		/// <param name="stream">The stream to write the binary data to.</param>
		/// <param name="instance">The instance to serialize.</param>
        /// <param name="fixedStringTable">An optional fixed string table that gives the indecies for specific string containing properties.</param>
        /// <param name="serializationContext">An optional serialization context that can be used, a geometry serializer for example.</param>
        public void SerializeInstance(Stream stream, IECInstance instance, IStringTableAccessor fixedStringTable, IExtendedParameters serializationContext)
        {
            // The writer keeps per-call state in fields, so one instance cannot serialize two
            // streams at once.
            m_stream = stream;
            m_stringTable = new StringTableForWriter();
            m_fixedStringTable = fixedStringTable;
            if (null != m_fixedStringTable)
                m_maxFixedIndex = m_fixedStringTable.MaximumReservedIndex;
            WriteHeader();
            // The body is walked twice: first with true before the string table is written, then
            // with false after it, so the order of these four calls must stay as is.
            SerializeInstanceBody(instance, true, serializationContext);
            WriteStringTable();
            SerializeInstanceBody(instance, false, serializationContext);
            // Fields are cleared after a successful write; an exception leaves them set.
            m_stream = null;
            m_stringTable = null;
            m_fixedStringTable = null;
        }

        /// <summary>
        /// Write an IECInstance to the stream passed in.
        /// </summary>
		/// <param name="stream">The stream to write the binary data to.</param>
		/// <param name="instance">The instance to serialize.</param>
        public void SerializeInstance(Stream stream, IECInstance instance)
        {
            SerializeInstance(stream, instance, null);
        }

        /// <summary>
        /// Write an IECInstanceList to the stream passed in.
        /// </summary>
		/// <param name="stream">The stream to write the binary data to.</param>
		/// <param name="instanceList">The instances to serialize.</param>
        public void SerializeInstanceList(Stream stream, ECInstanceList instanceList)
        {
            SerializeInstanceList(stream, instanceList, null);
        }
        
        /// <summary>
        /// Write an IECInstanceList to the stream passed in.
        /// </summary>
        /// <param name="stream">The stream to write the binary data to.</param>
        /// <param name="instanceList">The instances to serialize.</param>
        /// <param name="serializationContext">An optional serialization context that can be used, a geometry serializer for example.</param>
        public void SerializeInstanceList(Stream stream, ECInstanceList instanceList, IExtendedParameters serializationContext)
        {
            m_stream = stream;
            // No fixed string table is used for lists, but m_maxFixedIndex is not reset and keeps
            // its last value.
            m_fixedStringTable = null;
            m_stringTable = new StringTableForWriter();
            WriteHeader();
            foreach (IECInstance instance in instanceList)
            {
                // All instances pass the first walk before the single shared string table is
                // written, then are walked again in the same order.
                SerializeInstanceBody(instance, true, serializationContext);
            }
            WriteStringTable();
            foreach (IECInstance instance in instanceList)
            {
                SerializeInstanceBody(instance, false, serializationContext);
            }
            m_stream = null;
            m_stringTable = null;
        }

        /// <summary>
        /// Allocate and return a byte[] containing the instance.
        /// </summary>
		/// <param name="instance">The instance to serialize.</param>
        /// <param name="fixedStringTable">An optional fixed string table that gives the indecies for specific string containing properties.</param>
        public byte[] SerializeInstance(IECInstance instance, IStringTableAccessor fixedStringTable)
        {
            return SerializeInstance(instance, fixedStringTable, null);
        }

        /// <summary>
        /// Allocate and return a byte[] containing the instance.
        /// </summary>
		/// <param name="instance">The instance to serialize.</param>
        /// <param name="fixedStringTable">An optional fixed string table that gives the indecies for specific string containing properties.</param>
        /// <param name="serializationContext">An optional serialization context that can be used, a geometry serializer for example.</param>
        public byte[] SerializeInstance(IECInstance instance, IStringTableAccessor fixedStringTable, IExtendedParameters serializationContext)
        {
            MemoryStream memoryStream = new MemoryStream ();
            SerializeInstance (memoryStream, instance, fixedStringTable, serializationContext);
            byte[] bytes = memoryStream.ToArray ();
            // ToArray is called before Close, which is required because it copies the bytes out of
            // the stream.
            memoryStream.Close ();
            return bytes;
        }

        /// <summary>
        /// Return a byte[] containing the instance.
        /// </summary>
        /// <param name="instance">The instance to serialize.</param>
        public byte[] SerializeInstance(IECInstance instance)
        {
            // The single-argument overloads add a geometry serializer; the overloads taking a
            // fixed table or stream without a context pass none.
            CommonGeometryBinarySerializer geometrySerializer = new CommonGeometryBinarySerializer ();
            IExtendedParameters serializationContext = NamedValueAccessor<CommonGeometryBinarySerializer, CommonGeometryBinarySerializer>.CreateExtendedParametersContaining (geometrySerializer);
            return SerializeInstance (instance, null, serializationContext);
        }

        /// <summary>
        /// Allocate and return a byte[] containing the instance list.
        /// </summary>
        /// <param name="instanceList">The instance list to serialize.</param>
        public byte[] SerializeInstanceList(ECInstanceList instanceList)
        {
            CommonGeometryBinarySerializer geometrySerializer = new CommonGeometryBinarySerializer ();
            IExtendedParameters serializationContext = NamedValueAccessor<CommonGeometryBinarySerializer, CommonGeometryBinarySerializer>.CreateExtendedParametersContaining (geometrySerializer);
            MemoryStream memoryStream = new MemoryStream ();
            SerializeInstanceList (memoryStream, instanceList, serializationContext);
            byte[] bytes = memoryStream.ToArray ();
            memoryStream.Close ();
            return bytes;
        }
    }
}
