using System;
using System.Xml;

using static Bentley.ECObjects.ECObjectsException;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects;

using Bentley.Serialization;
using Bentley.Exceptions;

using Bentley.EC.Persistence.Query;


namespace Bentley.EC.Persistence.Query
    {
    /// <summary>
    /// Serializable Object that represents fully qualified ECPropertyReferences for an ECProperty and/or ECRelationshipClass.
    /// </summary>
    public class QueryRelatedClassSpecifier : RelatedClassSpecifier, IXmlSerializableWithContext
        {
        /// <summary>
        /// Default false, so a specifier built by the three-argument constructors or read from XML
        /// without an isPolyMorphic attribute selects the relationship class non-polymorphically.
        /// </summary>
        private bool m_isRelationshipPolyMorphic;
        private bool m_isRelatedPolyMorphic;

        /// <summary>
        /// Element and attribute names below are the wire format shared by ReadXml and WriteXml;
        /// renaming one breaks reading of XML written before the change.
        /// </summary>
        private static string XmlElementName															= "QueryRelatedClassSpecifier";
        private static string XmlElementRelationshipRef                                             = "RelationshipClassReference";
        private static string XmlElementRelatedRef                                                  = "RelatedClassReference";
        private static string XmlElementRelatedDirection											= "RelatedInstanceDirection";
        private static string XmlAttributeSchemaName                                                = "ecSchema";
        private static string XmlAttributeClassName                                                 = "ecClass";
        private static string XmlAttributePolyMorphic												= "isPolyMorphic";
        private static string XmlAttributeDirection													= "direction";
        

        /// <summary>
        /// Parameterless constructor lets the dynamic serializer create an empty instance before
        /// ReadXml fills it in.
        /// </summary>
        private QueryRelatedClassSpecifier()
            {
            }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="defaultSchema">The default schema used when the related class information is deserialized.  Can be null.</param>
        /// <param name="schemaContext">The context used to find schemas when the related class information is deserialized.  Can be null.</param>
        /// <param name="accessor">Normal RelatedClassSpecifier accessor string. In addition to the documented string values for the direction, "Related" can also be specified and is equivolent to "Forward".</param>
        public QueryRelatedClassSpecifier (IECSchema defaultSchema, object schemaContext, string accessor) : base (defaultSchema, schemaContext, accessor)
            {
            }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="defaultSchema">The default schema used when the related class information is deserialized.  Can be null.</param>
        /// <param name="schemaContext">The context used to find schemas when the related class information is deserialized.  Can be null.</param>
        /// <param name="relationshipClass">Fully qualified name of the relationship class serialized in the format: [schemaName].[className]</param>
        /// <param name="direction">Direction of the source relative to the related class. Stored as a bool, where true indicates "Forward" (or backward in terms of serialization) and false indicates "Backward" (or Forward when deserialized).</param>
        /// <param name="relatedClass">Fully qualified name of the related class serialized in the format: [schemaName].[className]</param>
        public QueryRelatedClassSpecifier (IECSchema defaultSchema, object schemaContext, string relationshipClass, RelatedInstanceDirection direction, string relatedClass) : base (defaultSchema, schemaContext, relationshipClass, direction, relatedClass)
            {
            }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="relationshipClass">The relationship class.</param>
        /// <param name="relatedDirection">Direction of the source relative to the related class. Stored as a bool, where true indicates "Forward" (or backward in terms of serialization) and false indicates "Backward" (or Forward when deserialized).</param>
        /// <param name="relatedClass">The related class.</param>
        public QueryRelatedClassSpecifier (IECRelationshipClass relationshipClass, RelatedInstanceDirection relatedDirection, IECClass relatedClass) : this (relationshipClass, false, relatedDirection, relatedClass, false)
            {
            }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="relationshipClass">The relationship class.</param>
        /// <param name="isRelationshipPolymorphic">Indicates whether the selection of the RelationshipClass should be polymorphic</param>
        /// <param name="relatedDirection">Direction of the source relative to the related class. Stored as a bool, where true indicates "Forward" (or backward in terms of serialization) and false indicates "Backward" (or Forward when deserialized).</param>
        /// <param name="relatedClass">The related class.</param>
        /// <param name="isRelatedPolyMorphic">Indicates whether the selection of the RelatedClass should be polymorphic</param>
        public QueryRelatedClassSpecifier (IECRelationshipClass relationshipClass, bool isRelationshipPolymorphic, RelatedInstanceDirection relatedDirection, IECClass relatedClass, bool isRelatedPolyMorphic) : base (relationshipClass, relatedDirection, relatedClass)
            {
            // Set after the base constructor has stored the classes, so both flags hold the
            // caller's values once construction returns.
            IsRelationshipPolyMorphic = isRelationshipPolymorphic;
            IsRelatedPolyMorphic = isRelatedPolyMorphic;
            }
        ///<summary>
        /// Indicates whether the selection of the RelationshipClass should be polymorphic.
        ///</summary>
        public bool IsRelationshipPolyMorphic
            {
            get { return m_isRelationshipPolyMorphic; }
            set { m_isRelationshipPolyMorphic = value; }
            }
        /// <summary>
        /// Indicates whether the selection of the RelatedClass should be polymorphic.
        /// </summary>
        public bool IsRelatedPolyMorphic
            {
            get { return m_isRelatedPolyMorphic; }
            set { m_isRelatedPolyMorphic = value; }
            }
        /// <summary>
        /// Reads from XMl. Xml will contain a fully qualified class specifier. Schema and Class Name references are in the
        /// form of strings that will be resolved.
        /// </summary>
        public void ReadXml (XmlReader reader, Bentley.Collections.IExtendedParameters parameters)
            {
            if (reader == null)
                throw new ArgumentNullException ("reader").Apply();

            // Schema context is resolved once per element and reused for both class lookups in the
            // loop below.
            XmlHelper.MoveToExpectedElement (reader, XmlElementName);
            var schemaContext = QueryDeserializationSchemaContext.ResolveSchemaContext (parameters);

            // An empty element cannot hold the two required class references, so it is rejected
            // here rather than failing later with a less specific message.
            if (reader.IsEmptyElement)
                throw new XmlFormatError ("QueryRelatedClassSpecifier can not be an empty element", reader).Apply();

            XmlHelper.ReadStartElement (reader);
            // Child elements may come in any order and unknown children are skipped, so a later
            // duplicate of a reference element overwrites the earlier one.
            while (reader.IsStartElement())
                {
                if (reader.IsStartElement (XmlElementRelationshipRef))
                    {
                    // Throws an invalid cast if the named class exists but is not a relationship
                    // class.
                    RelationshipClass = (IECRelationshipClass)FindClassFromAttributes (reader, schemaContext);

                    var polyMorphicAttribute = reader.GetAttribute (XmlAttributePolyMorphic);
                    // The flag is only changed when the attribute is present; otherwise it keeps
                    // its prior value, which is false on a freshly created instance.
                    if (polyMorphicAttribute != null)
                        m_isRelationshipPolyMorphic = XmlConvert.ToBoolean (polyMorphicAttribute);
                    }

                else if (reader.IsStartElement (XmlElementRelatedRef))
                    {
                    RelatedClass = FindClassFromAttributes (reader, schemaContext);

                    var polyMorphicAttribute = reader.GetAttribute (XmlAttributePolyMorphic);
                    if (polyMorphicAttribute != null)
                        m_isRelatedPolyMorphic = XmlConvert.ToBoolean (polyMorphicAttribute);
                    }


                else if (reader.IsStartElement (XmlElementRelatedDirection))
                    {
                    string direction = reader.GetAttribute (XmlAttributeDirection);
                    if (direction == null)
                        throw new XmlFormatError (XmlElementRelatedDirection + "element is missing " + XmlAttributeDirection + "attribute", reader).Apply();

                    // Enum.Parse is case-sensitive here and throws on any name not defined in
                    // RelatedInstanceDirection, for example a numeric string outside the enum
                    // still parses to that number.
                    RelatedDirection = (RelatedInstanceDirection)Enum.Parse (typeof (RelatedInstanceDirection), direction);
                    
                    }
                // Skip moves past the whole child, including any nested content, so attributes
                // must be read before this call.
                reader.Skip();
                reader.MoveToContent();
                }


            // Both classes are required; the direction is not checked and keeps whatever value it
            // had if no direction element was read.
            if (RelationshipClass == null)
                throw new XmlFormatError ("Deserialization of QueryRelatedClassSpecifier failed because RelationshipClass could not be found", reader).Apply();
            if (RelatedClass == null)
                throw new XmlFormatError ("Deserialization of QueryRelatedClassSpecifier failed because RelatedClass could not be found", reader).Apply();

            XmlHelper.ReadEndElement (reader, XmlElementName);
 
            }
        /// <summary>
        /// Resolves the ecSchema/ecClass attribute pair of the current element; it throws rather
        /// than returning null, so callers never see a missing class.
        /// </summary>
        private static IECClass FindClassFromAttributes (XmlReader reader, object schemaContext)
            {
            var ecSchemaName = reader.GetAttribute (XmlAttributeSchemaName);
            if (ecSchemaName == null)
                throw new XmlFormatError ("Missing attribute: " + XmlAttributeSchemaName, reader).Apply();

            var ecClassName = reader.GetAttribute (XmlAttributeClassName);
            if (ecClassName == null)
                throw new XmlFormatError ("Missing attribute: " + XmlAttributeClassName, reader).Apply();


            // Exact match means the schema name written by WriteXml, which uses Schema.FullName,
            // must resolve to that same schema; no version fallback is attempted.
            var schema = ECObjects.ECObjects.LocateSchema (ecSchemaName, SchemaMatchType.Exact, null, schemaContext);
            if (schema == null)
                throw new SchemaNotFound (ecSchemaName).Apply();

            var ecClass = schema[ecClassName];
            if (ecClass == null)
                throw new ClassNotFound (ecClassName).Apply();

            return ecClass;

            }
        public void WriteXml (XmlWriter writer, Bentley.Collections.IExtendedParameters parameters)
            {
            if (writer == null)
                throw new ArgumentNullException ("writer").Apply();


            writer.WriteStartElement (XmlElementName, ECQuery.XmlNamespace_1_0);
            // The type attribute lets DynamicXmlSerializer pick this class when the element is
            // read back polymorphically.
            DynamicXmlSerializer.WriteTypeAttribute (writer, this);

            // RelationshipClass and RelatedClass are dereferenced without a check, so both must be
            // set before writing.
            writer.WriteStartElement (XmlElementRelationshipRef);
                writer.WriteAttributeString (XmlAttributeSchemaName, RelationshipClass.Schema.FullName);
                writer.WriteAttributeString (XmlAttributeClassName, RelationshipClass.Name);
                // Both polymorphic flags are always written, even when false, so a round trip
                // restores them exactly.
                writer.WriteAttributeString (XmlAttributePolyMorphic, XmlConvert.ToString (IsRelationshipPolyMorphic));
            writer.WriteEndElement();

            writer.WriteStartElement (XmlElementRelatedDirection);
                writer.WriteAttributeString (XmlAttributeDirection, RelatedDirection.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement (XmlElementRelatedRef);
                writer.WriteAttributeString (XmlAttributeSchemaName, RelatedClass.Schema.FullName);
                writer.WriteAttributeString (XmlAttributeClassName, RelatedClass.Name);
                writer.WriteAttributeString (XmlAttributePolyMorphic, XmlConvert.ToString (IsRelatedPolyMorphic));
            writer.WriteEndElement();

            writer.WriteEndElement();

            }
        } //QueryRelatedClassSpecifier
    } //Namespace
