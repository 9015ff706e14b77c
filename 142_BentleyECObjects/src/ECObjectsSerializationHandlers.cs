using System;
using System.Xml;

using Bentley.Collections;
using Bentley.Serialization;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;

namespace Bentley.ECObjects
    {
    /// <summary>
    /// Lets <see cref="DynamicXmlSerializer"/> write a schema as its ECSchema XML (inside an "ECSchemaXml"
    /// element) and read it back.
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
            new ECSchemaXmlWriter ().Serialize (writer, (IECSchema) obj, false);
            writer.WriteEndElement ();
            }

        public override object Deserialize (XmlReader reader, Type type, IExtendedParameters parameters)
            {
            reader.ReadStartElement (ElementName);
            reader.MoveToContent ();
            string schemaXml = reader.ReadOuterXml ();
            reader.MoveToContent ();
            reader.ReadEndElement ();
            return new ECSchemaXmlStringReader (schemaXml).Deserialize ();
            }
        }

    /// <summary>
    /// Lets <see cref="DynamicXmlSerializer"/> write an instance with the instances related to it (its graph, in the
    /// binary instance format, base64 encoded, inside an "ECInstanceGraph" element that names the schema) and read
    /// it back; reading locates that schema.
    /// </summary>
    internal class ECInstanceGraphSerializationHandler : SerializationHandler
        {
        const string ElementName = "ECInstanceGraph";
        const string SchemaAttributeName = "schema";

        public override bool CanSerialize (object obj, IExtendedParameters parameters)
            {
            IECInstance instance = obj as IECInstance;
            return null != instance && null != instance.ClassDefinition && null != instance.ClassDefinition.Schema;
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
            writer.WriteAttributeString (SchemaAttributeName, instance.ClassDefinition.Schema.FullName);
            writer.WriteString (Convert.ToBase64String (new ECInstanceGraphBinaryWriter ().Serialize (instance, -1)));
            writer.WriteEndElement ();
            }

        public override object Deserialize (XmlReader reader, Type type, IExtendedParameters parameters)
            {
            reader.MoveToContent ();
            string schemaFullName = reader.GetAttribute (SchemaAttributeName);
            // the schema is located in the caller's schema context when the parameters carry one (a repository's schemas)
            object schemaContext = null;
            if (null != parameters)
                SchemaContextAccessor.TryGetFrom (parameters, out schemaContext);
            IECSchema schema = ECObjects.LocateSchema (schemaFullName, SchemaMatchType.LatestCompatible, null, schemaContext);
            if (null == schema)
                throw new ECObjectsException.SchemaNotFound (schemaFullName);

            byte[] graph = Convert.FromBase64String (reader.ReadElementContentAsString ());
            return new ECInstanceGraphBinaryReader ().Deserialize (graph, schema, true);
            }
        }
    }
