using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECObjects.XML
    {
    [Serializable]
    internal class BinaryWriterUnrecognizedTypeException : ProgrammerException
        {
        internal BinaryWriterUnrecognizedTypeException (string message) : base (message) { }
        internal BinaryWriterUnrecognizedTypeException (string message, Exception innerException) : base (message, innerException) { }
        protected BinaryWriterUnrecognizedTypeException (System.Runtime.Serialization.SerializationInfo serializationInfo, System.Runtime.Serialization.StreamingContext streamingContext) : base (serializationInfo, streamingContext) { }
        }

    /// <summary>
    /// Represents a binary stream based serializer of a limited subgraph of one or many IECInstances.
    /// </summary>
    public class ECInstanceGraphBinaryWriter
        {
        /// <summary>
        /// Keys already taken into the graph, for both instances and relationships, so each is
        /// visited and listed at most once and cycles end.
        /// </summary>
        private Dictionary<string, bool> m_serialized;
        private ECInstanceList m_list;

        /// <summary>
        /// Serializes the graph of a given ECInstance.
        /// </summary>
        /// <param name="instance">ECInstance to serialize.</param>
        /// <param name="depth">Max depth to traverse. A negative value means no limit. Value 0 means just this instance.</param>
        /// <returns>A binary serialized byte[] representation of the graph.</returns>
        public byte[] Serialize(IECInstance instance, int depth)
            {
            m_list = new ECInstanceList ();
            m_serialized = new Dictionary<string, bool> ();
            Serialize (instance, 0, depth);
            ECInstanceBinaryWriter bw = new ECInstanceBinaryWriter ();
            byte[] ret = bw.SerializeInstanceList (m_list);
            return ret;
            }

        /// <summary>
        /// Depth 0 is the root; with a negative maxDepth the walk follows every relationship until
        /// all reachable instances are keyed.
        /// </summary>
        private void Serialize (IECInstance instance, int currentDepth, int maxDepth)
            {
            if (instance.InstanceId == null || "" == instance.InstanceId)
                {
                // Can't serialize an instance without an Id in this graph structure.
                throw new ECObjectsException.NullValue ("InstanceId");                
                }
            // An instance reached again by another path keeps its first place in the list but
            // still has its relationships walked from here.
            if (!m_serialized.ContainsKey (ECInstanceGraphXmlReader.KeyString (instance)))
                {
                m_list.Add (instance);
                m_serialized.Add (ECInstanceGraphXmlReader.KeyString (instance), true);
                }

            // With maxDepth 2, the root and instances one and two steps away are listed, and
            // relationships leaving depth 2 are not followed.
            if (maxDepth >= 0 && currentDepth >= maxDepth)
                {
                // Don't go into relationships and related instances.
                return;
                }

            foreach (IECRelationshipInstance relationshipInstance in instance.GetRelationshipInstances())
                {
                if (!m_serialized.ContainsKey (ECInstanceGraphXmlReader.KeyString ((IECInstance) relationshipInstance)))
                    {
                    // The relationship is keyed before recursing so the far end cannot walk back
                    // through it.
                    m_serialized.Add (ECInstanceGraphXmlReader.KeyString ((IECInstance) relationshipInstance), true); // Mark this as serialized.
                    // Reference comparison picks the far end; the side that is not this instance
                    // is followed.
                    if (relationshipInstance.Source == instance)
                        Serialize (relationshipInstance.Target, currentDepth + 1, maxDepth);
                    else
                        Serialize (relationshipInstance.Source, currentDepth + 1, maxDepth);
                    // After serializing the instances bound to the relationship, serialize the relationship.
                    m_list.Add ((IECInstance) relationshipInstance);
                    }
                }
            }
        }
    }
