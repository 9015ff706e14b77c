/*
 * Plugs ECSchemas and ECInstances into DynamicXmlSerializer. Each handler claims its objects
 * through CanSerialize and CanDeserialize, and writes one element holding a type attribute and a
 * text payload. Deserialize turns that text back into the object. A schema goes in as its full
 * ECSchema XML. An instance goes in as its schema's full name plus a base64 binary graph, and
 * reading it needs that schema to be locatable.
 */
using System;
using System.Xml;
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Serialization;

namespace Bentley.ECObjects.XML
    {
    /// <summary>
    /// Lets DynamicXmlSerializer write and read ECSchemas: the element holds the schema's ECSchema XML as text.
    /// </summary>
    internal class ECSchemaSerializationHandler : SerializationHandler
        {
        const string ElementName = "ECSchemaXml";

        public override bool CanSerialize (object obj, IExtendedParameters parameters)
            {
            return obj is IECSchema;
            }

        public override bool CanDeserialize (Type type, IExtendedParameters parameters)
            {
            return typeof (IECSchema).IsAssignableFrom (type);
            }

        public override void Serialize (XmlWriter writer, object obj, IExtendedParameters parameters)
            {
            writer.WriteStartElement (ElementName);
            DynamicXmlSerializer.WriteTypeAttribute (writer, obj);
            // WriteString escapes the markup, so the whole nested schema document is stored as
            // plain element text.
            writer.WriteString (new ECSchemaXmlStringWriter ().Serialize ((IECSchema) obj));
            writer.WriteEndElement ();
            }

        public override object Deserialize (XmlReader reader, Type type, IExtendedParameters parameters)
            {
            // ReadElementContentAsString returns the unescaped XML and moves the reader past the
            // end of the element.
            return new ECSchemaXmlStringReader (reader.ReadElementContentAsString ()).Deserialize ();
            }
        }

    /// <summary>
    /// Lets DynamicXmlSerializer write and read an ECInstance together with the instances related to it: the element
    /// names the schema and holds the binary instance graph as base64 text.
    /// </summary>
    internal class ECInstanceGraphSerializationHandler : SerializationHandler
        {
        const string ElementName = "ECInstanceGraph";
        const string SchemaAttribute = "schema";

        public override bool CanSerialize (object obj, IExtendedParameters parameters)
            {
            return obj is IECInstance;
            }

        public override bool CanDeserialize (Type type, IExtendedParameters parameters)
            {
            return typeof (IECInstance).IsAssignableFrom (type);
            }

        public override void Serialize (XmlWriter writer, object obj, IExtendedParameters parameters)
            {
            IECInstance instance = (IECInstance) obj;
            writer.WriteStartElement (ElementName);
            DynamicXmlSerializer.WriteTypeAttribute (writer, obj);
            // The schema name is stored so the reader can find the schema before decoding the
            // graph.
            writer.WriteAttributeString (SchemaAttribute, instance.ClassDefinition.Schema.FullName);
            // The graph is binary, so it is base64-encoded to be stored as XML text.
            writer.WriteString (Convert.ToBase64String (new ECInstanceGraphBinaryWriter ().Serialize (instance, -1)));
            writer.WriteEndElement ();
            }

        public override object Deserialize (XmlReader reader, Type type, IExtendedParameters parameters)
            {
            // The attribute has to be read first, because ReadElementContentAsString below moves
            // the reader off this element.
            string schemaFullName = reader.GetAttribute (SchemaAttribute);
            // Only an exactly matching schema is accepted. If none is found, an exception is
            // thrown instead of decoding against the wrong schema.
            IECSchema schema = ECObjects.LocateSchema (schemaFullName, SchemaMatchType.Exact);
            if (null == schema)
                throw new ECObjectsException.SchemaNotFound (schemaFullName);
            byte[] graph = Convert.FromBase64String (reader.ReadElementContentAsString ());
            return new ECInstanceGraphBinaryReader ().Deserialize (graph, schema, true);
            }
        }
    }
