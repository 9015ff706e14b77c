/*
 * Turns binary EC data back into instances. Each entry point sets the reader's stream and
 * string-table fields, checks the header, reads the string table, passes class records to
 * ReadAndInstantiateClass, and clears the stream and table fields before returning. Byte-array
 * overloads wrap the data in a read-only MemoryStream and forward to the stream overloads.
 * DeserializeInstance reads one instance and can seed reading with a fixed string table.
 * DeserializeInstanceList reads records until the stream ends, then links each relationship
 * instance to the matching instances in the same list. The fields are shared across calls, so one
 * reader handles one stream at a time.
 */
using System.IO;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.Collections;
using Bentley.Geometry.Common;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Reads binary memory / streams created from 
    /// </summary>
    public class ECInstanceBinaryReader : ECBinaryReader
        {
        /// <summary>
        /// Construct 
        /// </summary>
        public ECInstanceBinaryReader ( IECDeserializationFilter filter ) : base(filter) { }
        /// <summary>
        /// The parameterless form passes a null filter to the base reader.
        /// </summary>
        public ECInstanceBinaryReader() : this(null) { }

        #region Deserialization methods

        /// <summary>
        /// Deserializes an ECInstance from a stream.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="schema"></param>
        /// <param name="fixedStringTable">Optional string table to use for reading prior to preamble table.</param>
        /// <param name="createInstanceDelegate"></param>
        /// <returns></returns>
        public IECInstance DeserializeInstance (Stream stream, IECSchema schema, IStringTableAccessor fixedStringTable, CreateInstanceDelegate createInstanceDelegate)
            {
            // A fresh geometry serializer is created for each call and carried in the extended
            // parameters that the ReadAndInstantiateClass call below receives.
            CommonGeometryBinarySerializer geoRoundTripper = new CommonGeometryBinarySerializer ();
            IExtendedParameters parameters = NamedValueAccessor<CommonGeometryBinarySerializer, CommonGeometryBinarySerializer>.CreateExtendedParametersContaining (geoRoundTripper);
        
            m_stream       = stream;
            m_stringTable  = null;
            
            // The fixed table is stored in a field, and its highest reserved index is recorded,
            // both for the string-table read that follows.
            if (null != (m_fixedStringTable = fixedStringTable))
                m_maxFixedIndex = fixedStringTable.MaximumReservedIndex;
                
            // The header is checked first; the string table and then the class record must follow
            // it in that order.
            ReadAndVerifyHeader ();

            IECInstance deserializedInstance = null;
            bool indexTermination;
            // When the string-table read reports false, no class record is read and the method
            // returns null; otherwise the termination flag it produced is passed on to the class
            // read.
            if (ReadStringTableWithEarlyTerminationCheck (schema, out indexTermination))
                deserializedInstance = ReadAndInstantiateClass (schema, false, indexTermination, createInstanceDelegate, parameters);

            // Stream and string table are released so the reader keeps no reference to the
            // caller's stream after the call.
            m_stream = null;
            m_stringTable = null;

            return deserializedInstance;
            }

        public IECInstance DeserializeInstance (Stream stream, IECSchema schema, IStringTableAccessor fixedStringTable)
            {
            return DeserializeInstance (stream, schema, fixedStringTable, null);
            }

        public IECInstance DeserializeInstance (Stream stream, IECSchema schema)
            {
            return DeserializeInstance (stream, schema, null, null);
            }


        public IECInstance DeserializeInstance (byte [] data, IECSchema schema, IStringTableAccessor fixedStringTable, CreateInstanceDelegate createInstanceDelegate)
            {
            // The MemoryStream is a read-only view over the caller's array and is closed once the
            // instance has been read.
            Stream stream = new MemoryStream (data, false);
            IECInstance instance = DeserializeInstance (stream, schema, fixedStringTable, createInstanceDelegate);
            stream.Close();
            return instance;
        }

        public IECInstance DeserializeInstance(byte[] data, IECSchema schema, IStringTableAccessor fixedStringTable)
            {
            return DeserializeInstance(data, schema, fixedStringTable, null);
            }

        public IECInstance DeserializeInstance(byte[] data, IECSchema schema)
            {
            return DeserializeInstance(data, schema, null, null);
            }


        /// <summary>
        /// Deserializes a list of instances from the stream.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="schema"></param>
        /// <param name="stopIfCantDeserializeInstance"></param>
        /// <param name="createInstanceDelegate"></param>
        /// <returns></returns>
        public ECInstanceList DeserializeInstanceList (Stream stream, IECSchema schema, bool stopIfCantDeserializeInstance, CreateInstanceDelegate createInstanceDelegate)
            {
            CommonGeometryBinarySerializer geoRoundTripper = new CommonGeometryBinarySerializer ();
            IExtendedParameters parameters = NamedValueAccessor<CommonGeometryBinarySerializer, CommonGeometryBinarySerializer>.CreateExtendedParametersContaining (geoRoundTripper);

            m_stream = stream;
            m_stringTable = null;
        
            // Unlike DeserializeInstance, the list path reads the string table without an
            // early-termination check and takes no fixed table.
            ReadAndVerifyHeader ();
            ReadStringTable ();

            ECInstanceList instances = new ECInstanceList ();
            
            // Records are read until the position reaches the stream's length, so the stream must
            // support Length and Position; a record for which ReadAndInstantiateClass returns null
            // is left out of the list.
            long endPosition = m_stream.Length;
            while (m_stream.Position < endPosition)
                {
                IECInstance instance = ReadAndInstantiateClass (schema, stopIfCantDeserializeInstance, createInstanceDelegate, parameters);
                if (null != instance)
                    instances.Add (instance);
                }

            m_stream = null;
            m_stringTable = null;

            //find relationships in this list and resolve the source/targets
            for (int i = 0; i < instances.Count; ++i )
                {
                IECRelationshipInstance relationship;

                // Only relationship instances are processed. Each end is looked up by class name,
                // schema and instance id, and when it is found in this list the end is replaced by
                // that list instance, so both refer to one object.
                if (null != (relationship = instances[i] as IECRelationshipInstance))
                    {
                    IECInstance instance;                    

                    if ( null != (instance = instances.FindInstance (relationship.Source.ClassDefinition.Name,relationship.Source.ClassDefinition.Schema,relationship.Source.InstanceId)))
                        relationship.Source = instance;
                    if ( null != (instance = instances.FindInstance(relationship.Target.ClassDefinition.Name, relationship.Target.ClassDefinition.Schema, relationship.Target.InstanceId)))
                        relationship.Target = instance;
                        
                    // Each relationship is then registered with both of its ends, including an end
                    // that was not found in the list and so is still the object the relationship
                    // was read with.
                    relationship.Source.GetRelationshipInstances().Add(relationship);
                    relationship.Target.GetRelationshipInstances().Add(relationship);
                    }
                }

            return instances;
            }

        public ECInstanceList DeserializeInstanceList (Stream stream, IECSchema schema, bool stopIfCantDeserializeInstance)
            {
            return DeserializeInstanceList (stream, schema, stopIfCantDeserializeInstance, null);
            }


        /// <summary>
        /// Deserializes a list of instances from the byte array.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="schema"></param>
        /// <param name="stopIfCantDeserializeInstance"></param>
        /// <returns></returns> 
        public ECInstanceList DeserializeInstanceList (byte [] data, IECSchema schema, bool stopIfCantDeserializeInstance)
            {
            // Same read-only wrap as the single-instance overload; no create-instance delegate is
            // passed.
            Stream stream = new MemoryStream (data, false);
            ECInstanceList instanceList = DeserializeInstanceList (stream, schema, stopIfCantDeserializeInstance, null);
            stream.Close();
            return instanceList;
            }
        #endregion
        }
    }
