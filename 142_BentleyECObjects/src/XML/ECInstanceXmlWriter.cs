using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;

namespace Bentley.ECObjects.XML
{
    /// <summary>
    /// this class serializes IECInstances to an XML file that conforms to the ECInstanceDataSchema.xsd
    /// </summary>
    public class ECInstanceXmlWriter
    {
        private const string XmlSchemaInstanceUri = "http://www.w3.org/2001/XMLSchema-instance";
        private const string NilAttributeName = "nil";

        #region instance settings

        /// <summary>
        /// Unformatted controls if we output unformatted XML by default
        /// </summary>
        public bool Unformatted
        {
            get { return m_unformatted; }
            set { m_unformatted = value; }
        }

        /// <summary>
        /// Indent the number of spaces specified, if we are not in unformatted mode.
        /// </summary>
        public int Indent
        {
            get { return m_indent; }
            set { m_indent = value; }
        }

        /// <summary>
        /// Use Report format. In Report format, properties are written with the display label as an attribute, and arrays of simple primitive 
        /// types are written with no parent. All instances are written in a collection element named "Report". In non-report format, properties
        /// are not written with display label or unit, and arrays have a leading parent element
        /// </summary>
        public bool UseReportFormat
        {
            get { return m_useReportFormat; }
            set { m_useReportFormat = value; }
        }

        /// <summary>
        /// Serialize Null Properties to the ECInstance. Default is true.
        /// </summary>
        public bool SerializeNullProperties
        {
            get 
            {
                return m_serializeNullProperties;
            }
            set
            {
                m_serializeNullProperties = value;
            }
        }

        /// <summary>
        /// Serialize Empty Array Properties to the ECInstance. Default is true.
        /// </summary>

        public bool SerializeEmptyArrayProperties
        {
            get
            {
                return m_serializeEmptyArrayProperties;
            }
            set
            {
                m_serializeEmptyArrayProperties = value;
            }
        }

        #endregion
        #region member variables

        bool m_unformatted;
        bool m_useReportFormat;
        int m_indent;
        bool m_serializeNullProperties = true;
        bool m_serializeEmptyArrayProperties = true;
        Dictionary<IECSchema, string> m_referenceSchemaOriginalVersionMap;

        #endregion
        #region IECInstanceSerializer Implementation

        /// <summary>
        /// Serialize an IECInstance to the given XmlTextWriter.
        /// </summary>
        /// <param name="xmlWriter"></param>
        /// <param name="instance"></param>
        public void Serialize(XmlWriter xmlWriter, IECInstance instance)
        {
            SerializeContainer(xmlWriter, instance);
        }

        #endregion
        internal Dictionary<IECSchema, string> ReferenceSchemaOriginalVersionMap
            {
            get { return m_referenceSchemaOriginalVersionMap;}
            set { m_referenceSchemaOriginalVersionMap = value;}
            }

        #region IECInstanceWriter Members

        /// <summary>
        /// serializes an IECNamedValueContainer
        /// </summary>
        /// <remarks>
        /// see the @{myUpLink section="GeneratedXMLExamples"}@ for specific examples of the XML produced by this method.
        /// </remarks>
        /// <param name="xmlWriter"></param>
        /// <param name="container">the container to serialize.  This is called to serialize both ECInstances and ECRelationshipInstances.</param>
        public void SerializeContainer(XmlWriter xmlWriter, IECNamedValueContainer container)
        {
            if (!Unformatted)
            {
                XmlTextWriter xmlTextWriter = xmlWriter as XmlTextWriter;
                if (null != xmlTextWriter)
                {
                    // A zero Indent means the default of 4 spaces; only an XmlTextWriter gets
                    // indentation applied, other writers keep their own settings.
                    xmlTextWriter.Indentation = (m_indent != 0) ? m_indent : 4;
                    xmlTextWriter.IndentChar = ' ';
                    xmlTextWriter.Formatting = Formatting.Indented;
                }
            }

            // serialize the root element note that if this container is an ECRelationshipInstance, we inherit
            // the value of InstanceId from IECInstance.
            IECSchema schema = container.ClassDefinition.Schema;
            string elementName = container.ClassDefinition.Name;
            ECNameValidation.Validate(elementName);

            string elementSchemaFullName = GetFullNameToUseForSchemaReferenceSerialization(schema);
            // The element namespace comes from the reference schema map when one is set, so the
            // output can carry a mapped schema name instead of the schema's current FullName.
            xmlWriter.WriteStartElement(elementName, elementSchemaFullName);

            IECInstance instance = container as IECInstance;
            // The instanceID attribute is left out when the id is null or empty.
            if ((instance != null) && (instance.InstanceId != null) && (instance.InstanceId.Length > 0))
            {
                xmlWriter.WriteAttributeString("instanceID", instance.InstanceId);
            }

            IECRelationshipInstance relationshipInstance = container as IECRelationshipInstance;
            if (null != relationshipInstance)
            {
                // A relationship cannot be written without both endpoint ids, so this throws
                // before any endpoint attribute is written.
                if (null == relationshipInstance.Source.InstanceId || (relationshipInstance.Source.InstanceId.Length == 0))
                    {
                    throw new ECObjectsException(ECObjects.GetLocalizedString("FailedRelInstanceSerializationNoSourceConstraintID"));
                    }

                if (null == relationshipInstance.Target.InstanceId || (relationshipInstance.Target.InstanceId.Length == 0))
                    {
                    throw new ECObjectsException(ECObjects.GetLocalizedString("FailedRelInstanceSerializationNoTargetConstraintID"));
                    }

                string sourceClassName = ((IECNamed)relationshipInstance.Source.ClassDefinition).Name;
                // The source class name is prefixed with its full schema name only when it differs
                // from the relationship's schema, for example "OtherSchema.01.00:Pipe".
                if (ECObjects.FormatFullSchemaName(relationshipInstance.Source.ClassDefinition.Schema) != ECObjects.FormatFullSchemaName(relationshipInstance.ClassDefinition.Schema))
                    {
					sourceClassName = ECObjects.FormatFullSchemaName(relationshipInstance.Source.ClassDefinition.Schema) + ":" + sourceClassName;
                    }

                xmlWriter.WriteAttributeString("sourceClass", sourceClassName);
                xmlWriter.WriteAttributeString("sourceInstanceID", relationshipInstance.Source.InstanceId);

                string targetClassName = ((IECNamed)relationshipInstance.Target.ClassDefinition).Name;
                // The same schema-prefix rule as for the source class applies to the target class.
                if (ECObjects.FormatFullSchemaName(relationshipInstance.Target.ClassDefinition.Schema) != ECObjects.FormatFullSchemaName(relationshipInstance.ClassDefinition.Schema))
                    {
					targetClassName = ECObjects.FormatFullSchemaName(relationshipInstance.Target.ClassDefinition.Schema) + ":" + targetClassName;
                    }

                xmlWriter.WriteAttributeString("targetClass", targetClassName);
                xmlWriter.WriteAttributeString("targetInstanceID", relationshipInstance.Target.InstanceId);
            }

            SerializeValueContainer(xmlWriter, container, schema);

            // close the root element.
            xmlWriter.WriteEndElement();

            // flush the XML writer
            xmlWriter.Flush();
        }

        /// <summary>
        /// Gets the string we should output as the value for a primitive in a IECPropertyValue. This is usually just the XmlStringValue
        /// accessor on the property value, but in the case of EnumerationValue, it could be the Label of the EnumerationValue.
        /// </summary>
        /// <param name="propertyValue"></param>
        /// <returns></returns>
        private string GetDisplayString(IECPropertyValue propertyValue)
        {
            // Outside report format the raw XML string value is written; report format uses the
            // display string, which can be an enumeration label.
            if (!UseReportFormat)
            {
                return propertyValue.XmlStringValue;
            }

            return ECMultiInstancePropertyAdapter.GetDefaultDisplayString(propertyValue);
        }

        /// <summary>
        /// Converts a specified value container into an XmlElement.
        /// </summary>
        /// <param name="writer">The writer where the serialized container will be written to.</param>
        /// <param name="valueContainer">The value container to be converted.</param>
        /// <param name="schema">The ECSchema that contains the root element, either class or custom attribute</param>
        protected virtual void SerializeValueContainer(XmlWriter writer, IECValueContainer valueContainer, IECSchema schema)
            {
            if (writer == null)
                {
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "writer");
                }

            if (valueContainer == null)
                {
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "valueContainer");
                }

            string schemaFullNameURI = GetFullNameToUseForSchemaReferenceSerialization(schema);

            // Load up any comments
            IECInstance containingInstance = UnknownPropertyAccessor.GetContainingInstance(valueContainer);
            // An empty access string stands for the instance itself; nested struct containers use
            // their property access string as the comment and fragment key prefix.
            string accessString = "";
            XmlCommentContainer commentContainer = null;
            if (null != containingInstance)
                {
                // Only a container that is not the instance itself is cast to IECPropertyValue, so
                // nested containers are expected to be property values.
                if (!ReferenceEquals(containingInstance, valueContainer))
                    accessString = ((IECPropertyValue) valueContainer).AccessString;

                XmlCommentAccessor.TryGetFrom(containingInstance, out commentContainer);
                }

            // Write any comments inside our element
            string elementName = accessString + ".InsideElementStart";
            // Each write of saved comments removes that key, so a comment is written at most once
            // even if the container is serialized again.
            WriteSavedComments(writer, commentContainer, elementName);

            // for each property value in the value container, write it to the output stream
            foreach (IECPropertyValue propValue in valueContainer)
                {
                SerializePropertyValue(writer, propValue, schema, schemaFullNameURI);

                // The comment key for a property is the access string plus "." plus the property
                // name, for example ".Length" at the top level.
                elementName = accessString + "." + ((IECNamed)propValue.Property).Name;
                WriteSavedComments(writer, commentContainer, elementName);
                }

            // Write any comments inside the end of our element
            elementName = accessString + ".InsideElementEnd";

            // Write any comments we know about that don't have a corresponding element - allows clients to add comments
            // without our generating code having to be aware of it.
            List<string> remainingCommentCollection = null;

            // The end-of-element comments are taken out of the map first, so the loop below writes
            // only the leftovers and these come out last, after the unknown fragments.
            if (null != commentContainer)
            if (commentContainer.CommentsByElementName.TryGetValue(elementName, out remainingCommentCollection))
                commentContainer.CommentsByElementName.Remove(elementName);

            // if a commentContainer has been created then in the event that some nested content has been
            // added we have no way to know where it actually goes so just throw it in with the rest
            // of the contents - where it should at least be preserved.
            if (null != commentContainer)
                {
                // Comments still left under keys that matched no element are written here, so they
                // are kept even though their original place is unknown.
                List<string> commentKeys = new List<string>(commentContainer.CommentsByElementName.Keys);
                foreach (string commentKey in commentKeys)
                    {
                    if (accessString.Length > 0 && !commentKey.StartsWith(accessString + ".", StringComparison.Ordinal))
                        continue;
                    foreach (string comment in commentContainer.CommentsByElementName[commentKey])
                        writer.WriteComment(comment);
                    commentContainer.CommentsByElementName.Remove(commentKey);
                    }
                }

            // Write the content not preserved in the contained/vs/localized ECProperties
            UnknownXmlFragmentList unknownFragmentList;
            if (null != containingInstance)
                {
                if (UnknownPropertyAccessor.TryGetFrom(containingInstance, out unknownFragmentList))
                    {
                    foreach (UnknownXmlFragment fragment in unknownFragmentList.List)
                        {
                        // Only fragments recorded for this container's access string are written,
                        // so a fragment of a nested struct is not repeated at the top level.
                        if (string.Equals(fragment.ContainerKey, accessString))
                            {
                            writer.WriteWhitespace(Environment.NewLine);
                            // WriteRaw writes the fragment text unchanged, so it has to be
                            // well-formed XML already.
                            writer.WriteRaw(fragment.XmlFragment);
                            }
                        }

                    writer.WriteWhitespace(Environment.NewLine);
                    }
                }

            if (null != remainingCommentCollection)
                {
                foreach (string comment in remainingCommentCollection)
                    writer.WriteComment(comment);
                }
            }

        private static void WriteSavedComments (XmlWriter writer, XmlCommentContainer commentContainer, string commentKey)
            {
            if (null != commentContainer)
                {
                List<string> commentCollection;
                if (commentContainer.CommentsByElementName.TryGetValue (commentKey, out commentCollection))
                    {
                    foreach (string comment in commentCollection)
                        writer.WriteComment (comment);

                    commentContainer.CommentsByElementName.Remove (commentKey);
                    }
                }
            }

        private string GetFullNameToUseForSchemaReferenceSerialization (IECSchema referencedSchema)
            {
            string fullName = null;
            // A schema with no entry in the map, or no map at all, falls back to its own FullName;
            // a null schema gives a null namespace.
            if (null == ReferenceSchemaOriginalVersionMap || !ReferenceSchemaOriginalVersionMap.TryGetValue (referencedSchema, out fullName))
                {
                fullName = (null == referencedSchema) ? null : referencedSchema.FullName;
                }

            return fullName;
            }

        /// <summary>
        /// Handles adding of a singular property value to the IECInstance being serialized.
        /// </summary>
        /// <param name="writer">The writer to write the serialized property to.</param>
        /// <param name="propValue">A property whose value is to be written to the XML Document</param>
        /// <param name="schema">The ECSchema that contains the root element, either class or custom attribute</param>
        /// <param name="schemaURI">The schema name for the namespace.</param>
        protected virtual void SerializePropertyValue(XmlWriter writer, IECPropertyValue propValue, IECSchema schema, string schemaURI)
            {
            IECProperty property = propValue.Property;

            IECNamedDisplayLabelDefined namedDisplayLabelDefined = property as IECNamedDisplayLabelDefined;

            if (propValue.IsPrimitive)
                {
                if (!propValue.IsNull)
                    {
                    writer.WriteStartElement(property.Name, schemaURI);

                    if (UseReportFormat)
                        {
                        // In report format a property with no defined display label gets an empty
                        // displayLabel attribute rather than a label made from its name.
                        if (null != namedDisplayLabelDefined && !namedDisplayLabelDefined.IsDisplayLabelDefined)
                            writer.WriteAttributeString("displayLabel", string.Empty);    // Empty displayLabel
                        else
						writer.WriteAttributeString("displayLabel", property.DisplayLabel);
                        }

                    // A value that can write its own XML takes over the element content, and the
                    // display string is not used.
                    IXmlSerializable ixs = propValue as IXmlSerializable;
                    if (null != ixs)
                        {
                        ixs.WriteXml(writer);
                        }
                    else
                        {
                        string stringValue = GetDisplayString(propValue);
                        writer.WriteString(stringValue);
                        }

                    writer.WriteEndElement();
                    }
                else if (propValue.IsNull && (SerializeNullProperties))
                    {
                    writer.WriteStartElement(property.Name, schemaURI);
                    // The xsi prefix is declared only if it is not already in scope, so nested nil
                    // elements do not repeat the declaration.
                    if (writer.LookupPrefix(XmlSchemaInstanceUri) == null)
						writer.WriteAttributeString("xmlns", "xsi", null, XmlSchemaInstanceUri);
                    writer.WriteAttributeString(NilAttributeName, XmlSchemaInstanceUri, "true");
                    writer.WriteEndElement();
                    }
                }
            else if (propValue.IsStruct)
                {
                writer.WriteStartElement(property.Name, schemaURI);

                // serialize all the children of this container.
                this.SerializeValueContainer(writer, propValue.ContainedValues, schema);

                // close the element
                writer.WriteEndElement();
                }
            else if (propValue.IsArray)
                {
                IECArrayValue arrayVal = propValue as IECArrayValue;
                // Only an empty IECArrayValue is skipped; a value that is not an IECArrayValue is
                // always written.
                if ((null != arrayVal) && (0 == arrayVal.Count) && !SerializeEmptyArrayProperties)
                    return;

                writer.WriteStartElement(property.Name, schemaURI);

                if (UseReportFormat)
                    {
                    if (null != namedDisplayLabelDefined && !namedDisplayLabelDefined.IsDisplayLabelDefined)
                        writer.WriteAttributeString("displayLabel", string.Empty);    // Empty displayLabel
                    else
					writer.WriteAttributeString("displayLabel", property.DisplayLabel);
                    }

                IECValueContainer arrayMembers = propValue.ContainedValues;

                // declare the xsi namespace once on the array element if any member is null
                if (writer.LookupPrefix(XmlSchemaInstanceUri) == null)
                    {
                    foreach (IECPropertyValue memberVal in arrayMembers)
                        {
                        if (memberVal.IsNull)
                            {
                            writer.WriteAttributeString("xmlns", "xsi", null, XmlSchemaInstanceUri);
                            break;
                            }
                        }
                    }

                foreach (IECPropertyValue memberVal in arrayMembers)
                    {
                    // Members that are neither primitive nor struct are skipped without any
                    // output.
                    if (memberVal.IsPrimitive || memberVal.IsStruct)
                        {
                        // Each member element is named after its type, not after the property.
                        writer.WriteStartElement(memberVal.Type.Name, schemaURI);
                        if (memberVal.IsNull)
                            {
                            writer.WriteAttributeString(NilAttributeName, XmlSchemaInstanceUri, "true");
                            }
                        else if (memberVal.IsPrimitive)
                            {
                            // Array members always use the XML string value, even in report
                            // format.
                            writer.WriteValue(memberVal.XmlStringValue);
                            }
                        else if (memberVal.IsStruct)
                            {
                            SerializeValueContainer(writer, memberVal.ContainedValues, schema);
                            }

                        writer.WriteEndElement();
                        }
                    }

                writer.WriteEndElement();
                }
            }
        #endregion
        }
    }
