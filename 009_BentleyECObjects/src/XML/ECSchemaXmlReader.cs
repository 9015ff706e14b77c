/*
 * Reads an EC schema from XML in several passes over the same document, each pass taking its own
 * XmlTextReader. The first pass creates or adopts the schema and registers each ECClass and
 * ECRelationshipClass by name with its flags. The second pass resolves ECSchemaReference elements,
 * base classes, properties and relationship constraints, which works because every local class now
 * exists. The custom attribute pass then turns each custom attribute element into an instance on
 * the schema, a class, a property or a constraint, and stores unreadable ones as raw XML
 * fragments. The passes share m_schema, the prefix-to-schema map filled by the second pass, the
 * map of differing referenced versions and a per-schema cache of instance readers, so they must
 * run first pass, second pass, then custom attributes.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using Bentley.Exceptions;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Collections;
using Bentley.Geometry;

namespace Bentley.ECObjects.XML
    {
	/// <summary>
	/// Deserializes an Schema as XML according to the ECSchemaXML.xsd schema.
	/// </summary>
	/// <example>
	/// Example of XML Instance file:
	/// <code>
	/// <?xml version="1.0"?>
	/// <ECSchema schemaName="SchemaName">
	///  <ECClass typeName="TestClass1" >
	///    <ECProperty propertyName="TestProp1" type="int" description="Description of TestProp1"/>
	///    <ECArrayProperty propertyName="TestArray1" minOccurs="4" maxOccurs="unbounded" type="ClassName"/>
	///  </ECClass>
	/// </ECSchema>
	/// </code>
	/// </example>
    public abstract class ECSchemaXmlReader
        {
        /// <summary>
        /// Creates the schema, classes, relationship classes and properties during deserialization;
        /// it is set once by a constructor and never replaced.
        /// </summary>
        private IECSchemaFactory m_schemaFactory = null;
        /// <summary>
        /// A map of schema targetNamespacePrefix values to IECSchemas found using ECObjects.LocateSchema.
        /// </summary>
        private Dictionary<string, IECSchema> m_referencedSchemaMap = null;
        /// <summary>
        /// A map from referenced IECSchemas whose version differs from the version named in the reference, mapping the schema to the
        /// full name used in the reference. This is stored in the ExtendedData of the schema being read.
        /// </summary>
        private Dictionary<IECSchema, string> m_referencedSchemaOriginalVersionMap = null;
        /// <summary>
        /// An Instance Reader for each schema that this schema references
        /// </summary>
        private IDictionary<IECSchema, ECInstanceXmlReader> m_instanceReadersBySchema = new Dictionary<IECSchema, ECInstanceXmlReader>();
        /// <summary>
        /// A context object passed on when locating referenced schemas.
        /// </summary>
        private object m_schemaContext = null;

        /// <summary>
        /// Prefix used for the EC namespace; the reading code matches elements by namespace URI and
        /// local name rather than by this prefix.
        /// </summary>
        internal const string EC_SCHEMA_PREFIX = "ec";
        /// <summary>
        /// Every element test in the passes compares reader.NamespaceURI with this value by exact
        /// string equality, so class, property and custom attribute elements in any other namespace
        /// are ignored or skipped.
        /// </summary>
        internal const string EC_NAMESPACE_URI = "http://www.bentley.com/schemas/Bentley.ECXML.2.0";

        /// <summary>
        /// Local element names recognized inside the ECSchema element and inside class, constraint
        /// and key elements; matching is case-sensitive.
        /// </summary>
        internal const string EC_CUSTOM_ATTRIBUTES_ELEMENT = "ECCustomAttributes";
        internal const string EC_BASE_CLASS_ELEMENT = "BaseClass";
        internal const string EC_SCHEMA_ELEMENT = "ECSchema";
        internal const string EC_CLASS_ELEMENT = "ECClass";
        internal const string EC_PROPERTY_ELEMENT = "ECProperty";
        internal const string EC_ARRAYPROPERTY_ELEMENT = "ECArrayProperty";
        internal const string EC_STRUCTPROPERTY_ELEMENT = "ECStructProperty";
        internal const string EC_RELATIONSHIP_CLASS_ELEMENT = "ECRelationshipClass";
        internal const string EC_SOURCECONSTRAINT_ELEMENT = "Source";
        internal const string EC_TARGETCONSTRAINT_ELEMENT = "Target";
        internal const string EC_CONSTRAINTCLASS_ELEMENT = "Class";
        internal const string EC_CONSTRAINTKEY_ELEMENT = "Key";
        internal const string EC_KEYPROPERTY_ELEMENT = "Property";
        internal const string EC_SCHEMAREFERENCE_ELEMENT = "ECSchemaReference";

        /// <summary>
        /// Attribute names read from class elements; typeName is also read from property elements,
        /// where it holds the property's type.
        /// </summary>
        internal const string BASECLASS_ATTRIBUTE = "baseClass";
        internal const string TYPE_NAME_ATTRIBUTE = "typeName";
        internal const string IS_DOMAINCLASS_ATTRIBUTE = "isDomainClass";
        internal const string IS_STRUCT_ATTRIBUTE = "isStruct";
        internal const string IS_CUSTOMATTRIBUTE_ATTRIBUTE = "isCustomAttributeClass";
        internal const string MIN_OCCURS_ATTRIBUTE = "minOccurs";
        internal const string MAX_OCCURS_ATTRIBUTE = "maxOccurs";
        internal const string PROPERTY_NAME_ATTRIBUTE = "propertyName";
        internal const string DESCRIPTION_ATTRIBUTE = "description";
        internal const string SCHEMA_NAME_ATTRIBUTE = "schemaName";

        /// <summary>
        /// Attributes of the root ECSchema element; version is split at its first dot by
        /// ParseVersionNumber.
        /// </summary>
        internal const string SCHEMA_NAMESPACE_PREFIX_ATTRIBUTE = "nameSpacePrefix";
        internal const string SCHEMA_VERSION_ATTRIBUTE = "version";

        /// <summary>
        /// Attributes shared by schema, class and property elements; readOnly only applies to
        /// properties.
        /// </summary>
        internal const string DISPLAY_LABEL_ATTRIBUTE = "displayLabel";
        internal const string READONLY_ATTRIBUTE = "readOnly";

        /// <summary>
        /// Attributes of an ECSchemaReference element, each of which DeserializeSchemaReference
        /// requires; the same "name" text is reused for key properties.
        /// </summary>
        internal const string SCHEMAREF_NAME_ATTRIBUTE = "name";
        internal const string SCHEMAREF_VERSION_ATTRIBUTE = "version";
        internal const string SCHEMAREF_PREFIX_ATTRIBUTE = "prefix";
        /// <summary>
        /// Property attributes whose text is converted to a native value by TryGetNativeValue
        /// according to the property's type.
        /// </summary>
        internal const string MAXIMUM_VALUE_ATTRIBUTE = "MaximumValue";
        internal const string MINIMUM_VALUE_ATTRIBUTE = "MinimumValue";

        /// <summary>
        /// The index order is what StrengthFromString relies on: index 0 maps to Referencing, 1 to
        /// Holding and 2 to Embedding.
        /// </summary>
        internal static readonly string[] STRENGTH_ATTRIBUTE_VALUEARRAY = { "referencing", "holding", "embedding" };
        internal const string STRENGTH_ATTRIBUTE = "strength";

        /// <summary>
        /// Index 0 maps to Forward and index 1 to Backward in StrengthDirectionFromString.
        /// </summary>
        internal static readonly string[] STRENGTHDIRECTION_ATTRIBUTE_VALUEARRAY = { "forward", "backward" };
        internal const string STRENGTHDIRECTION_ATTRIBUTE = "strengthDirection";

        /// <summary>
        /// Attributes of Source and Target constraint elements read in DeserializePropertySet.
        /// </summary>
        internal const string CARDINALITY_ATTRIBUTE = "cardinality";
        internal const string ROLELABEL_ATTRIBUTE = "roleLabel";
        internal const string POLYMORPHIC_ATTRIBUTE = "polymorphic";

        /// <summary>
        /// Attribute names on constraint Class elements and on key Property elements.
        /// </summary>
        internal const string CONSTRAINTCLASSNAME_ATTRIBUTE = "class";
        internal const string KEYPROPERTYNAME_ATTRIBUTE = "name";

        /// <summary>
        /// The schema being filled; DeserializeFirstPass sets it, and the later passes read classes
        /// from it and add to it, so the first pass must run first on this instance.
        /// </summary>
        protected IECSchema m_schema = null;

        /// <summary>
        /// Uses the default schema factory when no factory is supplied.
        /// </summary>
        protected ECSchemaXmlReader()
            {
            m_schemaFactory = new Bentley.ECObjects.Schema.ECSchemaDefaultFactory();
            }

        protected ECSchemaXmlReader(IECSchemaFactory factory)
            {
            // A null factory is rejected at construction, so later Create calls never run against
            // a null factory.
            if (null == factory)
                {
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "factory");
                }
            m_schemaFactory = factory;
            }

        /// <summary>
        /// Context handed to ECObjects.LocateSchema for each schema reference; when it is null the
        /// reader itself is passed instead.
        /// </summary>
        public object SchemaContext
            {
            get { return m_schemaContext; }
            set { m_schemaContext = value; }
            }

        /// <summary>
        /// Per-instance switch; DeserializeSecondPass checks it together with the static global
        /// switch, and either one being true suffices.
        /// </summary>
        private bool m_deserializesEmptyRelationshipConstraintsAsSupportingAnyClass;
        /// <summary>
        /// Gets or sets whether the XML deserialization should interpret an empty Source or Target constraint as a relationship that
        /// supports any class. When neither this property nor DeserializesEmptyRelationshipsAsSupportingAnyClassGlobally is set,
        /// an empty constraint on a domain relationship class is an error.
        /// The default value on an instance of this class is false.
        /// </summary>
        public bool DeserializesEmptyRelationshipsAsSupportingAnyClass
            {
            get { return m_deserializesEmptyRelationshipConstraintsAsSupportingAnyClass; }
            set { m_deserializesEmptyRelationshipConstraintsAsSupportingAnyClass = value; }
            }

        /// <summary>
        /// Static, so setting it affects every reader in the app domain, including readers already
        /// created.
        /// </summary>
        private static bool m_deserializesEmptyRelationshipConstraintsAsSupportingAnyClassGlobally = false;
        /// <summary>
        /// Sets whether the XML deserialization should interpret an empty Source or Target constraint as a relationship that
        /// supports any class, for all readers in this app domain.
        /// </summary>
        public static bool DeserializesEmptyRelationshipsAsSupportingAnyClassGlobally
            {
            get { return m_deserializesEmptyRelationshipConstraintsAsSupportingAnyClassGlobally; }
            set { m_deserializesEmptyRelationshipConstraintsAsSupportingAnyClassGlobally = value; }
            }

        /// <summary>
        /// Callback raised when a cardinality value not in the parenthesized format is met;
        /// NotifyLegacyCardinalitySubscriber clears it after one call.
        /// </summary>
        private DelegateCardinalityFormatDetected m_delegateCardinalityFormatDetected = null;
        /// <summary>
        /// Write-only; assigning a new delegate re-arms the one-shot notification.
        /// </summary>
        public DelegateCardinalityFormatDetected DelegateCardinalityFormatDetected
            {
            set { m_delegateCardinalityFormatDetected = value; }
            }

        /// <summary>
        /// Parses a string of the form 'Version.subVersion' into 2 ints, falling back to 1 and 0 when they are not found.
        /// </summary>
        private void ParseVersionNumber(out int versionMajor, out int versionMinor, string versionString)
            {
            // Defaults returned when the string is null, empty or has no dot; for example "3"
            // yields 1 and 0, because only strings with a dot are parsed.
            versionMajor = 1;
            versionMinor = 0;
            if (null != versionString && versionString.Length > 0)
                {
                int subVersionIndex;
                // Only the first dot splits the string; "2.13" gives major 2 and minor 13, while
                // "1.2.3" makes the minor part "2.3", which fails to parse and stays 0.
                if (-1 != (subVersionIndex = versionString.IndexOf('.')))
                    {
                    try
                        {
                        // A non-numeric part leaves its default in place: "x.5" yields major 1 and
                        // minor 5.
                        versionMajor = Int32.Parse(versionString.Substring(0, subVersionIndex));
                        }
                    catch { }
                    try
                        {
                        // An empty part after the dot, as in "4.", makes Int32.Parse throw, so the
                        // minor version stays 0.
                        versionMinor = Int32.Parse(versionString.Substring(subVersionIndex + 1));
                        }
                    catch { }
                    }
                }
            }

        /// <summary>
        /// Deserializes the bean from a stream.
        /// </summary>    
        /// <param name="reader">XmlTextReader containing schema xml data.</param>
        /// <param name="schema">Schema to read into. If null, a schema will be created.</param>
        protected void DeserializeFirstPass(System.Xml.XmlTextReader reader, IECSchema schema)
            {
            // find the root element
            do
                {
                // Moves past declarations, comments and whitespace to the root element; at end of
                // input the method returns without setting m_schema or reading any class.
                if (reader.EOF)
                    return;
                }
            while (reader.MoveToContent() != System.Xml.XmlNodeType.Element);

            int schemaVersionMajor, schemaVersionMinor;
            // The schema name is validated and then interned so equal names read from many schemas
            // share one string instance.
            string schemaName = reader.GetAttribute(SCHEMA_NAME_ATTRIBUTE);
            Bentley.ECObjects.Schema.ECNameValidation.Validate(schemaName);
            schemaName = string.Intern(schemaName);

            // The namespace prefix is optional; when absent, null is handed to the factory.
            string targetNamespacePrefix = reader.GetAttribute(SCHEMA_NAMESPACE_PREFIX_ATTRIBUTE);
            if (null != targetNamespacePrefix)
                targetNamespacePrefix = string.Intern(targetNamespacePrefix);
            string schemaVersion = reader.GetAttribute(SCHEMA_VERSION_ATTRIBUTE);
            ParseVersionNumber(out schemaVersionMajor, out schemaVersionMinor, schemaVersion);

            // When the caller supplies a schema, its name, version and prefix are kept and the XML
            // values are not applied; only description and display label are copied below.
            if (null == schema)
                {
                m_schema = m_schemaFactory.CreateSchema(schemaName, schemaVersionMajor, schemaVersionMinor, targetNamespacePrefix);
                }
            else
                {
                m_schema = schema;
                }
            // FullName is read after m_schema is chosen, so the log shows the adopted schema's
            // name when one was supplied.
            ECObjects.Logger.debug("ECSchemaXmlReader is reading \"" + m_schema.FullName + "\".");
            // The description is always overwritten, becoming null when the attribute is missing.
            m_schema.Description = reader.GetAttribute(DESCRIPTION_ATTRIBUTE);
            if (null != m_schema.Description)
                m_schema.Description = string.Intern(m_schema.Description);

            // A missing displayLabel leaves the schema's current label untouched, unlike the
            // description.
            string displayLabel = reader.GetAttribute(DISPLAY_LABEL_ATTRIBUTE);
            if (null != displayLabel)
                m_schema.DisplayLabel = string.Intern(displayLabel);

            // Deserialize all classes and structs
            DeserializeClassesAndStructs(reader);
            }

        /// <summary>
        /// Finds the schema the class qualifiedClassName or custom attribute with schema:className pairName belongs to.
        /// </summary>
        /// <param name="namespacePrefix"></param>
        /// <param name="namespaceURI"></param>
        /// <param name="classDeserializing"></param>
        /// <returns></returns>
        private IECSchema FindSchemaFromNamespace(string namespacePrefix, string namespaceURI, string classDeserializing)
            {
            // Falls back to the schema being read when neither the prefix nor the URI identifies a
            // referenced schema.
            IECSchema referenceSchema = m_schema;
            // First see if it is found via the namespace prefix, which is the targetNamespacePrefix value on an ECSchemaReference
            if (null != namespacePrefix && namespacePrefix.Length > 0)
                {
                IECSchema previouslyCachedReferenceSchema;
                // A prefix that is present but not yet mapped throws, even when no reference has
                // been read at all; since references are mapped in document order, a class using a
                // prefix before its ECSchemaReference element fails here.
                if (null == m_referencedSchemaMap ||
                    !m_referencedSchemaMap.TryGetValue(namespacePrefix, out previouslyCachedReferenceSchema))
                    {
                    throw new ECObjectsException.SchemaReferenceError(classDeserializing, m_schema.Name, namespacePrefix);
                    }
                // Prefix lookup wins over the URI; the URI is consulted only when the prefix is
                // null or empty.
                referenceSchema = previouslyCachedReferenceSchema;
                }
            else if (null != namespaceURI && namespaceURI.Length > 0 && null != m_referencedSchemaMap)
                {
                // Otherwise, the namespaceURI ought to have this form: "MyECSchemaName.04.00.00" for a full name, or "MyECSchemaName.0400" 
                int versionMajor, versionMinor;
                string altSchemaName;
                ECObjects.ParseFullSchemaName(out altSchemaName, out versionMajor, out versionMinor, namespaceURI);
                // Takes the first referenced schema whose name and major version match the parsed
                // URI; a major mismatch falls through to the schema being read.
                foreach (IECSchema refSchema in m_referencedSchemaMap.Values)
                    {
                    if (refSchema.Name.Equals(altSchemaName) && refSchema.VersionMajor == versionMajor)
                        {
                        // A minor mismatch still matches: a URI parsing to Foo major 1 minor 2
                        // returns a located Foo 1.3 and records the URI for Foo.
                        if (refSchema.VersionMinor != versionMinor)
                            {
                            AddOriginalSchemaVersionToMap(refSchema, namespaceURI);
                            }
                        return refSchema;
                        }
                    }
                }
            // return whatever we found
            return referenceSchema;
            }

        // map the schema to the namespaceURI, which differs from the current version of the schema, so any serializer
        // may reference the original version string rather than changing it based on the new version.
        private void AddOriginalSchemaVersionToMap(IECSchema locatedSchema, string expectedSchemaFullName)
            {
            // The map is created lazily, so it stays null when every reference matched its
            // requested version.
            if (null == m_referencedSchemaOriginalVersionMap)
                {
                m_referencedSchemaOriginalVersionMap = new Dictionary<IECSchema, string>();
                }
            // a schema may be referenced more than once. But the version number should be consistant. Always use the first.
            if (!m_referencedSchemaOriginalVersionMap.ContainsKey(locatedSchema))
                {
                // The first recorded full name for a schema is kept; later differing names for the
                // same schema are ignored.
                m_referencedSchemaOriginalVersionMap.Add(locatedSchema, expectedSchemaFullName);
                }
            }

        /// <summary>
        /// Stores the map of referenced schemas to their originally referenced full names in the extended data of the schema being read.
        /// </summary>
        internal void AddSchemaReferenceOriginalVersionMapToExtendedData()
            {
            // Only attaches the map when some version differed and the schema has none yet; a map
            // already stored on the schema is never replaced.
            if (null != m_referencedSchemaOriginalVersionMap &&
                !NamedValueAccessor<SchemaReferenceOriginalVersionMapAccessor, Dictionary<IECSchema, string>>.IsContainedIn(m_schema))
                {
                NamedValueAccessor<SchemaReferenceOriginalVersionMapAccessor, Dictionary<IECSchema, string>>.SetIn(m_schema, m_referencedSchemaOriginalVersionMap);
                }
            }

        /// <summary>
        /// Attempts to retrieve the class from the schema, or throws a ClassNotFound exception when not found.
        /// </summary>
        /// <param name="schema"></param>
        /// <param name="className"></param>
        /// <param name="dependentClassName"></param>
        /// <returns></returns>
        private IECClass GetClassFromSchema(IECSchema schema, string className, string dependentClassName)
            {
            IECClass baseClass;
            // Throws ClassNotFound naming both the dependent class and the schema, so callers
            // never receive null from this method.
            if (null == (baseClass = schema.GetClass(className)))
                {
                throw new ECObjectsException.ClassNotFound(dependentClassName, className, schema.FullName);
                }
            return baseClass;
            }

        /// <summary>
        /// Determines the enum value corresponding to the xml string.
        /// </summary>
        /// <param name="strStrength">xml string.</param>
        /// <returns>enum value corresponding to the xml string.</returns>
        private StrengthType StrengthFromString(string strStrength)
            {
            // Null or unrecognized text, including different casing such as "Holding", yields
            // Referencing.
            StrengthType strength = StrengthType.Referencing;
            try
                {
                // String == in C# compares values, so interned and non-interned attribute text
                // both match.
                if (STRENGTH_ATTRIBUTE_VALUEARRAY[0] == strStrength)
                    {
                    strength = StrengthType.Referencing;
                    }
                else if (STRENGTH_ATTRIBUTE_VALUEARRAY[1] == strStrength)
                    {
                    strength = StrengthType.Holding;
                    }
                else if (STRENGTH_ATTRIBUTE_VALUEARRAY[2] == strStrength)
                    {
                    strength = StrengthType.Embedding;
                    }
                }
            catch (System.Exception e)
                {
                // Any exception is routed through HandlingPolicy; if that returns, the default
                // Referencing is returned.
                HandlingPolicy.Apply(e);
                }

            return strength;
            }

        /// <summary>
        /// Determines the enum value corresponding to the xml string.
        /// </summary>
        /// <param name="strStrengthDirection">xml string.</param>
        /// <returns>enum value corresponding to the xml string.</returns>
        private RelatedInstanceDirection StrengthDirectionFromString(string strStrengthDirection)
            {
            // Null or unrecognized text yields Forward, the same fallback pattern as
            // StrengthFromString.
            RelatedInstanceDirection strengthdirection = RelatedInstanceDirection.Forward;
            try
                {
                if (STRENGTHDIRECTION_ATTRIBUTE_VALUEARRAY[0] == strStrengthDirection)
                    {
                    strengthdirection = RelatedInstanceDirection.Forward;
                    }
                else if (STRENGTHDIRECTION_ATTRIBUTE_VALUEARRAY[1] == strStrengthDirection)
                    {
                    strengthdirection = RelatedInstanceDirection.Backward;
                    }
                }
            catch (System.Exception e)
                {
                // If HandlingPolicy returns, the method returns Forward.
                HandlingPolicy.Apply(e);
                }

            return strengthdirection;
            }

        /// <summary>
        /// Deserialize individual ECClass and ECStruct falling under the ECSchema node
        /// </summary>
        /// <param name="reader">XmlTextReader containing instance xml stream.</param>
        private void DeserializeClassesAndStructs(System.Xml.XmlTextReader reader)
            {
            try
                {
                // ReadStartElement moves to content, demands an ECSchema start tag in the EC
                // namespace and steps inside it; any mismatch surfaces as an XmlException that is
                // wrapped as a header error.
                reader.ReadStartElement(EC_SCHEMA_ELEMENT, EC_NAMESPACE_URI);
                }
            catch (System.Xml.XmlException e)
                {
                throw new ECObjectsException.ECXMLHeaderError(EC_NAMESPACE_URI, e);
                }
            // Each iteration handles one child of ECSchema and then skips its whole subtree; the
            // loop stops on the ECSchema end tag or at end of input.
            do
                {
                IECClass ecClass = null;
                // Set only when a new class is created, so a class already present in the schema
                // is updated but not added twice.
                bool addToSchema = false;
                if (System.Xml.XmlNodeType.Element == reader.NodeType)
                    {
                    // Read before the element test because only the class branch uses it.
                    string ecClassName = reader.GetAttribute(TYPE_NAME_ATTRIBUTE);
                    // ECSchemaReference elements and elements from other namespaces are ignored in
                    // this pass; references are resolved in the second pass.
                    if (EC_NAMESPACE_URI == reader.NamespaceURI && (EC_CLASS_ELEMENT == reader.LocalName || EC_RELATIONSHIP_CLASS_ELEMENT == reader.LocalName))
                        {
                        Bentley.ECObjects.Schema.ECNameValidation.Validate(ecClassName);
                        ecClassName = string.Intern(ecClassName);
                        // A class that already exists, for example in a caller-supplied schema or
                        // from a duplicate element, is reused, and its strength values are not
                        // reapplied.
                        ecClass = m_schema.GetClass(ecClassName);
                        if (null == ecClass)
                            {
                            addToSchema = true;
                            if (EC_RELATIONSHIP_CLASS_ELEMENT == reader.LocalName)
                                {
                                // Relationship classes are created with strength and direction
                                // taken from this element; missing attributes leave the factory
                                // defaults.
                                ecClass = m_schemaFactory.CreateRelationshipClass(m_schema, ecClassName, null) as IECClass;
                                string mulStrength = reader.GetAttribute(STRENGTH_ATTRIBUTE);
                                if (null != mulStrength)
                                    {
                                    ((ECRelationshipClass)ecClass).Strength = StrengthFromString(mulStrength);
                                    }

                                string mulStrengthDirection = reader.GetAttribute(STRENGTHDIRECTION_ATTRIBUTE);
                                if (null != mulStrengthDirection)
                                    {
                                    ((ECRelationshipClass)ecClass).StrengthDirection = StrengthDirectionFromString(mulStrengthDirection);
                                    }
                                }
                            else
                                {
                                // Boolean.Parse accepts only "true" or "false" in any case; other
                                // text throws here, since this parse lies outside the later try
                                // blocks.
                                string mulIsStruct = reader.GetAttribute(IS_STRUCT_ATTRIBUTE);
                                bool isStruct = (null == mulIsStruct ? false : Boolean.Parse(mulIsStruct));
                                ecClass = m_schemaFactory.CreateClass(m_schema, ecClassName, null, isStruct) as IECClass;
                                }
                            }
                        // The class description is replaced on every pass through this element,
                        // becoming null when absent.
                        ecClass.Description = reader.GetAttribute(DESCRIPTION_ATTRIBUTE);
                        if (null != ecClass.Description)
                            ecClass.Description = string.Intern(ecClass.Description);

                        string displayLabel = reader.GetAttribute(DISPLAY_LABEL_ATTRIBUTE);
                        if (null != displayLabel)
                            ecClass.DisplayLabel = string.Intern(displayLabel);

                        // Set the boolean attributes (isStruct, isCustomAttribute, isDomainClass)
                        try
                            {
                            // Reapplies isStruct so an existing class picks up the value too; here
                            // an unparsable value is silently ignored.
                            string isStructOrNull;
                            if (null != (isStructOrNull = reader.GetAttribute(IS_STRUCT_ATTRIBUTE)))
                                {
                                ecClass.IsStruct = Boolean.Parse(isStructOrNull);
                                }
                            }
                        catch { }

                        // set attribute IsCustomAttribute
                        try
                            {
                            string isCustomAttributeClassOrNull;
                            // Must run before the isDomainClass step, which reads
                            // IsCustomAttribute as set from this element.
                            if (null != (isCustomAttributeClassOrNull = reader.GetAttribute(IS_CUSTOMATTRIBUTE_ATTRIBUTE)))
                                {
                                ecClass.IsCustomAttribute = Boolean.Parse(isCustomAttributeClassOrNull);
                                }
                            }
                        catch { }

                        try
                            {
                            // a custom attribute class without an explicit isDomainClass is not a domain class
                            string isDomainClassOrNull;
                            // With isCustomAttributeClass="true" and no isDomainClass,
                            // IsDomainClass becomes false; without either attribute the factory's
                            // value is kept.
                            if (null != (isDomainClassOrNull = reader.GetAttribute(IS_DOMAINCLASS_ATTRIBUTE)))
                                {
                                ecClass.IsDomainClass = Boolean.Parse(isDomainClassOrNull);
                                }
                            else if (ecClass.IsCustomAttribute)
                                {
                                ecClass.IsDomainClass = false;
                                }
                            }
                        catch { }
                        }
                    // Adding happens only after all attributes are set, so the schema never holds
                    // a half-configured new class.
                    if (null != ecClass)
                        {
                        if (addToSchema)
                            {
                            m_schema.AddClass(ecClass);
                            }
                        }
                    }
                else if (System.Xml.XmlNodeType.EndElement == reader.NodeType)
                    break;
                // Skip passes over the whole class element, so properties and constraints are left
                // for the second pass.
                reader.Skip();

                }
            while (!reader.EOF);
            }

        /// <summary>
        /// Regenerates the schema bean second pass, according to the ECSchemaXML.xsd schema.
        /// This call assumes that the ECSchema element has already been consumed, and positioned
        /// at the first child element of that schema element.  After this call returns, you are
        /// positioned at the element immediately after the closing ECSchema tag. 
        /// </summary>
        /// <param name="reader">XmlTextReader containing instance xml stream.</param>
        protected void DeserializeSecondPass(System.Xml.XmlTextReader reader)
            {
            try
                {
                // Consumes the ECSchema start tag, so the reader must be at or before the root
                // element, such as a fresh reader over the same document.
                reader.ReadStartElement(EC_SCHEMA_ELEMENT, EC_NAMESPACE_URI);
                }
            catch (System.Xml.XmlException e)
                {
                throw new ECObjectsException.ECXMLHeaderError(EC_NAMESPACE_URI, e);
                }
            // Same per-child loop as the first pass: one child per iteration, stopping at the
            // ECSchema end tag.
            do
                {
                IECClass ecClass = null;
                if (System.Xml.XmlNodeType.Element == reader.NodeType)
                    {
                    // Read up front; reference elements and non-class elements do not use it.
                    string ecClassName = reader.GetAttribute(TYPE_NAME_ATTRIBUTE);
                    // Reference elements are matched by local name in any namespace; continue
                    // jumps straight to the loop test because DeserializeSchemaReference already
                    // skipped the element.
                    if (EC_SCHEMAREFERENCE_ELEMENT == reader.LocalName)
                        {
                        DeserializeSchemaReference(reader, m_schema);
                        continue;
                        }

                    // Only class elements are processed; any other element is skipped by the Skip
                    // at the end of the loop.
                    if (EC_NAMESPACE_URI == reader.NamespaceURI && (EC_CLASS_ELEMENT == reader.LocalName || EC_RELATIONSHIP_CLASS_ELEMENT == reader.LocalName))
                        {
                        Bentley.ECObjects.Schema.ECNameValidation.Validate(ecClassName);
                        // The class must have been created in the first pass; an unknown name is
                        // skipped silently here.
                        ecClass = m_schema.GetClass(ecClassName);
                        if (null != ecClass)
                            {
                            // BaseClass
                            IECClass baseClass = null;
                            string baseClassName, baseClassNamespacePrefix;
                            // The baseClass attribute can carry a schema prefix; when the parse
                            // yields no class name, no base class is added from the attribute.
                            ECObjects.ParseClassName(out baseClassName, out baseClassNamespacePrefix, reader.GetAttribute(BASECLASS_ATTRIBUTE));
                            if (null != baseClassName)
                                {
                                // Resolves the prefix against references read so far; an empty
                                // prefix resolves to the schema being read.
                                IECSchema parentSchema = FindSchemaFromNamespace(baseClassNamespacePrefix, null, baseClassName);
                                baseClass = GetClassFromSchema(parentSchema, baseClassName, ecClassName);
                                }

                            if (null != baseClass)
                                ecClass.AddBaseClass(baseClass);

                            // Reads properties, BaseClass child elements and constraints;
                            // afterwards the reader sits on the class's end tag, or still on the
                            // start tag when it is empty.
                            DeserializePropertySet(ecClass, reader);

                            // A domain relationship class with an empty source or target constraint supports any class there
                            if (EC_RELATIONSHIP_CLASS_ELEMENT == reader.LocalName &&
                                ecClass.IsDomainClass)
                                {
                                IECRelationshipClass relationshipClass = ecClass as IECRelationshipClass;
                                if (null != relationshipClass)
                                    {
                                    // Counts are taken after the constraint classes were read, so
                                    // a Source or Target with no Class children gives 0.
                                    int sourceCount = relationshipClass.Source.GetClassCount();
                                    int targetCount = relationshipClass.Target.GetClassCount();
                                    // An empty side on a domain relationship throws unless either
                                    // switch is on, in which case only an informational message is
                                    // logged.
                                    if (0 == sourceCount || 0 == targetCount)
                                        {
                                        if (DeserializesEmptyRelationshipsAsSupportingAnyClass || DeserializesEmptyRelationshipsAsSupportingAnyClassGlobally)
                                            {
                                            string message = "ECRelationshipClass " + relationshipClass.Name + " is unconstrained on source or target. That constraint will be interpreted as \"AnyClass\".";
                                            if (null != m_schema && null != m_schema.Name)
                                                {
                                                message = "In ECSchema " + m_schema.Name + " " + message;
                                                }
                                            ECObjects.Logger.info(message);
                                            }
                                        else
                                            {
                                            // ThrowingPolicy.Apply returns the exception that is
                                            // then thrown, so the any-class step below is not
                                            // reached for this class.
                                            throw ThrowingPolicy.Apply(new ECObjectsException.RelationshipConstraintsMissing(relationshipClass.Name));
                                            }
                                        }

                                    // Only the empty side is marked as supporting any class; a
                                    // side with classes is left as read.
                                    if (0 == sourceCount)
                                        ECRelationshipUtility.SetSupportForAnyClass(relationshipClass.Source);
                                    if (0 == targetCount)
                                        ECRelationshipUtility.SetSupportForAnyClass(relationshipClass.Target);
                                    }
                                }
                            }
                        }
                    }
                else if (System.Xml.XmlNodeType.EndElement == reader.NodeType)
                    break;
                // Moves past the class end tag, or past the whole element when it was empty.
                reader.Skip();

                }
            while (!reader.EOF);
            }
        /// <summary>
        /// Deserializes an ECSchemaReference element, locating the referenced schema and mapping it to its prefix.
        /// The reader is left positioned after the element.
        /// </summary>
        /// <param name="reader">XmlTextReader containing instance xml stream.</param>
        private void DeserializeSchemaReference(System.Xml.XmlTextReader reader, IECSchema parentSchema)
            {
            // All three attributes are read before validation so the debug line can show them,
            // nulls included.
            string refSchemaName = reader.GetAttribute(SCHEMAREF_NAME_ATTRIBUTE);
            string targetNamespacePrefix = reader.GetAttribute(SCHEMAREF_PREFIX_ATTRIBUTE);
            string refSchemaVersionString = reader.GetAttribute(SCHEMAREF_VERSION_ATTRIBUTE);
            ECObjects.Logger.debug("Handling ECSchemaReference from \"" + m_schema.FullName + "\" to name=\"" + refSchemaName + "\", version=\"" + refSchemaVersionString + "\", prefix=\"" + targetNamespacePrefix + "\".");

            if (null == refSchemaName)
                {
                // A missing name throws a format error carrying the element's line and column.
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ECObjectsException.ECXMLFormatError(String.Format(ECObjects.GetLocalizedString("ElementMustHaveXmlAttribute"), EC_SCHEMAREFERENCE_ELEMENT, SCHEMAREF_NAME_ATTRIBUTE), reader.LineNumber, reader.LinePosition));
                }
            // Validated and interned only after the null check, so validation never sees a missing
            // name.
            Bentley.ECObjects.Schema.ECNameValidation.Validate(refSchemaName);
            refSchemaName = string.Intern(refSchemaName);

            if (null == refSchemaVersionString)
                {
                // The version is required even though ParseVersionNumber would default it.
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ECObjectsException.ECXMLFormatError(String.Format(ECObjects.GetLocalizedString("ElementMustHaveXmlAttribute"), EC_SCHEMAREFERENCE_ELEMENT, SCHEMAREF_VERSION_ATTRIBUTE), reader.LineNumber, reader.LinePosition));
                }
            if (null == targetNamespacePrefix)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ECObjectsException.ECXMLFormatError(String.Format(ECObjects.GetLocalizedString("ElementMustHaveXmlAttribute"), EC_SCHEMAREFERENCE_ELEMENT, SCHEMAREF_PREFIX_ATTRIBUTE), reader.LineNumber, reader.LinePosition));
                }
            // The prefix becomes the key of m_referencedSchemaMap, matched later against prefixes
            // in class, property and custom attribute names.
            targetNamespacePrefix = string.Intern(targetNamespacePrefix);

            int refSchemaVersionMajor, refSchemaVersionMinor;
            // "01.00" gives major 1 and minor 0; these feed the LatestCompatible lookup below.
            ParseVersionNumber(out refSchemaVersionMajor, out refSchemaVersionMinor, refSchemaVersionString);

            // Ignore a schema that references itself
            if (parentSchema.Name == refSchemaName)
                {
                string message = parentSchema.FullName + " references itself. The deserialization process continued after ignoring this self-reference.";
                ECObjects.Logger.info(message);
                reader.Skip(); // read off this node
                return;
                }

            IECSchema refSchema;
            try
                {
                // Locates the latest compatible schema for the parsed version; the found schema
                // may have a different minor version, which FindSchemaFromNamespace can record
                // later.
                refSchema = ECObjects.LocateSchema(refSchemaName, refSchemaVersionMajor, refSchemaVersionMinor, SchemaMatchType.LatestCompatible, parentSchema, (null != m_schemaContext ? m_schemaContext : this));
                }
            catch (System.Exception refSchemaNotFound)
                {
                // Any failure during lookup is wrapped as SchemaNotFound with the original
                // exception as inner cause.
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ECObjectsException.SchemaNotFound(parentSchema, refSchemaName, refSchemaVersionString, refSchemaNotFound));
                }
            // A lookup that returns null without throwing is reported the same way, without an
            // inner exception.
            if (null == refSchema)
                {
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ECObjectsException.SchemaNotFound(parentSchema, refSchemaName, refSchemaVersionString));
                }
            // Keep up with which schemas map to each namespace so ECInstanceXmlReader can use them on a per-instance basis
            if (null == m_referencedSchemaMap)
                {
                // Created on the first reference, so the map stays null for a schema with no
                // references.
                m_referencedSchemaMap = new Dictionary<string, IECSchema>();
                }
            // Dictionary.Add throws ArgumentException when the same prefix appears in two
            // references.
            m_referencedSchemaMap.Add(targetNamespacePrefix, refSchema);

            // Leaves the reader after the reference element, which the caller's continue relies
            // on.
            reader.Skip(); // read off this node
            }

        /// <summary>
        /// Deserializes a key specified within a constraint of a relationship class.
        /// </summary>
        /// <param name="constraintClass">The Constraint Class found by Deserialization.</param>
        /// <param name="reader">The XML Reader.</param>
        private void DeserializeRelationshipKey(IECRelationshipConstraintClass constraintClass, System.Xml.XmlTextReader reader)
            {
            // An empty Class or Key element has no key properties; the caller's Skip then moves
            // past it.
            if (reader.IsEmptyElement)
                {
                return;
                }

            // Steps inside so children can be scanned until this element's end tag.
            reader.ReadStartElement();
            do
                {
                // Stops on the end tag, leaving it for the caller's Skip.
                if (XmlNodeType.EndElement == reader.NodeType)
                    {
                    break;
                    }

                if (XmlNodeType.Element != reader.NodeType)
                    {
                    reader.Skip();
                    continue;
                    }

                if (EC_NAMESPACE_URI == reader.NamespaceURI)
                    {
                    // A Key child recurses with the same constraint class, so its Property
                    // children are added; a Property directly under Class is accepted too.
                    if (EC_CONSTRAINTKEY_ELEMENT == reader.LocalName)
                        {
                        DeserializeRelationshipKey(constraintClass, reader);
                        }
                    else if (EC_KEYPROPERTY_ELEMENT == reader.LocalName)
                        {
                        constraintClass.AddKeyProperty(reader.GetAttribute(KEYPROPERTYNAME_ATTRIBUTE));
                        }
                    }

                // After recursion the reader is on the Key end tag, and Skip moves past it; for
                // Property elements it moves past the element.
                reader.Skip();
                } while (!reader.EOF);
            }

        /// <summary>
        /// Deserializes the classes of a relationship constraint.
        /// </summary>
        /// <param name="constraint">The constraint definition.</param>
        /// <param name="reader">The XML Reader.</param>
        /// <param name="relClass">The relationship class holding the constraint.</param>
        private void DeserializeRelationshipConstraintClasses(IECRelationshipConstraint constraint, System.Xml.XmlTextReader reader, IECRelationshipClass relClass)
            {
            // An empty Source or Target adds no classes, which gives a class count of 0 and the
            // any-class handling in the second pass.
            if (reader.IsEmptyElement)
                {
                return;
                }

            // Moves inside the constraint element to scan its Class children.
            reader.ReadStartElement();
            string constraintClassName;
            IECClass constraintClass = null;
            do
                {
                if (XmlNodeType.EndElement == reader.NodeType)
                    {
                    break;
                    }

                if (XmlNodeType.Element != reader.NodeType)
                    {
                    reader.Skip();
                    continue;
                    }

                if (EC_NAMESPACE_URI == reader.NamespaceURI)
                    {
                    // Only Class children in the EC namespace add constraint classes; other
                    // elements are skipped.
                    if (EC_CONSTRAINTCLASS_ELEMENT == reader.LocalName)
                        {
                        // the constraint class name may be qualified with a schema prefix
                        string namespacePrefix;
                        ECObjects.ParseClassName(out constraintClassName, out namespacePrefix, reader.GetAttribute(CONSTRAINTCLASSNAME_ATTRIBUTE));
                        // A Class element whose attribute yields no name is ignored.
                        if (null != constraintClassName)
                            {
                            // Resolves a prefixed class name through the references read so far.
                            IECSchema parentSchema = FindSchemaFromNamespace(namespacePrefix, null, constraintClassName);
                            // A missing class throws ClassNotFound naming the relationship class
                            // as the dependent.
                            constraintClass = GetClassFromSchema(parentSchema, constraintClassName, relClass.Name);
                            // Keys are attached to the entry that AddClass returns for this class,
                            // not to the constraint itself.
                            IECRelationshipConstraintClass ecrcc = constraint.AddClass(constraintClass);
                            // Leaves the reader on the Class element or its end tag, so the Skip
                            // below moves past it.
                            DeserializeRelationshipKey(ecrcc, reader);
                            }
                        }
                    }
                // Advances to the next sibling inside the constraint element.
                reader.Skip();
                } while (!reader.EOF);

            }

        /// <summary>
        /// One-shot: the delegate is cleared after its first call, so a schema with many such
        /// cardinalities notifies once per assignment.
        /// </summary>
        private void NotifyLegacyCardinalitySubscriber()
            {
            if (null != m_delegateCardinalityFormatDetected)
                {
                m_delegateCardinalityFormatDetected();
                m_delegateCardinalityFormatDetected = null;
                }
            }

        /// <summary>
        /// Deserialize ECClass child ECPropert* and ECArrayProperty
        /// </summary>
        /// <param name="classDefinition">SchemaBean to deserialize into</param>
        /// <param name="reader">XmlTextReader containing instance xml stream.</param>
        private void DeserializePropertySet(IECClass classDefinition, System.Xml.XmlTextReader reader)
            {
            // An empty class element has no properties; the reader stays on it for the caller.
            if (reader.IsEmptyElement)
                {
                return;
                }
            // Steps inside the class element; the loop ends on its end tag, which the caller then
            // skips.
            reader.ReadStartElement();
            do
                {
                if (XmlNodeType.EndElement == reader.NodeType)
                    {
                    break;
                    }
                if (XmlNodeType.Element != reader.NodeType)
                    {
                    reader.Skip();
                    continue;
                    }
                // Elements from other namespaces are skipped by the else branch at the end.
                if (EC_NAMESPACE_URI == reader.NamespaceURI)
                    {
                    // BaseClass children add further base classes beyond the baseClass attribute.
                    if (EC_BASE_CLASS_ELEMENT == reader.LocalName)
                        {
                        string baseClassName;
                        string namespacePrefix;
                        // ReadElementString consumes the whole element and moves past it, which is
                        // why this branch has no Skip; it throws XmlException when the element has
                        // child elements.
                        ECObjects.ParseClassName(out baseClassName, out namespacePrefix, reader.ReadElementString());
                        if (null != baseClassName)
                            {
                            IECSchema parentSchema = FindSchemaFromNamespace(namespacePrefix, null, baseClassName);
                            IECClass baseClass = GetClassFromSchema(parentSchema, baseClassName, classDefinition.Name);
                            if (null != baseClass)
                                classDefinition.AddBaseClass(baseClass);
                            }
                        }
                    else
                        {
                        // Common attributes are read for every element, but only applied when a
                        // property is created below.
                        string propertyName = reader.GetAttribute(PROPERTY_NAME_ATTRIBUTE);
                        if (null != propertyName)
                            propertyName = string.Intern(propertyName);
                        string typeName = reader.GetAttribute(TYPE_NAME_ATTRIBUTE);
                        if (null != typeName)
                            typeName = string.Intern(typeName);
                        string descriptiveString = reader.GetAttribute(DESCRIPTION_ATTRIBUTE);
                        if (null != descriptiveString)
                            descriptiveString = string.Intern(descriptiveString);
                        string displayLabel = reader.GetAttribute(DISPLAY_LABEL_ATTRIBUTE);
                        if (null != displayLabel)
                            displayLabel = string.Intern(displayLabel);
                        string readOnlyValue = reader.GetAttribute(READONLY_ATTRIBUTE);
                        // readOnly stays false when the attribute is missing or cannot be
                        // converted.
                        bool readOnly = false; // Defaults to false
                        string maximumValue = reader.GetAttribute(MAXIMUM_VALUE_ATTRIBUTE);
                        string minimumValue = reader.GetAttribute(MINIMUM_VALUE_ATTRIBUTE);
                        IECProperty ecProperty = null;
                        IECType type;
                        // An ECProperty whose type is not a known type is created as a string
                        // property.
                        if (EC_PROPERTY_ELEMENT == reader.LocalName)
                            {
                            if (null != (type = ECObjects.GetKnownType(typeName)))
                                {
                                ecProperty = m_schemaFactory.CreateProperty(classDefinition, propertyName, type) as IECProperty;
                                }
                            else
                                {
                                ecProperty = m_schemaFactory.CreateProperty(classDefinition, propertyName, ECObjects.StringType) as IECProperty;
                                }
                            }
                        else if (EC_STRUCTPROPERTY_ELEMENT == reader.LocalName)
                            {
                            string structName;
                            string namespacePrefix;
                            // The struct type may carry a schema prefix; unlike arrays, a missing
                            // struct class throws rather than falling back to string.
                            ECObjects.ParseClassName(out structName, out namespacePrefix, typeName);
                            if (null != namespacePrefix)
                                namespacePrefix = string.Intern(namespacePrefix);
                            if (null != structName)
                                structName = string.Intern(structName);
                            // The full, possibly prefixed typeName is passed only as the name used
                            // in error messages.
                            IECSchema structSchema = FindSchemaFromNamespace(namespacePrefix, null, typeName);
                            type = GetClassFromSchema(structSchema, structName, classDefinition.Name);
                            ecProperty = m_schemaFactory.CreateProperty(classDefinition, propertyName, type) as IECProperty;
                            }
                        else if (EC_ARRAYPROPERTY_ELEMENT == reader.LocalName)
                            {
                            string localTypeName, namespacePrefix;
                            IECSchema typeSchema;
                            // Defaults used when minOccurs or maxOccurs is absent or invalid: 0
                            // and uint.MaxValue for unbounded.
                            uint minOccurs = 0;
                            uint maxOccurs = uint.MaxValue; // The XML schema default is unbounded
                            // Has to be either a known type or a schema dependency
                            if (null == (type = ECObjects.GetKnownType(typeName)))
                                {
                                // Known primitive types skip this block; otherwise the type is
                                // looked up as a class, possibly in a referenced schema.
                                ECObjects.ParseClassName(out localTypeName, out namespacePrefix, typeName);
                                typeSchema = FindSchemaFromNamespace(namespacePrefix, null, typeName);
                                // "Foo" with no class Foo gives null and falls back to string
                                // below, while "ref:Foo" with no Foo in ref throws ClassNotFound.
                                if (string.IsNullOrEmpty(namespacePrefix))
                                    type = typeSchema.GetClass(localTypeName);
                                else
                                    type = GetClassFromSchema(typeSchema, localTypeName, classDefinition.Name);
                                if (null == type)
                                    {
                                    // just treat it like a string
                                    ECObjects.Logger.debug("The type '{0}' was not found, '{1}' will be used as the type in it's place", localTypeName, "string");
                                    // The fallback keeps the array property readable as an array
                                    // of strings.
                                    type = ECObjects.StringType;
                                    }
                                }

                            // Bounds are read as text and parsed with uint.Parse; failures are
                            // logged and leave the defaults.
                            string minOccursValue = reader.GetAttribute(MIN_OCCURS_ATTRIBUTE);
                            string maxOccursValue = reader.GetAttribute(MAX_OCCURS_ATTRIBUTE);
                            if (null != minOccursValue)
                                {
                                try
                                    {
                                    // "-1", non-numeric text or a value above uint.MaxValue
                                    // throws, is caught, and minOccurs stays 0.
                                    minOccurs = uint.Parse(minOccursValue);
                                    }
                                catch
                                    {
                                    ECObjects.Logger.error("Encountered invalid value '" + minOccursValue + "' for minOccurs on ECProperty '" + propertyName + "' of ECClass '" + classDefinition.Name + "'.  Assuming '0'");
                                    }
                                }
                            if (null != maxOccursValue)
                                {
                                // Trim is applied only to the "unbounded" test; uint.Parse itself
                                // accepts leading and trailing whitespace.
                                if (("unbounded" == maxOccursValue.Trim()))
                                    {
                                    maxOccurs = uint.MaxValue;
                                    }
                                else
                                    {
                                    try
                                        {
                                        // An invalid maxOccurs, such as "many", is logged and
                                        // leaves uint.MaxValue.
                                        maxOccurs = uint.Parse(maxOccursValue);
                                        }
                                    catch
                                        {
                                        ECObjects.Logger.error("Encountered invalid value '" + maxOccursValue + "' for maxOccurs on ECProperty '" + propertyName + "' of ECClass '" + classDefinition.Name + "'. Assuming 'unbounded'.");
                                        }
                                    }
                                }
                            // The element type and the parsed bounds define the array type handed
                            // to the factory.
                            ECArrayType aryType = new ECArrayType(type, minOccurs, maxOccurs);
                            ecProperty = m_schemaFactory.CreateProperty(classDefinition, propertyName, aryType) as IECProperty;
                            }
                        else if (classDefinition is IECRelationshipClass &&
                            (EC_SOURCECONSTRAINT_ELEMENT == reader.LocalName || EC_TARGETCONSTRAINT_ELEMENT == reader.LocalName))
                            {
                            // The concrete ECRelationshipClass gives access to the constraints as
                            // ECRelationshipConstraint for setting cardinality and flags.
                            ECRelationshipClass rc = classDefinition as ECRelationshipClass;
                            ECRelationshipConstraint rcc;
                            if (EC_SOURCECONSTRAINT_ELEMENT == reader.LocalName)
                                rcc = rc.Source as ECRelationshipConstraint;
                            else
                                rcc = rc.Target as ECRelationshipConstraint;

                            // Cardinality is optional; a missing attribute gives
                            // DefaultCardinality below.
                            string cardinalityString = reader.GetAttribute(CARDINALITY_ATTRIBUTE);
                            if (null != cardinalityString)
                                {
                                // If not (1.0's cardinality format), then warn subscribers of possibly affected old cardinalities entered as Upper..lower !
                                try
                                    {
                                    // A value starting with "(" raises no notice; any other value,
                                    // such as one beginning with a digit, notifies the subscriber
                                    // before parsing.
                                    if (!cardinalityString.StartsWith("("))
                                        {
                                        NotifyLegacyCardinalitySubscriber();
                                        }
                                    // A parse failure is wrapped as a format error with the
                                    // element's line and column.
                                    rcc.Cardinality = RelationshipCardinality.Parse(string.Intern(cardinalityString));
                                    }
                                catch (Exception cardEx)
                                    {
                                    throw ThrowingPolicy.Apply(new ECObjectsException.ECXMLFormatError(
                                        String.Format("Invalid relationship cardinality: '{0}'", string.Intern(cardinalityString)), reader.LineNumber, reader.LinePosition, cardEx));
                                    }
                                }
                            else
                                {
                                rcc.Cardinality = RelationshipCardinality.DefaultCardinality;
                                }

                            // The same variable is reused for the polymorphic attribute;
                            // Boolean.Parse here is outside any try, so invalid text throws.
                            cardinalityString = reader.GetAttribute(POLYMORPHIC_ATTRIBUTE);
                            if (null != cardinalityString)
                                {
                                rcc.IsPolymorphic = Boolean.Parse(cardinalityString);
                                }
                            else
                                {
                                // Constraints are polymorphic unless the attribute says otherwise.
                                rcc.IsPolymorphic = true;
                                }

                            string roleLabel = reader.GetAttribute(ROLELABEL_ATTRIBUTE);
                            // An empty or missing roleLabel leaves the constraint's existing label
                            // unchanged.
                            if (!string.IsNullOrEmpty(roleLabel))
                                {
                                rcc.RoleLabel = roleLabel;
                                }

                            // Leaves the reader on the constraint's end tag or empty start tag, so
                            // the Skip below moves past it.
                            DeserializeRelationshipConstraintClasses(rcc, reader, rc);
                            }
                        else if (EC_CUSTOM_ATTRIBUTES_ELEMENT != reader.LocalName)
                            {
                            // Any other EC-namespace element inside a class throws;
                            // ECCustomAttributes is tolerated here and read later by the custom
                            // attribute pass.
                            throw new ECObjectsException.ECXMLFormatError(String.Format("Unrecognized element '{0}'", reader.LocalName), reader.LineNumber, reader.LinePosition);
                            }

                        // Only the three property element kinds set ecProperty, so BaseClass,
                        // constraint and custom attribute elements skip this block.
                        if (null != ecProperty)
                            {
                            if (null != readOnlyValue)
                                {
                                try
                                    {
                                    // A value that cannot be converted is ignored and readOnly
                                    // stays false.
                                    readOnly = ECObjects.StringToBoolean(readOnlyValue);
                                    }
                                catch { }
                                }

                            // Bounds are converted for the property's own type; unsupported types
                            // store null.
                            if (null != minimumValue)
                                ecProperty.MinimumValue = TryGetNativeValue(ecProperty.Type, minimumValue);
                            if (null != maximumValue)
                                ecProperty.MaximumValue = TryGetNativeValue(ecProperty.Type, maximumValue);

                            // Description and label are assigned even when null, so absent
                            // attributes clear them.
                            ecProperty.Description = descriptiveString;
                            ecProperty.DisplayLabel = displayLabel;
                            ecProperty.IsReadOnly = readOnly;
                            // The property is added only after all its values are set.
                            classDefinition.Add(ecProperty);
                            }
                        // Moves past the property, constraint or custom attribute element.
                        reader.Skip();
                        }
                    }
                else
                    {
                    // Skips children outside the EC namespace.
                    reader.Skip();
                    }
                }
            while (!reader.EOF);
            }

        /// <summary>
        /// Converts the minimum or maximum value to its native value, or returns null when the type is not supported.
        /// </summary>
        /// <param name="propertyType"></param>
        /// <param name="stringValue"></param>
        /// <returns></returns>
        private static object TryGetNativeValue(IECType propertyType, string stringValue)
            {
            // Stays null for any type name not listed, such as string, and for values that fail to
            // convert.
            object nativeValue = null;
            try
                {
                // Matching uses the type's name, so only primitive types with exactly these names
                // are converted.
                switch (propertyType.Name)
                    {
                    case "int":
                        nativeValue = ECObjects.StringToInt(stringValue);
                        break;
                    case "long":
                        nativeValue = ECObjects.StringToInt64(stringValue);
                        break;
                    case "boolean":
                        nativeValue = ECObjects.StringToBoolean(stringValue);
                        break;
                    case "dateTime":
                        // The DateTime(long) constructor treats the number as ticks, so "0" gives
                        // DateTime.MinValue.
                        nativeValue = new DateTime(ECObjects.StringToInt64(stringValue));
                        break;
                    case "double":
                        nativeValue = ECObjects.StringToDouble(stringValue);
                        break;
                    case "point3d":
                        DPoint3d p;
                        // Parsing of the point text is left to ECObjects.StringToPoint.
                        ECObjects.StringToPoint(out p, stringValue);
                        nativeValue = p;
                        break;
                    case "point2d":
                        {
                        DPoint2d d2d;
                        ECObjects.StringToDPoint2d(out d2d, stringValue);
                        nativeValue = d2d;
                        break;
                        }
                    }
                }
            catch (ECObjectsException.CantConvert cce)
                {
                HandlingPolicy.Apply(cce);
                }
            return nativeValue;
            }

        /// <summary>
        /// Deserializes the custom attribute instances on the schema and on its classes.
        /// </summary>
        /// <param name="reader">XmlTextReader containing instance xml stream.</param>
        protected void DeserializeCustomAttributes(XmlTextReader reader)
            {
            // Finds the root element as the first pass does; at end of input nothing is read.
            do
                {
                if (reader.EOF)
                    return;
                }
            while (reader.MoveToContent() != System.Xml.XmlNodeType.Element);

            // An empty root has no children and so no custom attributes.
            if (reader.IsEmptyElement)
                return;

            // Unlike the other passes, an XmlException from a wrong root propagates here without
            // being wrapped.
            reader.ReadStartElement(EC_SCHEMA_ELEMENT, EC_NAMESPACE_URI);
            do
                {
                if (XmlNodeType.Element == reader.NodeType)
                    {
                    // Custom attributes directly under ECSchema belong to the schema, which is
                    // both the extendable holder and the container.
                    if (EC_NAMESPACE_URI == reader.NamespaceURI && EC_CUSTOM_ATTRIBUTES_ELEMENT == reader.LocalName)
                        {
                        // The custom attributes are on the schema
                        AddCustomAttributesToContainer(m_schema, m_schema, reader);
                        }
                    else  // not EC_CUSTOM_ATTRIBUTES_ELEMENT
                        {
                        string typeName = reader.GetAttribute(TYPE_NAME_ATTRIBUTE);
                        if (EC_NAMESPACE_URI == reader.NamespaceURI)
                            {
                            IECClass ecClass = null;
                            // Only class elements are searched for custom attributes;
                            // ECSchemaReference and other elements are skipped.
                            if (EC_CLASS_ELEMENT == reader.LocalName || EC_RELATIONSHIP_CLASS_ELEMENT == reader.LocalName)
                                {
                                Bentley.ECObjects.Schema.ECNameValidation.Validate(typeName);
                                // A class missing from the schema is skipped without error.
                                ecClass = m_schema.GetClass(typeName);
                                }
                            if (null != ecClass)
                                {
                                // The class is both the holder of unread fragments and the
                                // container of instances.
                                DeserializeContainerCustomAttributes(ecClass, ecClass, reader);
                                }
                            }
                        }
                    }
                else if (System.Xml.XmlNodeType.EndElement == reader.NodeType)
                    break;
                // Moves past the element, or past the end tag that the helpers leave the reader
                // on.
                reader.Skip();
                }
            while (!reader.EOF);
            }

        /// <summary>
        /// If the reader is currently on the CustomProperties element, deserialize each class and property.
        /// If not, do nothing.
        /// </summary>
        /// <param name="reader">  XmlTextReader containing schema xml data </param>
        /// <param name="container"></param>
        private void AddCustomAttributesToContainer(IExtendable extendableContainer, IECCustomAttributeContainer container, XmlTextReader reader)
            {
            // An empty ECCustomAttributes element is left to the caller's Skip, as the end
            // element of a full one is.
            if (reader.IsEmptyElement)
                {
                // Leaves the reader on the empty ECCustomAttributes element for the caller's Skip.
                return;
                }
            // Steps inside so each child instance element can be read.
            reader.ReadStartElement();
            UnknownXmlFragmentList unknownFragmentList = null;

            // An existing fragment list on the container is reused, so fragments from earlier
            // ECCustomAttributes elements are kept.
            if (!NamedValueAccessor<UnknownCustomAttributeAccessor, UnknownXmlFragmentList>.TryGetFrom(extendableContainer, out unknownFragmentList))
                {
                unknownFragmentList = new UnknownXmlFragmentList();
                }

            do
                {
                // Stops on the ECCustomAttributes end tag, which the caller then skips.
                if (System.Xml.XmlNodeType.EndElement == reader.NodeType)
                    break;
                // Element children are consumed entirely by DeserializeCustomAttributeInstance, so
                // this branch needs no Skip.
                if (System.Xml.XmlNodeType.Element == reader.NodeType)
                    {
                    IECSchema referencedSchema = null;
                    string rawCustomAttributeString = null;
                    // Inside of the ECCustomAttribute node are any number of Class-"like" custom attribute instances made up of schema:className pairs
                    IECInstance customAttribute = DeserializeCustomAttributeInstance(reader, out referencedSchema, out rawCustomAttributeString);
                    // Unread fragments are recorded against the schema being read when no
                    // referenced schema was resolved.
                    if (null == referencedSchema)
                        referencedSchema = m_schema;

                    if (null != customAttribute)
                        {
                        // A successfully read instance goes to the container, which may be a
                        // constraint rather than the extendable holder.
                        container.SetCustomAttribute(customAttribute);
                        }
                    else if (null != extendableContainer && !string.IsNullOrEmpty(rawCustomAttributeString))
                        {
                        // Stays empty for schema, class and property containers; Source or Target
                        // is used when the container is a constraint of the relationship holding
                        // the fragments.
                        string containerName = "";
                        IECRelationshipClass rcc = null;
                        if (null != (rcc = extendableContainer as IECRelationshipClass))
                            {
                            if (Object.ReferenceEquals(rcc.Source, container))
                                {
                                containerName = EC_SOURCECONSTRAINT_ELEMENT;
                                }
                            else if (Object.ReferenceEquals(rcc.Target, container))
                                {
                                containerName = EC_TARGETCONSTRAINT_ELEMENT;
                                }
                            }
                        // The raw XML is kept with its schema and container name so it is not lost
                        // when its class is unknown.
                        unknownFragmentList.List.Add(UnknownXmlFragment.CreateCustomAttributeFragment(referencedSchema, containerName, rawCustomAttributeString));
                        }
                    }
                else
                    reader.Skip();
                }
            while (!reader.EOF);

            if (null != extendableContainer)
                {
                // The list is removed and only set back when non-empty, so no empty list is left
                // on the container.
                NamedValueAccessor<UnknownCustomAttributeAccessor, UnknownXmlFragmentList>.RemoveFrom(extendableContainer);

                if (unknownFragmentList.List.Count > 0)
                    {
                    NamedValueAccessor<UnknownCustomAttributeAccessor, UnknownXmlFragmentList>.SetIn(extendableContainer, unknownFragmentList);
                    }
                }
            }

        /// <summary>
        /// Gets whether the node is an ECProperty, ECArrayProperty, or ECStructProperty
        /// </summary>
        /// <param name="readerLocalName"></param>
        /// <returns></returns>
        private bool IsPropertyNode(string readerLocalName)
            {
            // String.Equals is ordinal and case-sensitive, matching the element constants exactly.
            return (readerLocalName.Equals(EC_PROPERTY_ELEMENT) || readerLocalName.Equals(EC_ARRAYPROPERTY_ELEMENT) || readerLocalName.Equals(EC_STRUCTPROPERTY_ELEMENT));
            }

        /// <summary>
        /// Deserializes an Instance XML element that occurs within a CustomAttribute element, applied to a schema, class, struct, property, or relationship constraint.
        /// </summary>
        /// <param name="reader">  XmlTextReader containing schema xml data </param>
        /// <param name="container">  Schema, Class, Struct, Property, or Relationship Constraint upon which to store found CustomAttribute instances </param>
        private void DeserializeContainerCustomAttributes(Bentley.Collections.IExtendable extendableContainer, IECCustomAttributeContainer container, XmlTextReader reader)
            {
            // An empty class, property or constraint element holds no custom attributes.
            if (reader.IsEmptyElement)
                {
                return;
                }
            // Consumes the start tag of whatever element the reader is on, class, property or
            // constraint alike.
            reader.ReadStartElement(reader.LocalName, reader.NamespaceURI);
            do
                {
                if (System.Xml.XmlNodeType.EndElement == reader.NodeType)
                    break;
                if (System.Xml.XmlNodeType.Element != reader.NodeType)
                    {
                    reader.Skip();
                    continue;
                    }

                // ECCustomAttributes on this element apply to the current container.
                if (EC_NAMESPACE_URI == reader.NamespaceURI && EC_CUSTOM_ATTRIBUTES_ELEMENT == reader.LocalName)
                    {
                    AddCustomAttributesToContainer(extendableContainer, container, reader);
                    }
                else
                    {
                    IECClass ecClass = null;
                    IECRelationshipClass rcc = null;
                    if (EC_NAMESPACE_URI == reader.NamespaceURI && IsPropertyNode(reader.LocalName))
                        {
                        // Property elements are only looked at when the container is a class;
                        // inside a property they are ignored.
                        if (null != (ecClass = container as IECClass))
                            {
                            string propName = reader.GetAttribute(PROPERTY_NAME_ATTRIBUTE);
                            Bentley.ECObjects.Schema.ECNameValidation.Validate(propName);
                            // Properties are found by name on the class; a property not found is
                            // skipped.
                            IECProperty property = ecClass[propName];
                            if (null != property)
                                {
                                // The property serves as both holder and container for its own
                                // custom attributes.
                                DeserializeContainerCustomAttributes(property, property, reader);
                                }
                            }
                        }

                    // Constraint elements are handled only when the container is a relationship
                    // class.
                    if (EC_NAMESPACE_URI == reader.NamespaceURI && (EC_SOURCECONSTRAINT_ELEMENT == reader.LocalName || EC_TARGETCONSTRAINT_ELEMENT == reader.LocalName))
                        {
                        // Custom attributes on the source or target constraint
                        if (null != (rcc = container as IECRelationshipClass))
                            { // yields rel constraint which yields rel custom attribs
                            IECRelationshipConstraint constraint = null;
                            if (EC_SOURCECONSTRAINT_ELEMENT == reader.LocalName)
                                {
                                constraint = rcc.Source;
                                }
                            else if (EC_TARGETCONSTRAINT_ELEMENT == reader.LocalName)
                                {
                                constraint = rcc.Target;
                                }
                            if (constraint != null)
                                {
                                // The relationship class stays the fragment holder while the
                                // constraint becomes the container, which lets
                                // AddCustomAttributesToContainer name the fragment Source or
                                // Target.
                                DeserializeContainerCustomAttributes(extendableContainer, constraint, reader);
                                }
                            }
                        }
                    }
                // Moves past the child element, or past its end tag after recursion.
                reader.Skip();
                }
            while (!reader.EOF);
            }

        /// <summary>
        /// Given an Xml reader positioned at the beginning of an instance Xml element within a CustomAttribute element,
        /// finds the instance's ECSchema from its namespace and deserializes the custom attribute instance.
        /// If its class cannot be found, the raw xml of the element is returned instead.
        /// </summary>
        /// <param name="reader">The reader positioned at the instance element within the CustomAttribute.</param>
        /// <returns>The IECInstance read from the custom attribute, or null when only the raw xml string was obtained</returns>
        private IECInstance DeserializeCustomAttributeInstance(XmlTextReader reader, out IECSchema referencedSchema, out string rawXmlString)
            {
            // Each output has a null default, so every exit path other than a thrown exception
            // leaves them defined.
            IECInstance instance = null;
            rawXmlString = null;
            referencedSchema = null;
            // The schema used for the instance is found from the namespace of the custom attribute among the referenced
            // schemas. If its class is not found, we revert to the raw value of the custom attribute.
            // turn the reader into a string

            string nsPrefix = reader.Prefix;
            // Captured before reading, since reading the element moves the reader off it.
            string nsURI = reader.NamespaceURI;

            // Rebuilds the element in memory, with its prefix, namespace and attributes, so the
            // instance reader can read it as a standalone document.
            MemoryStream raw = new MemoryStream();
            XmlTextWriter raw_writer = new XmlTextWriter(raw, reader.Encoding);
            try
                {
                raw_writer.WriteStartElement(nsPrefix, reader.LocalName, reader.NamespaceURI);
                raw_writer.WriteAttributes(reader, false);
                // Either branch leaves the reader past the whole element: Read steps over an empty
                // element and ReadInnerXml moves past the end tag.
                if (reader.IsEmptyElement)
                    {
                    reader.Read();
                    }
                else
                    {
                    raw_writer.WriteRaw(reader.ReadInnerXml());
                    }
                raw_writer.WriteEndElement();
                raw_writer.Flush();
                // Rewinds the buffer so the instance reader starts at the rebuilt element.
                raw.Seek(0, SeekOrigin.Begin);
                // just deserialize it, since all required schemas and classes should already be there.
                referencedSchema = FindSchemaFromNamespace(nsPrefix, nsURI, string.Empty);
                // Instance readers are reused per schema across all custom attributes.
                ECInstanceXmlReader instanceReader = GetInstanceReader(referencedSchema);
                instance = instanceReader.Deserialize(raw);
                }
            catch (ECObjectsException.ClassNotFound ClassNotFound)
                {
                instance = null;
                raw.Seek(0, SeekOrigin.Begin);
                StreamReader streamReader = new StreamReader(raw);
                rawXmlString = streamReader.ReadToEnd();

                // If HandlingPolicy returns, null is returned with the raw string set.
                HandlingPolicy.Apply(
                    String.Format(CultureInfo.CurrentCulture, "Could not deserialize custom attribute with xml {0} because it's class could not be found.  Storing the raw xml on the container.", rawXmlString),
                    ClassNotFound);
                }
            finally
                {
                // Closing the writer also closes the memory stream, which is why the raw text is
                // read in the catch before this runs.
                raw_writer.Close();
                }
            // Null with rawXmlString set means the class was not found; referencedSchema still
            // holds the schema that was tried.
            return instance;
            }

        /// <summary>
        /// Gets the ECInstanceXmlReader for the supplied IECSchema, Creating and caching a new one if necessary
        /// </summary>
        /// <param name="schema">The IECSchema for ECInstanceXmlReader</param>
        /// <returns>The ECInstanceXmlReader for that schema</returns>
        private ECInstanceXmlReader GetInstanceReader(IECSchema schema)
            {
            // Keyed by schema object, so each schema gets one reader that lasts as long as this
            // schema reader.
            ECInstanceXmlReader reader;
            if (!m_instanceReadersBySchema.TryGetValue(schema, out reader))
                {
                reader = new ECInstanceXmlReader(schema);
                m_instanceReadersBySchema[schema] = reader;
                }
            return reader;
            }
        }
    }
