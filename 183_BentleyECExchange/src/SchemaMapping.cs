using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;

using Bentley.ECExchange;
using Bentley.Exceptions;
using Bentley.Serialization;


namespace Bentley.ECExchange
    {
    /// <summary>
    /// Maps properties and classnames between 2 schemas
    /// </summary>
    public class SchemaMapping : IXmlSerializable
        {
        const string	TAG_SOURCE	    = "source";
        const string	TAG_TARGET	    = "target";
        const string    TAG_CLASSES     = "classes";
        const string    TAG_RELATIONSHIPS     = "relationships";

        /// <summary>
        /// Both dictionaries are keyed by source class name, so each source has only one target.
        /// </summary>
        Dictionary<string /* Source ECClass Name*/, SchemaMapClass> m_classes;
        Dictionary<string /* Source ECClass Name*/, SchemaMapClass> m_relationships;
        
        string m_sourceSchemaName;
        string m_targetSchemaName;

        /// <summary>
        /// Gets/Sets the Source schema name
        /// </summary>
        public string SourceSchemaName
            {
            get { return m_sourceSchemaName; }
            set { m_sourceSchemaName = value; }
            }

        /// <summary>
        /// Gets/Sets the Target schema name
        /// </summary>
        public string TargetSchemaName
            {
            get { return m_targetSchemaName; }
            set { m_targetSchemaName = value; }
            }

        /// <summary>
        /// Number of classes mapped
        /// </summary>
        public int NumClasses
            {
            get { return m_classes.Count; }
            }

        /// <summary>
        /// Number of relationships mapped
        /// </summary>
        public int NumRelationships
            {
            get { return m_relationships.Count; }
            }

        /// <summary>
        /// The constructor for serializable classes without a static constructor.
        /// </summary>
        public SchemaMapping()
            {
            m_classes = new Dictionary<string /* Source ECClass Name*/, SchemaMapClass>();
            m_relationships = new Dictionary<string /* Source ECClass Name*/, SchemaMapClass>();
            }

        /// <summary>
        /// Construct a Schema mapping
        /// </summary>
        /// <param name="sourceSchemaName">Source schema name</param>
        /// <param name="targetSchemaName">target schema name</param>
        public SchemaMapping(string sourceSchemaName, string targetSchemaName)
            {
            if (null == sourceSchemaName)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("sourceSchemaName"));
                }

            if (null == targetSchemaName)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("targetSchemaName"));
                }

            m_sourceSchemaName = sourceSchemaName;
            m_targetSchemaName = targetSchemaName;
            m_classes = new Dictionary<string /* Source ECClass Name*/, SchemaMapClass>();
            m_relationships = new Dictionary<string /* Source ECClass Name*/, SchemaMapClass>();
            }

        /// <summary>
        /// Maps ECClass with a new name in the target schema
        /// </summary>
        /// <param name="sourceClassName">Source class name</param>
        /// <param name="targetClassName">Target class name</param>
        /// <returns>New SchemaMapClass being mapped.</returns>
        public SchemaMapClass AddMapClass(string sourceClassName, string targetClassName)
            {
            return AddMapping(m_classes, sourceClassName, targetClassName);
            }

        /// <summary>
        /// Maps ECRelationship with a new name in the target schema
        /// </summary>
        /// <param name="sourceClassName">Source class name</param>
        /// <param name="targetClassName">Target class name</param>
        /// <returns>New SchemaMapClass being mapped.</returns>
        public SchemaMapClass AddMapRelationship(string sourceClassName, string targetClassName)
            {
            return AddMapping(m_relationships, sourceClassName, targetClassName);
            }

        /// <summary>
        /// Retrieves the target class name mapped to a specific ECClass in the source schema
        /// </summary>
        /// <param name="sourceClassName">source class name</param>
        /// <returns>targetClassName mapped to the source class or null if no mapping exists.</returns>
        public string GetMappedClassName(string sourceClassName)
            {
            if (null == sourceClassName)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("sourceClassName"));
                }

            return m_classes.ContainsKey(sourceClassName) ? m_classes[sourceClassName].TargetClassName : null;
            }

        /// <summary>
        /// Retrieves the mapped SchemaMapClass
        /// </summary>
        /// <param name="sourceClassName">Source class name</param>
        /// <returns>Map between classes or null if no map was found</returns>
        public SchemaMapClass GetMappedClass(string sourceClassName)
            {
            if (null == sourceClassName)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("sourceClassName"));
                }

            return m_classes.ContainsKey(sourceClassName) ? m_classes[sourceClassName] : null;
            }

        /// <summary>
        /// Retrieves the target class name mapped to a specific ECRelationship in the source schema
        /// </summary>
        /// <param name="sourceClassName">source class name</param>
        /// <returns>targetClassName mapped to the source class or null if no mapping exists.</returns>
        public string GetMappedRelationshipName(string sourceClassName)
            {
            if (null == sourceClassName)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("sourceClassName"));
                }

            return m_relationships.ContainsKey(sourceClassName) ? m_relationships[sourceClassName].TargetClassName : null;
            }

         /// <summary>
        /// Retrieves the mapped SchemaMapClass
        /// </summary>
        /// <param name="sourceClassName">Source class name</param>
        /// <returns>Map between classes or null if no map was found</returns>
        public SchemaMapClass GetMappedRelationship(string sourceClassName)
            {
            if (null == sourceClassName)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("sourceClassName"));
                }

            return m_relationships.ContainsKey(sourceClassName) ? m_relationships[sourceClassName] : null;
            }
        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
            {
            // Callers must not rely on GetSchema; it always throws.
            throw new Exception("The method or operation is not implemented.");
            }

        public void ReadXml(System.Xml.XmlReader reader)
            {
            // Attributes must be read before Read moves off the start element.
            m_sourceSchemaName = reader.GetAttribute(TAG_SOURCE);
            m_targetSchemaName = reader.GetAttribute(TAG_TARGET);

            if (null == m_sourceSchemaName)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException(TAG_SOURCE));
                }
            if (null == m_targetSchemaName)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException(TAG_TARGET));
                }
                                                       
            // Moves to the first child; classes and then relationships must appear in that order.
            reader.Read();

            ReadClasses(reader, SchemaMapping.TAG_CLASSES, m_classes);
            ReadClasses(reader, SchemaMapping.TAG_RELATIONSHIPS, m_relationships);

            // Consumes the SchemaMapping end tag so the caller continues at the next sibling.
            reader.MoveToContent();
            reader.ReadEndElement();
            }

        public void WriteXml(System.Xml.XmlWriter writer)
            {
            // Element order here must match what ReadXml expects: classes first, then
            // relationships, and both always present.
            writer.WriteAttributeString(TAG_SOURCE, this.SourceSchemaName);
            writer.WriteAttributeString(TAG_TARGET, this.TargetSchemaName);

            writer.WriteStartElement(TAG_CLASSES);

            foreach (SchemaMapClass schemaClass in m_classes.Values)
                {
                writer.WriteStartElement("SchemaMapClass");
                schemaClass.WriteXml(writer);
                writer.WriteEndElement();
                }
            writer.WriteEndElement();

            writer.WriteStartElement(TAG_RELATIONSHIPS);

            foreach (SchemaMapClass schemaClass in m_relationships.Values)
                {
                writer.WriteStartElement("SchemaMapClass");
                schemaClass.WriteXml(writer);
                writer.WriteEndElement();
                }
            writer.WriteEndElement();

            }

        private SchemaMapClass AddMapping(Dictionary<string, SchemaMapClass> list, string sourceClass, string targetClass)
            {
            if (null == sourceClass)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("sourceClass"));
                }

            if (null == targetClass)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("targetClass"));
                }

            SchemaMapClass map = new SchemaMapClass();
            map.SourceClassName = sourceClass;
            map.TargetClassName = targetClass;

            // Add throws when the source class is already mapped, unlike ReadClasses, where a
            // later entry overwrites.
            list.Add(sourceClass, map);

            return map;
            }

        private void ReadClasses(XmlReader reader, string elementName, Dictionary<string, SchemaMapClass> classMap)
            {
            reader.MoveToContent();
            // The element is required even when empty; a missing one is a format error.
            if (reader.LocalName != elementName)
                {
                throw ThrowingPolicy.Apply(new XmlFormatError(String.Format(CultureInfo.InvariantCulture, LocalizedStrings.Missing0Element, elementName), reader));
                }
            // If we are empty, there are no classes... This is ok
            if (!reader.IsEmptyElement)
                {
                reader.Read();
                while (true)
                    {
                    reader.MoveToContent();
                    if (reader.NodeType == XmlNodeType.EndElement)
                        break;

                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(SchemaMapClass));
                    SchemaMapClass mapClass = serializer.Deserialize(reader) as SchemaMapClass;
                    if (null != mapClass)
                        {
                        // Indexer assignment means a duplicate source class in the file keeps the
                        // last entry.
                        classMap[mapClass.SourceClassName] = mapClass;
                        }
                    }

                // Consumes the container end tag so the next ReadClasses call starts on its
                // sibling.
                reader.ReadEndElement();
                }
            else
                {
                // A self-closing container has no end tag, so a single Read steps past it.
                reader.Read();
                }
            }
        #endregion
        }
    }
