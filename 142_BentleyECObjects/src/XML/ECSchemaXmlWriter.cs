/*
 * Writes an in-memory EC schema as schema XML through an XmlWriter the caller supplies. Serialize
 * sets up per-call state: the schema's classes sorted by name, a record of class names already
 * written, and a prefix for each referenced schema. It then writes the root element and the schema
 * references, and passes every class to SerializeClass. SerializeClass first writes, recursively,
 * the classes a class depends on, so each class element comes before the elements that use it.
 * Comments and unexpected attributes stored on the schema objects are written back under string
 * keys, and unrecognized custom attribute XML fragments are written back raw.
 */
using System;
using System.Xml;
using System.Resources;
using System.Globalization;
using System.Collections.Generic;
using System.Collections;
using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;
using Bentley.Exceptions;
using Bentley.Geometry;

namespace Bentley.ECObjects.XML
    {
    /// <summary>
    /// Keeps per-call state in fields that Serialize fills and its finally block clears, so one
    /// instance handles one Serialize call at a time.
    /// </summary>
    public class ECSchemaXmlWriter
        {
        /// <summary>
        /// The schema's classes, sorted by name; Serialize writes the classes in this order.
        /// </summary>
        private IECClass[]                                      m_classes;
        private IECSchema                                       m_schema;        
        /// <summary>
        /// Names of the classes written during the current call. SerializeClass uses it to write
        /// each name once and to stop recursion. SerializeCustomAttributes uses it to decide
        /// whether an instance's class is available.
        /// </summary>
        private Dictionary<String, IECClass>                    m_alreadySerializedClasses;
        /// <summary>
        /// Prefix for each referenced schema. It stays null when the schema has no references, and
        /// then GetQualifiedClassName throws for any class from another schema.
        /// </summary>
        private Dictionary<IECSchema, String>                   m_referencedSchemaNamespaceMap;
        /// <summary>
        /// Optional map from a referenced schema to the full name written in its reference element,
        /// read from the schema's named values. When a schema has no entry, its own FullName is
        /// used. The map is also handed to each ECInstanceXmlWriter.
        /// </summary>
        private Dictionary<IECSchema, String>                   m_referencedSchemaOriginalVersionMap;
        /// <summary>
        /// Backing field for Unformatted; it is false by default, so output is indented unless a
        /// caller sets the property.
        /// </summary>
        private bool                                            m_unformatted;        

        public ECSchemaXmlWriter ()
            {
            }

        /// <summary>
        /// When false, Serialize sets an XmlTextWriter to four-space indentation. Writers of any
        /// other type keep their own settings.
        /// </summary>
        public bool Unformatted
            {
            get { return m_unformatted; }
            set
                {
                m_unformatted = value;
                }

            }



        /// <summary>
        /// Writes a complete document, including the XML declaration; this is the same as passing
        /// true for writeDocument.
        /// </summary>
        public void Serialize (XmlWriter writer, IECSchema schema)
            {
            Serialize (writer, schema, true);
            }

        /// <summary>
        /// With writeDocument false, WriteStartDocument and WriteEndDocument are skipped, so the
        /// ECSchema element can go into a document the caller has already started. The writer is
        /// flushed but never closed.
        /// </summary>
        public void Serialize (XmlWriter writer, IECSchema schema, bool writeDocument)
            {
            IHaveResources schemaResources = schema as IHaveResources;
            // The original manager is kept in this local so the finally block can put it back even
            // if serialization throws.
            ResourceManager resourceManager = null;
            if (null != schemaResources)
                {
                // Turn off resource manager for Xml Serialization
                resourceManager = schemaResources.ResourceManager;
                schemaResources.ResourceManager = null;
                }
            try
                {
                // A fresh dictionary each call means classes written by an earlier call are
                // written again.
                m_alreadySerializedClasses = new Dictionary<String, IECClass>();
                m_schema    = schema;
                m_classes   = schema.GetClasses ();
                
                // Ensures that creating a schema XML is consistent
                // by default, even for a schema that is in memory only
                Array.Sort(m_classes, new ClassNameComparer());
                
                if (false == Unformatted)
                    {
                    XmlTextWriter xmlTextWriter = writer as XmlTextWriter;
                    if (null != xmlTextWriter)
                        {
                        xmlTextWriter.Indentation = 4;
                        xmlTextWriter.IndentChar = ' ';
                        xmlTextWriter.Formatting = Formatting.Indented;
                        }
                    }
                if (true == writeDocument)
                    {
                    writer.WriteStartDocument();
                    }

                // Stored comments are looked up by position keys: "BeforeElement" before the start
                // tag, "InsideElementEnd" before the end tag and "AfterElement" after it. The same
                // scheme recurs for classes, properties and custom attribute blocks.
                ECSchemaXmlWriter.WriteSavedComments(m_schema, "BeforeElement", writer);

                // The name is validated after this start tag has been written, so an invalid
                // schema name throws with the element already partly written.
                writer.WriteStartElement("ECSchema", "http://www.bentley.com/schemas/Bentley.ECXML.2.0");

                // Validate Schema Name is XML Valid.
                ECNameValidation.Validate(schema.Name);

                writer.WriteAttributeString ("schemaName", schema.Name); 
            
                // Optional attributes are written only when they are non-empty, so a null value
                // and an empty value produce the same XML.
                if ((null != schema.NamespacePrefix) && (String.Empty != schema.NamespacePrefix))
                    {
                    writer.WriteAttributeString ("nameSpacePrefix", schema.NamespacePrefix); 
                    }
            
                // The version is written as "major.minor" using the invariant culture; for
                // example, major 1 and minor 5 give "1.5".
                writer.WriteAttributeString ("version", String.Format((IFormatProvider)CultureInfo.InvariantCulture, "{0}.{1}", schema.VersionMajor, schema.VersionMinor)); 
                if ((null != schema.Description) && (String.Empty != schema.Description))
                    {
                    writer.WriteAttributeString ("description", schema.Description); 
                    }

                IECNamedDisplayLabelDefined schemaDefinedDisplayLabel = schema as IECNamedDisplayLabelDefined;
                // The label is considered when the object does not report whether a label was
                // defined, or reports that one was. It is then written only if it differs from the
                // name; for example, label "Pipe" on a schema named "Pipe" is left out.
                if (null == schemaDefinedDisplayLabel || schemaDefinedDisplayLabel.IsDisplayLabelDefined)
                    {
                    if ((null != schema.DisplayLabel) && (String.Empty != schema.DisplayLabel) && (!schema.DisplayLabel.Equals(schema.Name)))
                        {
                        writer.WriteAttributeString ("displayLabel", schema.DisplayLabel); 
                        }
                    }                

                // Stored attributes are written here, while the start tag is still open, because
                // no attribute can be added after the first child element.
                ECSchemaXmlWriter.WriteSavedAttributes(m_schema, "ECSchema", writer);

                // The field may stay unset; every later read checks it for null before use.
                NamedValueAccessor<SchemaReferenceOriginalVersionMapAccessor, Dictionary<IECSchema, String>>.TryGetFrom(m_schema, out m_referencedSchemaOriginalVersionMap);

                // References are written first, so m_referencedSchemaNamespaceMap exists before
                // any class or custom attribute needs a prefix.
                SerializeSchemaReferences(writer);
                // The classes of the schema's own custom attributes are written as ECClass
                // elements before the ECCustomAttributes block. This matters because
                // SerializeCustomAttributes writes an instance only if its class name is already
                // recorded or its schema has a prefix.
                SerializeCustomAttributeDependencies (writer, m_schema);

                SerializeCustomAttributes (writer, m_schema, m_schema);

                // Classes already written as dependencies of earlier classes are skipped by the
                // name check in SerializeClass.
                foreach (IECClass classObject in m_classes) 
                    {
                    SerializeClass (writer, classObject);
                    }

                ECSchemaXmlWriter.WriteSavedComments(m_schema, "InsideElementEnd", writer);

                writer.WriteEndElement ();

                ECSchemaXmlWriter.WriteSavedComments(m_schema, "AfterElement", writer);
                
                if (true == writeDocument)
                    {
                    writer.WriteEndDocument();
                    }
                writer.Flush();
                }
            finally
                {
                // Per-call state is cleared here, so one writer instance can serialize several
                // schemas one after another but not two at once. The reference prefix map is
                // cleared as well, so a later schema without references starts with no prefixes.
                m_schema = null;
                m_referencedSchemaNamespaceMap = null;
                m_classes = null;
                m_alreadySerializedClasses = null;
                // Reset resource manager if there is one.
                if (null != resourceManager)
                    {
                    // The resource manager is restored only if one was detached; schemas without
                    // IHaveResources are left untouched.
                    schemaResources.ResourceManager = resourceManager;
                    }
                }
            }

        #region Class Serialzation

        /// <summary>
        /// Bundles the class whose base classes are being listed with the writer, because the
        /// traversal callback receives a single object argument.
        /// </summary>
        private class ClassAndWriter
            {
            public IECClass      OriginClass;
            public XmlWriter     Writer;
            
            public ClassAndWriter(IECClass originClass, XmlWriter writer)
                {
                OriginClass = originClass;
                Writer = writer;
                }
            }
        /// <summary>
        /// Writes each comment stored on the element under commentKey, in list order. If nothing is
        /// stored, or nothing is stored under that key, nothing is written.
        /// </summary>
        private static void WriteSavedComments(IExtendable extendableElement, String commentKey, XmlWriter writer)
            {
            XmlCommentContainer xmlComments;
            if (NamedValueAccessor<XmlCommentAccessor, XmlCommentContainer>.TryGetFrom(extendableElement, out xmlComments))
                {
                List<String> commentsForContainer;
                if (xmlComments.CommentsByElementName.TryGetValue(commentKey, out commentsForContainer))
                    {
                    foreach (String comment in commentsForContainer)
                        {
                        writer.WriteComment(comment);
                        }
                    }
                }
            }

        /// <summary>
        /// Writes the stored name/value pairs for the key as attributes of the element that is
        /// currently open. It must run before that element gets any child content.
        /// </summary>
        private static void WriteSavedAttributes(IExtendable element, String keyForSavedAttributes, XmlWriter writer)
            {
            UnexpectedXmlAttributeContainer attributes;
            if (NamedValueAccessor<UnexpectedXmlAttributeAccessor, UnexpectedXmlAttributeContainer>.TryGetFrom(element, out attributes))
                {
                Dictionary<String, String> keyValuePairs;
                if (attributes.AttributesByElementName.TryGetValue(keyForSavedAttributes, out keyValuePairs))
                    {
                    foreach (KeyValuePair<String, String> kvp in keyValuePairs)
                        {
                        writer.WriteAttributeString(kvp.Key, kvp.Value);
                        }
                    }
                }
            }
        #endregion
        /// <summary>
        /// Serialize out all the references (import statements) to external schemas.
        /// </summary>
        /// <param name="writer">The XmlWriter we are writing this element to.</param>
        private void SerializeSchemaReferences(XmlWriter writer)
            {
            // Add all of the serialized references already in an XML Fragment to the list
            List<IECSchema> referencedSchemas = new List<IECSchema>(m_schema.GetReferencedSchemas());

            // Besides the declared references, schemas named by unknown XML fragments on classes
            // and their properties are added, so those schemas also get a reference element and a
            // prefix.
            foreach (IECClass test in m_schema.GetClasses())
                {
                // Do Extended Data on the class level
                AddXmlFragmentsFromIExtendable(test, ref referencedSchemas);

                foreach (IECProperty prop in test)
                    {
                    AddXmlFragmentsFromIExtendable(prop, ref referencedSchemas);
                    }
                }

            // When there are no references, the map stays null and no ECSchemaReference element is
            // written.
            if (referencedSchemas.Count > 0)
                {
                m_referencedSchemaNamespaceMap = new Dictionary<IECSchema, string>();

                foreach (IECSchema referencedSchema in referencedSchemas)
                    {
                    string referencedSchemaNamespacePrefix = referencedSchema.NamespacePrefix;

                    // Make sure the provided prefix is valid - if not, set it to a default.
                    if (string.IsNullOrEmpty(referencedSchemaNamespacePrefix))
                        {
                        // An empty prefix falls back to "s". The conflict check below may then add
                        // a number to it.
                        referencedSchemaNamespacePrefix = "s";
                        }

                    // Make sure there are no conflicts with the namespaces we're importing.
                    if (m_referencedSchemaNamespaceMap.ContainsValue(referencedSchemaNamespacePrefix))
                        {
                        // NOTE: If we don't find an unused prefix after 500 tries, we'll just use the conflicting name.
                        for (int curNamespacePrefixIdx = 1; curNamespacePrefixIdx < 500; ++curNamespacePrefixIdx)
                            {
                            string testNamespace = String.Format("{0}{1}", referencedSchemaNamespacePrefix, curNamespacePrefixIdx);

                            if (false == m_referencedSchemaNamespaceMap.ContainsValue(testNamespace))
                                {
                                referencedSchemaNamespacePrefix = testNamespace;
                                break;
                                }
                            }
                        }

                    // Dictionary.Add throws ArgumentException if the same schema object appears
                    // twice in the list.
                    m_referencedSchemaNamespaceMap.Add(referencedSchema, referencedSchemaNamespacePrefix);
                    }
                }

         
            if (null != m_referencedSchemaNamespaceMap)
                {
                foreach (KeyValuePair<IECSchema, String> kvp in m_referencedSchemaNamespaceMap)
                    {
                    IECSchema referencedSchema = kvp.Key;
                    String referenceName = null;
                    // The name from the original-version map wins when the map exists and has this
                    // schema; otherwise the schema's current FullName is used.
                    if (null == m_referencedSchemaOriginalVersionMap ||
                        !m_referencedSchemaOriginalVersionMap.TryGetValue(referencedSchema, out referenceName))
                        {
                        referenceName = referencedSchema.FullName;
                        }

                    string name;
                    int readMajor;
                    int readMinor;
                    // ParseFullSchemaName splits the chosen full name into the name and the major
                    // and minor numbers, which are written as separate attributes.
                    ECObjects.ParseFullSchemaName(out name, out readMajor, out readMinor, referenceName);

                    // Stored comments and attributes for a reference are keyed by its prefix. A
                    // renumbered prefix, for example "s1" instead of "s", therefore finds a
                    // different entry.
                    ECSchemaXmlWriter.WriteSavedComments(m_schema, kvp.Value, writer);

                    writer.WriteStartElement ("ECSchemaReference", "http://www.bentley.com/schemas/Bentley.ECXML.2.0");
                    writer.WriteAttributeString ("name", name);
                    writer.WriteAttributeString("version", ECObjects.FormatSchemaVersion(readMajor, readMinor));
                    writer.WriteAttributeString ("prefix", kvp.Value);


                    ECSchemaXmlWriter.WriteSavedAttributes(m_schema, kvp.Value, writer);
                    writer.WriteEndElement();
                    }
                }
            }

        /// <summary>
        /// Adds each fragment's referenced schema, unless it is the schema being written or
        /// ECSchemaHelper.AreEqual finds it already in the list. An element with no stored fragment
        /// list adds nothing.
        /// </summary>
        private void AddXmlFragmentsFromIExtendable(IExtendable extendable, ref List<IECSchema> referencedSchemas)
            {
            UnknownXmlFragmentList extendedData;
            if (NamedValueAccessor<UnknownCustomAttributeAccessor, UnknownXmlFragmentList>.TryGetFrom(extendable, out extendedData))
                {
                foreach (UnknownXmlFragment fragment in extendedData.List)
                    {
                    if (false == ECSchemaHelper.AreEqual(m_schema, fragment.ReferencedSchema) &&
                        false == ContainsSchema(referencedSchemas, fragment.ReferencedSchema))
                        {
                        referencedSchemas.Add(fragment.ReferencedSchema);
                        }
                    }
                }
            }

        /// <summary>
        /// A linear search using ECSchemaHelper.AreEqual, so schemas are matched by that helper
        /// rather than by the list's default equality.
        /// </summary>
        private static bool ContainsSchema(List<IECSchema> referencedSchemas, IECSchema schema)
            {
            foreach (IECSchema test in referencedSchemas)
                {
                if (ECSchemaHelper.AreEqual(test, schema))
                    {
                    return true;
                    }
                }
            return false;
            }

        /// <summary>
        /// Returns the bare name for a class of primarySchema, compared by reference, and otherwise
        /// "prefix:Name", for example "s1:Pipe". It throws SchemaReferenceError when the class's
        /// schema has no prefix.
        /// </summary>
        private String GetQualifiedClassName(IECClass ecClass, IECSchema primarySchema)
            {
            if (ecClass.Schema == primarySchema)
                {
                return ecClass.Name;
                }

            String referencedSchemaPrefix;
            if (null == m_referencedSchemaNamespaceMap || !m_referencedSchemaNamespaceMap.TryGetValue(ecClass.Schema, out referencedSchemaPrefix) || null == referencedSchemaPrefix)
                {
                throw new ECObjectsException.SchemaReferenceError(ecClass, primarySchema);
                }

            return String.Format("{0}:{1}", referencedSchemaPrefix, ecClass.Name);
            }

        #region Class Serialization
        /// <summary>
        /// Serialize out an 'ECClass' element for a given 'ECClass' object in the ECSchema.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="classObject"></param>
        private void SerializeClass(XmlWriter writer, IECClass classObject)
            {
            if (null == classObject)
                {
                return;
                }

            // Classes from other schemas are only referenced and never written as elements here.
            // This check also stops the recursion into base, struct and custom attribute classes
            // from referenced schemas.
            if (classObject.Schema != m_schema)
                {
                return;
                }

            IECClass alreadySerializedClass;
            // The same object seen again returns silently. A different object with an already
            // written name is logged as a warning and not written, so the first class reached
            // under a name is the one that appears.
            if (m_alreadySerializedClasses.TryGetValue(classObject.Name, out alreadySerializedClass))
                {
                if (Object.ReferenceEquals(classObject, alreadySerializedClass))
                    {
                    return;
                    }
                ECObjects.Logger.warning(String.Format(ECObjects.GetLocalizedString("DuplicateClassInSchema"), classObject.Name));
                return;
                }
            // The name is recorded before the dependency recursion below, so a cycle, such as a
            // struct property whose type is its own class, ends at the check above instead of
            // recursing without end.
            m_alreadySerializedClasses.Add (classObject.Name, classObject);

            // Validate that class Name is XML Valid
            ECNameValidation.Validate(classObject.Name);
            
            IECRelationshipClass relationship = classObject as IECRelationshipClass;
            // A domain relationship class needs at least one class on each end. Otherwise the
            // exception returned by ThrowingPolicy.Apply is thrown, which aborts the whole
            // Serialize call.
            if (null != relationship && relationship.IsDomainClass)
                {
                if (relationship.Source.GetClassCount() == 0 ||
                    relationship.Target.GetClassCount() == 0)
                    {
                    throw ThrowingPolicy.Apply(new ECObjectsException.RelationshipConstraintsMissing(relationship.Name));
                    }
                }
                
            // Serializing the baseclasses of the class before we serialize the actual class out.
            if (null != classObject.BaseClasses)
                {
                // Dependencies are written before this class's start tag, so they become sibling
                // elements that come first, not nested content. For example, C deriving from B
                // with a struct property of type S is written in the order B, S, C, if neither B
                // nor S was written earlier.
                foreach (IECClass baseObject in classObject.BaseClasses) 
                    {
                    SerializeClass (writer, baseObject);
                    }
                }

            // Serializing the property dependencies
            SerializePropertyDependencies(writer, classObject);
            SerializeCustomAttributeDependencies(writer, classObject);

            if (null != relationship)
                {
                SerializeConstraintDependencies(writer, relationship);
                }

            XmlWriter xmlWriter = writer;
            ECSchemaXmlWriter.WriteSavedComments(classObject, "BeforeElement", xmlWriter);    

            if (null != relationship)
                {
                xmlWriter.WriteStartElement("ECRelationshipClass", "http://www.bentley.com/schemas/Bentley.ECXML.2.0");
                }
            else
                {
                xmlWriter.WriteStartElement("ECClass", "http://www.bentley.com/schemas/Bentley.ECXML.2.0");
                }
                
            // typeName holds the bare class name, and the element name tells relationship classes
            // apart.
            xmlWriter.WriteAttributeString("typeName", classObject.Name); 
            if ((null != classObject.Description) && (String.Empty != classObject.Description))
                {
                xmlWriter.WriteAttributeString("description", classObject.Description); 
                }
            
            IECNamedDisplayLabelDefined classDefinedDisplayLabel = classObject as IECNamedDisplayLabelDefined;
            if (null == classDefinedDisplayLabel || classDefinedDisplayLabel.IsDisplayLabelDefined)
                {
                if ((null != classObject.DisplayLabel) && (String.Empty != classObject.DisplayLabel) && (!classObject.DisplayLabel.Equals(classObject.Name)))
                    {
                    xmlWriter.WriteAttributeString("displayLabel", classObject.DisplayLabel); 
                    }
                }                

            // isStruct and isCustomAttributeClass appear only when true, while isDomainClass is
            // always written; Boolean.ToString gives "True" or "False".
            if (classObject.IsStruct)
                {
                xmlWriter.WriteAttributeString("isStruct", classObject.IsStruct.ToString());
                }

            xmlWriter.WriteAttributeString("isDomainClass", classObject.IsDomainClass.ToString());
            if (classObject.IsCustomAttribute)
                {
                xmlWriter.WriteAttributeString("isCustomAttributeClass", classObject.IsCustomAttribute.ToString());
                }

            if (null != relationship)
                {
                xmlWriter.WriteAttributeString("strength", StrengthToString(relationship.Strength));
                xmlWriter.WriteAttributeString("strengthDirection", StrengthDirectionToString(relationship.StrengthDirection));
                }

            // Stored attributes are written while the start tag is still open, before any
            // BaseClass child.
            ECSchemaXmlWriter.WriteSavedAttributes(classObject, "ECClass", xmlWriter);
            // Each base class visited by the traversal is written by WriteBaseClassElement. A base
            // class from another schema is prefixed, so its schema must have a prefix or
            // GetQualifiedClassName throws.
            classObject.TraverseBaseClasses(new TraverseBaseClassesDelegate(WriteBaseClassElement), false, new ClassAndWriter(classObject, writer));
                        
            // Inside the class element the child order is: BaseClass elements, custom attributes,
            // properties, and then the Source and Target constraints.
            SerializeCustomAttributes (writer, classObject, classObject);
            SerializeProperties (writer, classObject);

            if (null != relationship)
                {
                SerializeRelationshipConstraints(writer, relationship);
                }
            ECSchemaXmlWriter.WriteSavedComments(classObject, "InsideElementEnd", xmlWriter);    
            xmlWriter.WriteEndElement ();
            }

        /// <summary>
        /// Maps the direction to an entry of ECSchemaXmlReader's table, so writer and reader share
        /// the same spellings. Forward uses index 0 and Backward index 1; any other value throws
        /// CantConvert.
        /// </summary>
        private String StrengthDirectionToString(RelatedInstanceDirection relationDirection)
            {
            switch (relationDirection)
                {
                case RelatedInstanceDirection.Forward:
                    {
                    return ECSchemaXmlReader.STRENGTHDIRECTION_ATTRIBUTE_VALUEARRAY[0];
                    }
                case RelatedInstanceDirection.Backward:
                    {
                    return ECSchemaXmlReader.STRENGTHDIRECTION_ATTRIBUTE_VALUEARRAY[1];
                    }
                default:
                    {
                    throw new ECObjectsException.CantConvert("StrengthDirection", "string");
                    }
                }
            }

        /// <summary>
        /// Referencing, Holding and Embedding map to indexes 0, 1 and 2 of the reader's strength
        /// table; any other value throws CantConvert.
        /// </summary>
        private String StrengthToString(StrengthType relationStrength)
            {
            switch (relationStrength)
                {
                case StrengthType.Referencing:
                    {
                    return ECSchemaXmlReader.STRENGTH_ATTRIBUTE_VALUEARRAY[0];
                    }
                case StrengthType.Holding:
                    {
                    return ECSchemaXmlReader.STRENGTH_ATTRIBUTE_VALUEARRAY[1];
                    }
                case StrengthType.Embedding:
                    {
                    return ECSchemaXmlReader.STRENGTH_ATTRIBUTE_VALUEARRAY[2];
                    }
                default:
                    {
                    throw new ECObjectsException.CantConvert("Strength", "string");
                    }
                }
            }

        /// <summary>
        /// Writes one BaseClass element whose text is the qualified name of the base class. Its
        /// comments and attributes are stored on the derived class under "BeforeElement:" or
        /// "BaseClass:" plus that name, for example "BaseClass:s:Pipe".
        /// </summary>
        private bool WriteBaseClassElement(IECClass baseClass, Object arg)
            {
            String qualifiedClassName = GetQualifiedClassName(baseClass, m_schema);
            ClassAndWriter originAndWriter = (ClassAndWriter) arg;
            XmlWriter writer = originAndWriter.Writer;            
            
            ECSchemaXmlWriter.WriteSavedComments(originAndWriter.OriginClass, "BeforeElement:" + qualifiedClassName, writer);            
            
            writer.WriteStartElement("BaseClass", "http://www.bentley.com/schemas/Bentley.ECXML.2.0");
            
            ECSchemaXmlWriter.WriteSavedAttributes(originAndWriter.OriginClass, "BaseClass:" + qualifiedClassName, writer);
            
            writer.WriteString(qualifiedClassName);
            writer.WriteEndElement();
            return false;
            }

        /// <summary>
        /// Serializes the classes referenced by the source and target constraints of a relationship class.  This method
        /// is used by the SerializeClass() method when we detect a class is dependent on another class.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="classDefinition"></param>
        private void SerializeConstraintDependencies (XmlWriter writer, IECRelationshipClass classDefinition) 
            {
            // Both ends are handled the same way: first the classes of the end's custom
            // attributes, then each class in the end. SerializeClass drops classes that belong to
            // other schemas.
            IECRelationshipConstraint[] constraints =
                new IECRelationshipConstraint[] {classDefinition.Source, classDefinition.Target};
            
            foreach (IECRelationshipConstraint constraint in constraints)
                {
                SerializeCustomAttributeDependencies(writer, constraint);
                foreach (IECRelationshipConstraintClass constraintClass in constraint.GetClasses())
                    {
                    SerializeClass(writer, constraintClass.Class);
                    }
                }
            }

        /// <summary>
        /// Serializes the struct classes used by the properties of an IECClass object and the classes of their custom attributes.  This method
        /// is used by the SerializeClass() method when we detect a class is dependent on another class.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="classDefinition"></param>
        private void SerializePropertyDependencies(XmlWriter writer, IECClass classDefinition)
            {
            // Array properties are unwrapped to their element type, so a struct array also pulls
            // in its struct class. A type that is not a class writes nothing here.
            foreach (IECProperty prop in classDefinition)
                {
                IECType propType = null;
                if (prop.Type is IECArrayType)
                    {
                    propType = ((IECArrayType)prop.Type).ElementType;
                    }
                else
                    {
                    propType = prop.Type;
                    }

                if (propType is IECClass)
                    {
                    SerializeClass (writer, propType as IECClass);
                    }

                // Property custom attribute classes are written here, before the class element
                // opens, so that SerializeProperties can write their instances later.
                SerializeCustomAttributeDependencies (writer, prop);
                }
            }

        /// <summary>
        /// Serializes a relationship constraint element  to the given XmlWriter.
        /// </summary>
        /// <param name="writer">The XmlWriter we are writing this element to.</param>
        /// <param name="relClass">The relationship class being serialized</param>
        /// <param name="constraint">The constraint being serialized</param>
        /// <param name="elementName">tag name for serialized constraint ('Source' or 'Target')</param>
        void SerializeConstraint(XmlWriter writer, String elementName, IECRelationshipClass relClass, IECRelationshipConstraint constraint)
            {
            // elementName is "Source" or "Target" and is the base of every key used for stored
            // comments and attributes on the relationship class, for example "Source",
            // "Source:s:Pipe", "Source:s:Pipe:Key" and "Source:s:Pipe.Id".
            XmlWriter xmlWriter = writer;
            ECSchemaXmlWriter.WriteSavedComments(relClass, elementName, xmlWriter);

            xmlWriter.WriteStartElement(elementName, "http://www.bentley.com/schemas/Bentley.ECXML.2.0");
            String multiplicity = constraint.Cardinality.ToString();
            xmlWriter.WriteAttributeString ("cardinality", multiplicity);

            IECRelationshipConstraintRoleLabelDefined labelDefinedConstraint = constraint as IECRelationshipConstraintRoleLabelDefined;
            // roleLabel is written when the end does not report whether a label was defined, or
            // reports that one was.
            if (null == labelDefinedConstraint || labelDefinedConstraint.IsRoleLabelDefined)
                {
                xmlWriter.WriteAttributeString("roleLabel", constraint.RoleLabel);
                }           

            writer.WriteAttributeString( "polymorphic", constraint.IsPolymorphic.ToString() );

            ECSchemaXmlWriter.WriteSavedAttributes(relClass, elementName, xmlWriter);

            // The relationship class is passed as the holder of stored data and the end as the
            // attribute container, so SerializeCustomAttributes keys this block
            // "ECCustomAttributes:Source" or "ECCustomAttributes:Target".
            SerializeCustomAttributes(writer, relClass, constraint);

            foreach (IECRelationshipConstraintClass constraintClass in constraint.GetClasses ())
                {
                // Classes are qualified against the relationship's own schema, so a class from a
                // referenced schema carries its prefix.
                String classRef = this.GetQualifiedClassName(constraintClass.Class, ((IECClass)relClass).Schema);

                String keyClass = elementName + ":" + classRef;

                ECSchemaXmlWriter.WriteSavedComments(relClass, keyClass, xmlWriter);
                xmlWriter.WriteStartElement ("Class", "http://www.bentley.com/schemas/Bentley.ECXML.2.0");
                xmlWriter.WriteAttributeString ("class", classRef);

                ECSchemaXmlWriter.WriteSavedAttributes(relClass, keyClass, xmlWriter);

                // The Key element is written only when the class has key properties; each key
                // property becomes a Property child holding its name.
                if (constraintClass.CountKeyProperties() > 0)
					{
                    String keyInKeyClass = keyClass + ":Key";
                    ECSchemaXmlWriter.WriteSavedComments(relClass, keyInKeyClass + ":BeforeElement", xmlWriter);

                    xmlWriter.WriteStartElement ("Key", "http://www.bentley.com/schemas/Bentley.ECXML.2.0");
                    ECSchemaXmlWriter.WriteSavedAttributes(relClass, keyInKeyClass, xmlWriter);
                    foreach (String property in constraintClass.GetKeyProperties())
                        {
                        String propInKeyInKeyClass = keyClass + "." + property;
                        ECSchemaXmlWriter.WriteSavedComments(relClass, propInKeyInKeyClass, xmlWriter);
                        xmlWriter.WriteStartElement ("Property", "http://www.bentley.com/schemas/Bentley.ECXML.2.0");
                        xmlWriter.WriteAttributeString ("name", property);
                        ECSchemaXmlWriter.WriteSavedAttributes(relClass, propInKeyInKeyClass, xmlWriter);
                        xmlWriter.WriteEndElement ();
                        }
                    ECSchemaXmlWriter.WriteSavedComments(relClass, keyClass + ":Key:InsideElementEnd", xmlWriter);
                    xmlWriter.WriteEndElement();
                    }
                ECSchemaXmlWriter.WriteSavedComments(relClass, keyClass + ":InsideElementEnd", xmlWriter);
                xmlWriter.WriteEndElement();
                }
            ECSchemaXmlWriter.WriteSavedComments(relClass, elementName + ":InsideElementEnd", xmlWriter);
            writer.WriteEndElement();
            }


        /// <summary>
        /// Serializes the source and target constraint elements of a relationship class to the given XmlWriter.
        /// </summary>
        /// <param name="writer">The XmlWriter we are writing this element to.</param>
        /// <param name="classDefinition">The class whose constraints we are serializing</param>
        void SerializeRelationshipConstraints(XmlWriter writer, IECRelationshipClass classDefinition)
            {
            // Source is always written before Target, matching the order used by
            // SerializeConstraintDependencies.
            SerializeConstraint(writer, "Source", classDefinition, classDefinition.Source);
            SerializeConstraint(writer, "Target", classDefinition, classDefinition.Target);
            }

        #endregion
        #region Property Serialization

        /// <summary>
        /// Serializes an 'ECProperty', 'ECStructProperty' or 'ECArrayProperty' element to the given XmlWriter
        /// for each property of the class.
        /// </summary>
        /// <param name="writer">The XmlWriter we are writing this element to.</param>
        /// <param name="classDefinition">The class whose properties we are serializing.</param>
        void SerializeProperties(XmlWriter writer, IECClass classDefinition)
            {
            // isClass is true only for a supplemented schema. Transient properties are then left
            // out; otherwise every property from the enumerator is written.
            bool isClass = (null != classDefinition.Schema) && classDefinition.Schema.IsSupplemented;

            IEnumerator<IECProperty> props = classDefinition.GetEnumerator(false);
            while (props.MoveNext())
                {
                IECProperty element = props.Current;           
                // Serialize out any property modifiers.
                if (!isClass || (false == TransientPropertyAccessor.IsTransient(element)))
                    {
                    XmlWriter xmlWriter = writer;
                    IECArrayType arrType = element.Type as IECArrayType;
                    IECType propType = null;
                    if (null != arrType)
                        {
                        propType = arrType.ElementType;
                        }
                    else
                        {
                        propType = element.Type;
                        }
                        
                    IECClass propertyIsClass = propType as IECClass;
                    String nameOfPropType;
                    // Arrays, including arrays of structs, become ECArrayProperty; single struct
                    // values become ECStructProperty; everything else becomes ECProperty.
                    if (arrType != null)
                        nameOfPropType = "ECArrayProperty";
                    else if (propertyIsClass != null)
                        nameOfPropType = "ECStructProperty";
                    else
                        nameOfPropType = "ECProperty";

                    ECSchemaXmlWriter.WriteSavedComments(element, "BeforeElement", writer);
                    writer.WriteStartElement(nameOfPropType, "http://www.bentley.com/schemas/Bentley.ECXML.2.0");
                    // Validate property Name is XML Valid.
                    ECNameValidation.Validate(element.Name);

                    xmlWriter.WriteAttributeString("propertyName", element.Name);

                    String previousTypeName;
                    // A typeName stored from earlier XML wins over the computed one. It is removed
                    // from the stored attributes, so WriteSavedAttributes further down does not
                    // write typeName a second time. The removal stays on the property, so a later
                    // call computes the name.
                    if (!ECSchemaXmlWriter.TryGetSavedAttribute(element, "ECProperty", "typeName", out previousTypeName, true))
                        previousTypeName = ((null == propertyIsClass) ? null : GetQualifiedClassName(propertyIsClass, classDefinition.Schema)) ?? propType.Name;

                    xmlWriter.WriteAttributeString("typeName", previousTypeName);

                    if ((null != element.Description) && (String.Empty != element.Description))
                        {
                        xmlWriter.WriteAttributeString ("description", element.Description); 
                        }                    

                    IECNamedDisplayLabelDefined eDefinedDisplayLabel = element as IECNamedDisplayLabelDefined;
                    if (null == eDefinedDisplayLabel || eDefinedDisplayLabel.IsDisplayLabelDefined)
                        {
                        if ((null != element.DisplayLabel) && (String.Empty != element.DisplayLabel) && (!element.DisplayLabel.Equals(element.Name)))
                            {
                            xmlWriter.WriteAttributeString ("displayLabel", element.DisplayLabel); 
                            }
                        }                

                    // readOnly appears only for read-only properties and is never written as
                    // "False".
                    if (element.IsReadOnly)
                        {
                        xmlWriter.WriteAttributeString ("readOnly", "True"); 
                        }

                    if (element.MinimumValue != null)
                        {
                        // The format is chosen by element.Type.Name, the property's own type.
                        // Points use the ECObjects helpers, and dateTime is written as its tick
                        // count in the invariant culture; for example, DateTime.MinValue gives
                        // "0". Any other value uses its own ToString.
                        if (element.Type.Name == "point3d")
                            xmlWriter.WriteAttributeString("MinimumValue", ECObjects.PointToString((DPoint3d)element.MinimumValue));
                        else if (element.Type.Name == "point2d")
                            xmlWriter.WriteAttributeString("MinimumValue", ECObjects.Point2dToString((DPoint2d)element.MinimumValue));
                        else if (element.Type.Name == "dateTime")
                            xmlWriter.WriteAttributeString("MinimumValue", String.Format(CultureInfo.InvariantCulture, "{0:g}", ((DateTime)element.MinimumValue).Ticks));
                        else
                            xmlWriter.WriteAttributeString("MinimumValue", element.MinimumValue.ToString());
                        }

                    // Uses the same rules as MinimumValue, so both bounds of a property are
                    // written in the same format.
                    if (element.MaximumValue != null)
                        {
                        if (element.Type.Name == "point3d")
                            xmlWriter.WriteAttributeString("MaximumValue", ECObjects.PointToString((DPoint3d)element.MaximumValue));
                        else if (element.Type.Name == "point2d")
                            xmlWriter.WriteAttributeString("MaximumValue", ECObjects.Point2dToString((DPoint2d)element.MaximumValue));
                        else if (element.Type.Name == "dateTime")
                            xmlWriter.WriteAttributeString("MaximumValue", String.Format(CultureInfo.InvariantCulture, "{0:g}", ((DateTime)element.MaximumValue).Ticks));
                        else
                            xmlWriter.WriteAttributeString("MaximumValue", element.MaximumValue.ToString());
                        }
                    
                    if (null != arrType)
                        {
                        xmlWriter.WriteAttributeString("minOccurs", arrType.MinOccurs.ToString());
                        // UInt32.MaxValue (4294967295) means no upper limit and is written as
                        // "unbounded"; any other count, such as 10, is written as "10". minOccurs
                        // is always written.
                        if (UInt32.MaxValue == arrType.MaxOccurs)
                            {
                            xmlWriter.WriteAttributeString("maxOccurs", "unbounded");
                            }
                        else
                            {
                            xmlWriter.WriteAttributeString("maxOccurs", arrType.MaxOccurs.ToString());
                            }
                        // A struct array keeps the ECArrayProperty element name and is marked with
                        // isStruct="True".
                        if (propertyIsClass != null)
                            {
                            xmlWriter.WriteAttributeString("isStruct", "True"); 
                            }
                        }

                    ECSchemaXmlWriter.WriteSavedAttributes(element, "ECProperty", xmlWriter);

                    // Custom attributes are written as child content, after all of the property's
                    // own attributes.
                    SerializeCustomAttributes (writer, element, element);
                    ECSchemaXmlWriter.WriteSavedComments(element, "InsideElementEnd", xmlWriter);
                    xmlWriter.WriteEndElement();
                    }
                }
            writer.Flush();
            }
        
        /// <summary>
        /// Looks up one stored attribute under containerKey. On success it returns true and, if
        /// removeValue is set, deletes the entry from the stored dictionary, which changes the
        /// element's stored state. On any miss, attributeValue is null and the result is false.
        /// </summary>
        private static bool TryGetSavedAttribute(IExtendable extendableContainer, String containerKey, String attributeKey, out String attributeValue, bool removeValue)
            {
            UnexpectedXmlAttributeContainer attributes;
            if (NamedValueAccessor<UnexpectedXmlAttributeAccessor, UnexpectedXmlAttributeContainer>.TryGetFrom(extendableContainer, out attributes))
                {
                Dictionary<String, String> keyValuePairs;
                if (attributes.AttributesByElementName.TryGetValue(containerKey, out keyValuePairs))
                    {
                    if (keyValuePairs.TryGetValue(attributeKey, out attributeValue))
                        {
                        if (removeValue)
                            {
                            keyValuePairs.Remove(attributeKey);
                            }
                        return true;
                        }
                    }
                }
            attributeValue = null;
            return false;
            }
        #endregion
        #region IECCustomAttributeList Serialization
        /// <summary>
        /// Ensures that all IECInstance objects in the given IECCustomAttributeList is serialized out.
        /// </summary>
        /// <param name="writer">The XmlWriter we are writing this element to.</param>
        /// <param name="container">the container of the custom attributes</param>
        void SerializeCustomAttributeDependencies(XmlWriter writer, IECCustomAttributeContainer container)
            {
            IList<IECInstance> cal;
            
            // A null list writes nothing. Each instance's class goes through SerializeClass, so
            // only classes of this schema that were not yet written produce elements.
            if ((cal = container.GetPrimaryCustomAttributeList ()) != null)
                {
                foreach (IECInstance attribute in cal) 
                    {
                    SerializeClass(writer, attribute.ClassDefinition);
                    }
                }
            }
       
        /// <summary>
        /// Serializes an 'ECCustomAttributes' element to the given XmlWriter.  Custom attributes whose
        /// classes are neither serialized in this schema nor in a referenced schema are skipped.  If there
        /// are no custom attributes and no saved xml fragments, an element will not be serialized.
        /// </summary>
        /// <param name="writer">The XmlWriter we are writing this element to.</param>
        /// <param name="extendableContainer">The element holding saved comments, attributes and xml fragments.</param>
        /// <param name="container">the container of the custom attributes</param>
        void SerializeCustomAttributes(XmlWriter writer, IExtendable extendableContainer, IECCustomAttributeContainer container)
            {
            // The list may be null; the checks below treat null and empty alike.
            IList<IECInstance> cal = container.GetPrimaryCustomAttributeList();
            XmlWriter xmlWriter = writer;

            String xmlAttributeKey = "";
            IECRelationshipClass relClass = extendableContainer as IECRelationshipClass;
            if (null != relClass)
                {
                // ":Source" or ":Target" is added only when a relationship class comes with one of
                // its own ends, matched by reference. For the relationship class's own attributes
                // neither matches, so the plain "ECCustomAttributes" key is used; the target end
                // gives "ECCustomAttributes:Target".
                if (Object.ReferenceEquals(relClass.Source, container))
                    {
                    xmlAttributeKey = "Source";
                    }
                else if (Object.ReferenceEquals(relClass.Target, container))
                    {
                    xmlAttributeKey = "Target";
                    }
                }
            
            xmlAttributeKey = String.IsNullOrEmpty(xmlAttributeKey) ? "ECCustomAttributes" : "ECCustomAttributes:" + xmlAttributeKey;

            UnknownXmlFragmentList fragmentList;
            bool hasNativeXmlFragments = false;
            if (NamedValueAccessor<UnknownCustomAttributeAccessor, UnknownXmlFragmentList>.TryGetFrom(extendableContainer, out fragmentList))
                {
                if (null != relClass)
                    {
                    // For a relationship class, the stored fragments cover the class and both
                    // ends, so only those whose ContainerKey equals this block's key are kept. The
                    // loop runs backwards so RemoveAt does not shift entries that are still to be
                    // checked.
                    fragmentList = new UnknownXmlFragmentList(fragmentList.List, false);
                    //If the extendable container is a relationship class, the xml fragment should be included in the list explicitly 
                    //Remove the ones that does not belong to this constraint.
                    for (int i = fragmentList.List.Count - 1; i >= 0; --i)
                        {
                        if (false == String.Equals(fragmentList.List[i].ContainerKey, xmlAttributeKey))
                            {
                            fragmentList.List.RemoveAt(i);
                            }
                        }
                    }
                hasNativeXmlFragments = fragmentList.List.Count > 0;
                }
            
            // The element is left out only when there are no fragments and the instance list is
            // null or empty.
            if (!hasNativeXmlFragments)
                {
                if (null == cal)
                    {
                    return;
                    }                
                if (cal.Count < 1)
                    {
                    return;
                    }
                }

            ECSchemaXmlWriter.WriteSavedComments(extendableContainer, xmlAttributeKey + ":BeforeElement", xmlWriter);
            xmlWriter.WriteStartElement("ECCustomAttributes", "http://www.bentley.com/schemas/Bentley.ECXML.2.0");
            // Stored attributes go onto the ECCustomAttributes start tag before any instance is
            // written inside it.
            ECSchemaXmlWriter.WriteSavedAttributes(extendableContainer, xmlAttributeKey, xmlWriter);

            if (null != cal)
                {
                foreach (IECInstance attribute in cal) 
                    {
                    IECClass attributeClass = attribute.ClassDefinition as IECClass;
                    IECSchema referencedSchema = attributeClass.Schema;
                    // An instance is written only if a class of that name was already written in
                    // this call, its class has no schema, or its schema has a prefix; others are
                    // dropped without notice. Because dependencies are written first, instances of
                    // this schema's classes normally pass the first test.
                    if (m_alreadySerializedClasses.ContainsKey(attributeClass.Name)
                     || (null == referencedSchema)
                     || (null != m_referencedSchemaNamespaceMap && m_referencedSchemaNamespaceMap.ContainsKey(referencedSchema)))
                        {
                        ECSchemaXmlWriter.WriteSavedComments(extendableContainer, xmlAttributeKey + ":" + attribute.ClassDefinition.Name + ":BeforeElement", xmlWriter);
                        // A new instance writer is made for each attribute, and it is given the
                        // same original-version map used for the reference elements, when there is
                        // one.
                        ECInstanceXmlWriter ecInstWriter = new ECInstanceXmlWriter();
                        if (null != m_referencedSchemaOriginalVersionMap)
                            {
                            ecInstWriter.ReferenceSchemaOriginalVersionMap = m_referencedSchemaOriginalVersionMap;
                            }
                        ecInstWriter.Serialize(writer, attribute);
                        }
                    }
                }

            if (hasNativeXmlFragments)
                {
                foreach (UnknownXmlFragment fragment in fragmentList.List)
                    {
                    // make sure the xml fragment is written on a new line
                    xmlWriter.WriteWhitespace(Environment.NewLine);
                    // WriteRaw writes the fragment text as it is, with no escaping or checking.
                    // One more newline follows the last fragment.
                    xmlWriter.WriteRaw(fragment.XmlFragment);
                    }
                xmlWriter.WriteWhitespace(Environment.NewLine);
                }
            ECSchemaXmlWriter.WriteSavedComments(extendableContainer, xmlAttributeKey + ":InsideElementEnd", xmlWriter);
            xmlWriter.WriteEndElement();
            // "AfterElement" comments come after the closing tag, as siblings of the block.
            ECSchemaXmlWriter.WriteSavedComments(extendableContainer, xmlAttributeKey + ":AfterElement", xmlWriter);
            }
        #endregion
        }
    }
