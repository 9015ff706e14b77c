using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.XML
    {
    /// <summary>
    /// Called by a schema reader when it meets a relationship cardinality written in the legacy format.
    /// </summary>
    public delegate void DelegateCardinalityFormatDetected ();

    /// <summary>
    /// Finds or creates the source or target instance of a relationship being read, by class name and instance id.
    /// </summary>
    public delegate IECInstance LocateInstanceDelegate (IECSchema schema, string fullClassName, string instanceId, CreateInstanceDelegate createInstanceDelegate);

    /// <summary>
    /// Lets a reader skip the schemas, classes and properties a client does not want while deserializing.
    /// </summary>
    public interface IECDeserializationFilter
        {
        /// <summary>Whether instances of this schema are read at all.</summary>
        bool AcceptableSchema (IECSchema ecSchema);

        /// <summary>Whether instances of the named class are read.</summary>
        bool AcceptableClass (IECSchema schema, string className);

        /// <summary>Whether the named property of the container is read.</summary>
        bool AcceptableProperty (IECNamedValueContainer container, string propertyName);
        }

    /// <summary>
    /// Implemented by a deserialization filter that knows how many property values an instance of a class will get,
    /// so the reader can size the new instance.
    /// </summary>
    public interface IECInstancePropertyCount
        {
        /// <summary>The number of property values to reserve for an instance of ecClass.</summary>
        int PropertyCount (IECClass ecClass);
        }

    /// <summary>
    /// The strings of a binary stream, in the order they are read; a string reference is an index into it.
    /// </summary>
    internal class StringTableForReader
        {
        private readonly List<string> m_strings;

        internal StringTableForReader (int capacity)
            {
            m_strings = new List<string> (capacity);
            }

        internal void Add (string value)
            {
            m_strings.Add (value);
            }

        internal string this[int index]
            {
            get { return m_strings[index]; }
            }
        }

    /// <summary>
    /// The strings a binary writer gathers before writing; each is stored once and numbered in insertion order.
    /// </summary>
    internal class StringTableForWriter
        {
        internal readonly List<string> m_strings = new List<string> ();
        private readonly Dictionary<string, int> m_indices = new Dictionary<string, int> (StringComparer.Ordinal);

        internal void Add (string value)
            {
            if (m_indices.ContainsKey (value))
                return;
            m_indices.Add (value, m_strings.Count);
            m_strings.Add (value);
            }

        /// <summary>Returns the index of value, or -1 if it was never added.</summary>
        internal int IndexOf (string value)
            {
            int index;
            return m_indices.TryGetValue (value, out index) ? index : -1;
            }
        }

    /// <summary>
    /// Orders classes by name, so a schema is always written in the same class order.
    /// </summary>
    internal class ClassNameComparer : IComparer<IECClass>
        {
        public int Compare (IECClass x, IECClass y)
            {
            return string.CompareOrdinal (x.Name, y.Name);
            }
        }

    /// <summary>
    /// Keys of the instances of a serialized instance graph.
    /// </summary>
    internal static class ECInstanceGraphXmlReader
        {
        /// <summary>
        /// Identifies an instance within a graph by its schema, class and instance id.
        /// </summary>
        internal static string KeyString (IECInstance instance)
            {
            IECClass ecClass = instance.ClassDefinition;
            string schemaName = (null == ecClass.Schema) ? string.Empty : ecClass.Schema.FullName;
            return schemaName + ":" + ecClass.Name + ":" + instance.InstanceId;
            }
        }
    }
