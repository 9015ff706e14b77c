using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.XML
{
    /// <summary>
    /// An ECInstance reader capable of deserializing EC Instances from XML
    /// </summary>
    public class ECInstanceXmlReader
        {
        internal const string INSTANCEID_ATTRIBUTE = "instanceID";
        internal const string SOURCECLASS_ATTRIBUTE = "sourceClass";
        internal const string SOURCEINSTANCEID_ATTRIBUTE = "sourceInstanceID";
        internal const string TARGETCLASS_ATTRIBUTE = "targetClass";
        internal const string TARGETINSTANCEID_ATTRIBUTE = "targetInstanceID";
        internal const string XSI_NAMESPACE = "http://www.w3.org/2001/XMLSchema-instance";
        internal const string XSI_NAMESPACE_PREFIX = "xsi";
        internal const string XSI_NIL_ATTRIBUTE = "nil";

        IECSchema m_schema;
        LocateInstanceDelegate m_locateInstance;
        bool m_doingLegacyStructDeserialization = false;

        public LocateInstanceDelegate LocateInstance { get { return m_locateInstance; } set { m_locateInstance = value; } }

        IDictionary<IECClass, IDictionary<string, IECProperty>> m_propertiesByClass = new Dictionary<IECClass, IDictionary<string, IECProperty>>();

        /// <summary>
        /// Creates an instance of the ECInstanceXMLReader using the specified schema.
        /// </summary>
        /// <param name="schema">Schema that contains the definitions for the deserialized classes</param>
        public ECInstanceXmlReader(IECSchema schema)
            {
            if (schema == null)
                {
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "schema");
                }
            m_schema = schema;
            LocateInstance = CreateEmptyRelatedInstance;
            }

        public ECInstanceXmlReader()
            {
            LocateInstance = CreateEmptyRelatedInstance;
            }

        /// <summary>
        /// Gets or sets an optional schema context that will be used when locating schemas referenced in the XML.
        /// </summary>
        public object SchemaContext { get; set; }

        private IDictionary<string, IECProperty> GetPropertiesOfClass(IECClass classDefinition)
            {
            IDictionary<string, IECProperty> propertiesByName;
            if (!m_propertiesByClass.TryGetValue(classDefinition, out propertiesByName))
                {
                propertiesByName = new Dictionary<string, IECProperty>();
                foreach (IECProperty prop in classDefinition)
                {
                    propertiesByName.Add(prop.Name, prop);
                }
                m_propertiesByClass[classDefinition] = propertiesByName;
                }
            return propertiesByName;
            }

        /// <summary>
        /// Extracts values from the given XmlData and puts them in the named property container.
        /// </summary>
        /// <param name="propertyValueContainer">Container that will contain the values</param>
        /// <param name="classDefinition">The detected class definition for the XmlData.  This should be returned from the FindSchemaAndClass method.</param>
        /// <param name="xmlData">XmlData of the serialized structure or class.</param>
        protected virtual void PopulatePropertiesFromXml(IECNamedValueContainer propertyValueContainer, IECClass classDefinition, XmlElement xmlData)
            {
            if (propertyValueContainer == null)
                {
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "propertyValueContainer");
                }
            if (classDefinition == null)
                {
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "classDefinition");
                }
            if (xmlData == null)
                {
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "xmlData");
                }

            XmlCommentContainer comments = null;
            List<string> commentsList = new List<string>();
            UnknownXmlFragmentList unknownFragments = null;

            IECInstance containingInstance = null;

            // Legacy struct reading keeps no unknown fragments or comments, so comments and
            // unknownFragments stay null and are never touched while this flag is set.
            if (!m_doingLegacyStructDeserialization)
                {
                // When no containing instance is found, comments and unknownFragments also stay
                // null; the branches that use them are only reached when one is present.
                containingInstance = UnknownPropertyAccessor.GetContainingInstance(propertyValueContainer);
                
                if (null != containingInstance)
                    {
                    if (!NamedValueAccessor<UnknownPropertyAccessor, UnknownXmlFragmentList>.TryGetFrom(containingInstance, out unknownFragments))
                        {
                        unknownFragments = new UnknownXmlFragmentList();
                        }

                    if (!NamedValueAccessor<XmlCommentAccessor, XmlCommentContainer>.TryGetFrom(containingInstance, out comments))
                        {
                        comments = new XmlCommentContainer();
                        }
                    }           
                }

            string lastNodeName = "InsideElementStart";
            // Keys are prefixed with the container's access string only for nested containers; the
            // instance itself uses an empty prefix, giving keys such as ".Name".
            string propertyValueAccessString = "";
            if (containingInstance != null
                && !object.ReferenceEquals(containingInstance, propertyValueContainer))
                {
                propertyValueAccessString = ((IECPropertyValue) propertyValueContainer).AccessString;
                }

            IDictionary<string, IECProperty> propertiesByName = GetPropertiesOfClass(classDefinition);

            foreach (XmlNode childNode in xmlData)
                {
                string currentNodeName = childNode.LocalName;
                IECProperty currentProperty = null;
                // A child is read as a property only if its name matches a property of the class
                // and it shares the parent element's namespace; anything else is kept as an
                // unknown fragment or comment.
                if (propertiesByName.TryGetValue(currentNodeName, out currentProperty)
                    && childNode.NamespaceURI == xmlData.NamespaceURI)
                    {
                    // Comments seen since the previous property are stored under the name of the
                    // node they followed, e.g. ".Width" or ".InsideElementStart" for ones before
                    // the first property, so a later save can put them back in place.
                    SaveXmlComments(comments, propertyValueAccessString + "." + lastNodeName, ref commentsList);
                    lastNodeName = currentNodeName;
                    ReadPropertyFromXml(propertyValueContainer, childNode, currentNodeName, currentProperty);
                    }
                else
                    {
                    if (m_doingLegacyStructDeserialization || null == containingInstance)
                        {
                        // Do nothing, this just means there was some extraneous node in the Xml
                        }
                    else if (XmlNodeType.Comment == childNode.NodeType)
                        {
                        commentsList.Add(childNode.Value);
                        }
                    else
                        {
                        // Pending comments are attached to the unknown node's name before the
                        // fragment is recorded, so they stay ordered with it.
                        SaveXmlComments(comments, propertyValueAccessString + "." + currentNodeName, ref commentsList);
                        unknownFragments.List.Add(UnknownXmlFragment.CreatePropertyValueFragment(propertyValueAccessString, childNode.OuterXml));
                        }
                    }
                }

            // Comments after the last child are kept under the ".InsideElementEnd" key so they go
            // back before the closing tag.
            SaveXmlComments(comments, propertyValueAccessString + ".InsideElementEnd", ref commentsList);

            // Stored lists are removed first and set again only when non-empty, so an instance
            // never holds an empty fragment list or comment container.
            if (!m_doingLegacyStructDeserialization && null != containingInstance)
                {
                NamedValueAccessor<UnknownPropertyAccessor, UnknownXmlFragmentList>.RemoveFrom(containingInstance);
                if (unknownFragments.List.Count > 0)
                    {
                    NamedValueAccessor<UnknownPropertyAccessor, UnknownXmlFragmentList>.SetIn(containingInstance, unknownFragments);
                    }
                NamedValueAccessor<XmlCommentAccessor, XmlCommentContainer>.RemoveFrom(containingInstance);
                if (comments.CommentsByElementName.Count > 0)
                    {
                    NamedValueAccessor<XmlCommentAccessor, XmlCommentContainer>.SetIn(containingInstance, comments);
                    }
                
                }
            }

        /// <summary>
        /// Hands the pending list to the container under the key and starts a fresh list, so the
        /// stored list is never changed afterwards; an empty pending list writes nothing.
        /// </summary>
        private static void SaveXmlComments(XmlCommentContainer commentContainer, string key, ref List<string> comments)
        {
            if (comments.Count > 0)
                {
                commentContainer[key] = comments;
                comments = new List<string>();
                }
        }

        /// <summary>
        /// Reads from the XML structure representing the property and sets the value of the property in the native Xml Representation
        /// </summary>
        /// <param name="propertyValueContainer">Container of the values, must implement INameValueCollection</param>
        /// <param name="currentPropertyNode">XML element used to parse the native data in the propertyValueContainer</param>
        /// <param name="currentNodeName">XML element name for the property</param>
        /// <param name="currentProperty">ECProperty read from the schema locator</param>
        private void ReadPropertyFromXml(IECNamedValueContainer propertyValueContainer, XmlNode currentPropertyNode, string currentNodeName, IECProperty currentProperty)
            {
            // Interning gives repeated property names one shared string across large documents.
            string currentName = string.Intern(currentNodeName);//saves quite abit of memory on large serializations.
            IECPropertyValue currentValue = propertyValueContainer[currentName];//Retrieve the proper IECPropertyValue.
            if (currentValue != null)
                {
                if (currentValue.IsPrimitive)
                    {
                    //primitive element where no children of type element are present.
                    IECPrimitiveType memberProperty = (IECPrimitiveType)currentValue.Type;

                    try
                        {
                        // Values that read their own XML get a reader on the first child node, not
                        // on the property element.
                        if (currentValue is IXmlSerializable && currentPropertyNode.FirstChild != null)
                            {
                            using (XmlNodeReader reader = new XmlNodeReader(currentPropertyNode.FirstChild))
                                {
                                ((IXmlSerializable)currentValue).ReadXml(reader);
                                }
                            }
                        else
                            {
                            XmlElement currentPropertyNodeElement = currentPropertyNode as XmlElement;

                            // xsi:nil="true", compared without regard to case, makes the value
                            // null instead of reading the text.
                            if(null != currentPropertyNodeElement
                                && StringComparer.OrdinalIgnoreCase.Equals(currentPropertyNodeElement.GetAttribute(XSI_NIL_ATTRIBUTE, XSI_NAMESPACE), "true"))
                                {
                                currentValue.SetToNull();
                                }
                            else
                                {
                                string value = currentPropertyNode.InnerText;
                                // Empty text leaves a non-string value unchanged; an empty string
                                // is still stored for string properties.
                                if ((value == null || value.Length == 0) && memberProperty.NativeCLRType != typeof(string))
                                    {
                                    //Exit if value is empty and the type is not a type of string.
                                    return;
                                    }
                                if (memberProperty.NativeCLRType == typeof(string))
                                    {
                                    //intern the Strings if they are strings, this saves a lot of memory on serializations that are long strings.
                                    value = string.Intern(value);
                                    }
                                if (currentValue is CalculatedECStringValue)
                                    {
                                    (currentValue as CalculatedECStringValue).SetInternalStringValue(value);
                                    }
                                else
                                    {
                                    currentValue.XmlStringValue = value;
                                    }
                                }
                            }
                        }
                    catch (ECObjectsException)
                        {
                        throw;
                        }
                    catch (Exception ex)
                        {
                        string unformattedString = ECObjects.GetLocalizedString("FailedToSetValueForProperty");
                        string message = string.Format(CultureInfo.CurrentCulture, unformattedString, currentProperty.Name); 
                        throw new ApplicationException(message, ex);
                        }
                    }
                else
                    {
                    //compound property
                    if (currentValue.IsStruct)
                        {
                        // The struct's values belong to the parent, so filling them in place needs
                        // no write back.
                        IECNamedValueContainer structValue = (IECNamedValueContainer) currentValue.ContainedValues;
                        //Recursively populate the struct.
                        PopulatePropertiesFromXml(structValue, (IECClass)currentProperty.Type, (XmlElement)currentPropertyNode);

                        //structValue is a reference type and was something in the parent struct's ShadowInstance. As such, we need not call SetValue to update it.
                        }
                    else if (currentValue.IsArray)
                        {
                        //Array Logic
                        IECArrayValue arrayValue = (IECArrayValue)currentValue.ContainedValues;
                        IECArrayType currentValueType = (IECArrayType)arrayValue.Property.Type;
                        IECType elementType = currentValueType.ElementType;
                        // count is the index of the next primitive array member; only element
                        // children are counted, so text and comments between items do not shift
                        // it.
                        int count = 0;
                        foreach (XmlNode childNode in currentPropertyNode)
                            {
                            XmlElement currentPropertyNodeElement = childNode as XmlElement;
                            if (null != currentPropertyNodeElement)
                                {
                                if (elementType is IECPrimitiveType)
                                    {
                                    //Array of primitives, use IECArrayProperty methods to set the data from the native CLR representation
                                    IECPropertyValue currentArrayMemberValue = arrayValue[count];

                                    if (StringComparer.OrdinalIgnoreCase.Equals(currentPropertyNodeElement.GetAttribute(XSI_NIL_ATTRIBUTE, XSI_NAMESPACE), "true"))
                                        {
                                        currentArrayMemberValue.SetToNull();
                                        }
                                    else
                                        {
                                        currentArrayMemberValue.XmlStringValue = currentPropertyNodeElement.InnerText;
                                        }
                                    count++;
                                    }
                                else if (elementType is IECClass)
                                    {
                                    //Array of complex types, use IECArrayProperty methods to set the data from the XML
                                    IECStructArrayValue structArrayMember = (IECStructArrayValue)currentValue;

                                    // Each element adds a new struct member named after the
                                    // element, even when it is then set to null.
                                    IECStructValue arrayStructInstanceMember = structArrayMember.Add(childNode.Name);

                                    if (StringComparer.OrdinalIgnoreCase.Equals(currentPropertyNodeElement.GetAttribute(XSI_NIL_ATTRIBUTE, XSI_NAMESPACE), "true"))
                                        {
                                        arrayStructInstanceMember.SetToNull();
                                        }
                                    else
                                        {
                                        IECNamedValueContainer currentArrayMemberValueContainer = (IECNamedValueContainer)arrayStructInstanceMember.ContainedValues;
                                        PopulatePropertiesFromXml(currentArrayMemberValueContainer, (IECClass)arrayStructInstanceMember.Type, currentPropertyNodeElement);
                                        }

                                    count++;

                                    }
                                }
                            }
                        }
                    else
                        {
                        //Currently we don't support going beyond Arrays and Structs.
                        string unformattedString = ECObjects.GetLocalizedString("UnknownDataTypeForProperty");
                        string message = string.Format(CultureInfo.CurrentCulture, unformattedString, currentProperty.Name);     //throw an exception
                        throw Bentley.Exceptions.ThrowingPolicy.Apply(new ECObjectsException(message));
                        }
                    }
                }
            }

        /// <summary>
        /// Uses the schema given to the constructor, or else finds the latest compatible schema for
        /// the root element's namespace; the root element's local name is the class name.
        /// </summary>
        private IECClass FindSchemaAndClass(out IECSchema schema, XmlDocument doc)
            {
            schema = m_schema;
            if (schema == null)
                {
                schema = ECObjects.LocateSchema(doc.DocumentElement.NamespaceURI, SchemaMatchType.LatestCompatible, null, SchemaContext != null ? SchemaContext : this);
                if (schema == null)
                    {
                    throw new ECObjectsException.SchemaNotFound(doc.DocumentElement.NamespaceURI);
                    }
                }

            // Validate the element name against what's allowed in a schema
            string className = doc.DocumentElement.LocalName;
            // The class name comes from the document, so it is checked against the naming rules
            // before lookup.
            ECNameValidation.Validate(className);

            IECClass classDefinition = schema.GetClass(className);
            if (classDefinition == null)
                {
                    throw new ECObjectsException.ClassNotFound(doc.DocumentElement.LocalName, schema.FullName);
                }
            return classDefinition;
            }

        private XmlDocument DocFromString(string xmlString)
            {
            if (xmlString == null)
                {
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "xmlString");
                }
            // An XmlResolver of null stops loading from resolving external resources such as DTDs
            // or entities.
            TextReader reader = new StringReader(xmlString);
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(reader);
            reader.Close();
            return doc;
            }

        private XmlDocument DocFromStream(Stream serializationStream)
            {
            if (serializationStream == null)
                {
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "serializationStream");
                }
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(serializationStream);
            return doc;
            }

        /// <summary>
        /// Deserializes the given Xml into an IECInstance.
        /// </summary>
        /// <param name="xmlString">String containing serialized Xml representing an ECInstance</param>
        /// <returns>ECInstance deserialized from Xml</returns>
        public IECInstance Deserialize(string xmlString)
            {
            return Deserialize(DocFromString(xmlString), null);
            }

        /// <summary>
        /// Deserializes the given Xml into an IECInstance
        /// </summary>
        /// <param name="serializationStream">Stream containing serialized Xml representing an ECInstance</param>
        /// <returns>ECInstance deserialized from Xml</returns>
        public IECInstance Deserialize(Stream serializationStream)
            {
            return Deserialize(DocFromStream(serializationStream), null);
            }

        /// <summary>
        /// Deserializes the given Xml into an IECInstance
        /// </summary>
        /// <param name="serializationStream">Stream containing serialized Xml representing an ECInstance</param>
        /// <param name="createInstanceDelegate">Delegate that is called when an IECInstance needs to be created</param>
        public IECInstance Deserialize(Stream serializationStream, CreateInstanceDelegate createInstanceDelegate)
            {
            return Deserialize(DocFromStream(serializationStream), createInstanceDelegate);
            }

        /// <summary>
        /// Order matters: the related instances are linked before the properties are read, and the
        /// instanceID attribute is applied after them.
        /// </summary>
        private IECInstance Deserialize(XmlDocument doc, CreateInstanceDelegate createInstanceDelegate)
            {
            IECSchema schema;
            IECClass classDefinition = FindSchemaAndClass(out schema, doc);

            IECInstance specializedType = null;
            if (createInstanceDelegate != null)
                {
                specializedType = createInstanceDelegate(classDefinition);
                }
            else
                {
                specializedType = classDefinition.CreateInstance();
                }

            // If this is a relationship and a LocateInstance property is set, use it to find or create the source & target instances
            if (classDefinition is IECRelationshipClass)
                {
                IECRelationshipInstance specializedInstance = specializedType as IECRelationshipInstance;
                // The root element should have attributes for sourceClass, sourceInstanceID, targetClass, targetInstanceID
                // Check for existence of those attributes first, because finding or creating the related instances relies on those values
                string[] expectedAttributes = new string[] { SOURCECLASS_ATTRIBUTE, SOURCEINSTANCEID_ATTRIBUTE, TARGETCLASS_ATTRIBUTE, TARGETINSTANCEID_ATTRIBUTE };
                // All four related-instance attributes are checked before any lookup, so a missing
                // one fails before LocateInstance is called.
                foreach (string attribute in expectedAttributes)
                    {
                    if (!doc.DocumentElement.HasAttribute(attribute))
                        {
                        throw new ECObjectsException("Element '" + doc.DocumentElement.LocalName + "' is missing required attribute '" + attribute + "'");
                        }
                    }

                IECInstance instance = LocateInstance(schema, doc.DocumentElement.Attributes[SOURCECLASS_ATTRIBUTE].Value, doc.DocumentElement.Attributes[SOURCEINSTANCEID_ATTRIBUTE].Value, createInstanceDelegate);
                // A LocateInstance delegate that returns null falls back to an empty related
                // instance with the given class and id.
                if (instance == null)
                    {
                    // The method didn't produce an instance, so create an empty one
                    instance = CreateEmptyRelatedInstance(schema, doc.DocumentElement.Attributes[SOURCECLASS_ATTRIBUTE].Value, doc.DocumentElement.Attributes[SOURCEINSTANCEID_ATTRIBUTE].Value, createInstanceDelegate);
                    }
                specializedInstance.Source = instance;

                instance = LocateInstance(schema, doc.DocumentElement.Attributes[TARGETCLASS_ATTRIBUTE].Value, doc.DocumentElement.Attributes[TARGETINSTANCEID_ATTRIBUTE].Value, createInstanceDelegate);
                if (instance == null)
                    {
                    // The method didn't produce an instance, so create an empty one
                    instance = CreateEmptyRelatedInstance(schema, doc.DocumentElement.Attributes[TARGETCLASS_ATTRIBUTE].Value, doc.DocumentElement.Attributes[TARGETINSTANCEID_ATTRIBUTE].Value, createInstanceDelegate);
                    }
                specializedInstance.Target = instance;
                }

            DeserializeContainer(specializedType, classDefinition, doc);

            XmlNode instanceIDNode = doc.DocumentElement.Attributes[INSTANCEID_ATTRIBUTE];
            if (instanceIDNode != null)
                {
                specializedType.InstanceId = instanceIDNode.Value;
                }

            // TrimToSize runs once reading is done, when no more values will be added.
            IECTrimToSize trimableInstance = specializedType as IECTrimToSize;
            if (trimableInstance != null)
            {
                trimableInstance.TrimToSize();
            }

            return specializedType;
            }

        /// <summary>
        /// Populates all properties in the passed-in class definition from the Xml doc
        /// </summary>
        /// <param name="container">The container of the properties to populate</param>
        /// <param name="classDefinition">The class definition for the container</param>
        /// <param name="doc">The xml deserialization data</param>
        private void DeserializeContainer(IECNamedValueContainer container, IECClass classDefinition, XmlDocument doc)
            {
            try
                {
                PopulatePropertiesFromXml(container, classDefinition, doc.DocumentElement);
                }
            catch (Exception ex)
                {
                string displayString;
                ECObjectsException exception = ex as ECObjectsException;
                if (null != exception)
                    {
                    displayString = string.Format(CultureInfo.CurrentCulture, "{0}\n{1}", exception.Message, doc.DocumentElement.OuterXml);
                    }
                else
                    {
                    displayString = doc.DocumentElement.OuterXml;
                    }
                string temp = ECObjects.GetLocalizedString("DeserializationOfPropertiesFailed");
                throw new ApplicationException(string.Format(temp, displayString), ex);
                }
            }

        private IECInstance CreateEmptyRelatedInstance(IECSchema relationshipSchema, string fullClassName, string instanceId, CreateInstanceDelegate createInstanceDelegate)
            {
            return ECRelationshipUtility.CreateEmptyRelatedInstance(relationshipSchema, fullClassName, instanceId, SchemaContext != null ? SchemaContext : this, createInstanceDelegate);
            }

        /// <summary>
        /// Deserializes the given Xml into an IECStructValue.
        /// </summary>
        /// <param name="xmlString">String containing serialized Xml representing an IECStructValue</param>
        /// <returns>IECStructValue deserialized from Xml</returns>
        public IECStructValue DeserializeStruct(string xmlString)
            {
            return DeserializeStruct(DocFromString(xmlString));
            }

        /// <summary>
        /// Deserializes the given stream into an IECStructValue
        /// </summary>
        /// <param name="serializationStream">Stream containing serialized Xml representing an IECStructValue</param>
        /// <returns>IECStructValue deserialized from Xml</returns>
        public IECStructValue DeserializeStruct(Stream serializationStream)
            {
            return DeserializeStruct(DocFromStream(serializationStream));
            }

        private IECStructValue DeserializeStruct(XmlDocument doc)
            {
            IECSchema schema;
            IECClass classDefinition = FindSchemaAndClass(out schema, doc);

            IECStructValue returnValue;
            // The exact ECClass type uses the static factory; subclasses and other IECClass kinds
            // create their own values.
            if (classDefinition is ECClass)
                {
                if (classDefinition.GetType() == typeof(ECClass))
                    {
                    returnValue = ECClass.CreateValue(null, null, classDefinition) as IECStructValue;
                    }
                else
                    {
                    returnValue = classDefinition.CreateValue(null, null) as IECStructValue;
                    }
                }
            else
                {
                returnValue = new ECStructValue(null, null, -1, classDefinition);
                }

            // The flag is reset in finally so a failed struct read does not leave the reader in
            // legacy mode for later calls.
            m_doingLegacyStructDeserialization = true;
            try
                {
                DeserializeContainer(returnValue, classDefinition, doc);
                }
            finally
                {
                m_doingLegacyStructDeserialization = false;
                }

            return returnValue;
            }
        }
}
