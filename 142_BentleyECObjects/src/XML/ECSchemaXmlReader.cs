/*
 * Reads an ECSchema XML document into an IECSchema in three passes, each over its own reader
 * positioned before the ECSchema root element. DeserializeFirstPass creates the schema, or adopts
 * one passed in, and registers each top-level ECClass and ECRelationshipClass element by name.
 * DeserializeSecondPass resolves schema references, base classes, properties and relationship
 * constraints against those classes. DeserializeCustomAttributes then attaches custom attribute
 * instances to the schema, classes, properties and constraints. The passes share state on the
 * instance: m_schema, the alias-to-schema map filled by schema references, and a per-schema cache
 * of instance readers. XML comments and unrecognized XML attributes are stored in the elements'
 * extended data under string keys, and custom attributes whose class cannot be found are kept as
 * raw XML fragments.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Exceptions;

namespace Bentley.ECObjects.XML
    {
    /// <summary>
    /// Deserializes an ECSchema from Xml
    /// </summary>
    public abstract partial class ECSchemaXmlReader
        {
        #region XML strings

        /// <summary>
        /// The schema prefix for the deserialized ECSchema. 
        /// </summary>
        internal const string EC_SCHEMA_PREFIX = "ec";

        /// <summary>
        /// The namespace for the deserialized ECSchema.
        /// </summary>
        internal const string        EC_NAMESPACE_URI = "http://www.bentley.com/schemas/Bentley.ECXML.2.0";

        // Xml name strings
        internal const string        EC_CUSTOM_ATTRIBUTES_ELEMENT    = "ECCustomAttributes";
        internal const string        EC_BASE_CLASS_ELEMENT           = "BaseClass";
        /// <summary>
        /// Root element name; every pass also requires the root to be in EC_NAMESPACE_URI before it
        /// reads further.
        /// </summary>
        internal const string        EC_SCHEMA_ELEMENT               = "ECSchema";
        internal const string        EC_CLASS_ELEMENT                = "ECClass";
        internal const string        EC_PROPERTY_ELEMENT             = "ECProperty";
        internal const string        EC_ARRAYPROPERTY_ELEMENT        = "ECArrayProperty";
        internal const string        EC_STRUCTPROPERTY_ELEMENT       = "ECStructProperty";
        internal const string        EC_RELATIONSHIP_CLASS_ELEMENT   = "ECRelationshipClass";
        /// <summary>
        /// The Source and Target names also serve as comment and unexpected-attribute keys and as
        /// the custom attribute context for a relationship end.
        /// </summary>
        internal const string        EC_SOURCECONSTRAINT_ELEMENT     = "Source";
        internal const string        EC_TARGETCONSTRAINT_ELEMENT     = "Target";
        /// <summary>
        /// Child of a Source or Target element; its "class" attribute names a constraint class,
        /// optionally as "prefix:Name".
        /// </summary>
        internal const string        EC_CONSTRAINTCLASS_ELEMENT      = "Class";
        /// <summary>
        /// Key holds Property children whose "name" attribute becomes a key property of the
        /// enclosing constraint class.
        /// </summary>
        internal const string        EC_CONSTRAINTKEY_ELEMENT        = "Key";
        internal const string        EC_KEYPROPERTY_ELEMENT          = "Property";
        internal const string        EC_SCHEMAREFERENCE_ELEMENT      = "ECSchemaReference";

        /// <summary>
        /// Listed among the expected root attributes so that a default namespace declaration is not
        /// recorded as an unrecognized attribute.
        /// </summary>
        internal const string        NAMESPACE_ATTRIBUTE             = "xmlns";
        internal const string        BASECLASS_ATTRIBUTE             = "baseClass";
        internal const string        TYPE_NAME_ATTRIBUTE             = "typeName";
        internal const string        IS_DOMAINCLASS_ATTRIBUTE        = "isDomainClass";
        internal const string        IS_STRUCT_ATTRIBUTE             = "isStruct";
        internal const string        IS_CUSTOMATTRIBUTE_ATTRIBUTE    = "isCustomAttributeClass";
        internal const string        MIN_OCCURS_ATTRIBUTE            = "minOccurs";
        internal const string        MAX_OCCURS_ATTRIBUTE            = "maxOccurs";
        internal const string        PROPERTY_NAME_ATTRIBUTE         = "propertyName";
        internal const string        DESCRIPTION_ATTRIBUTE           = "description";
        internal const string        SCHEMA_NAME_ATTRIBUTE           = "schemaName";
        internal const string        SCHEMA_NAMESPACE_PREFIX_ATTRIBUTE = "nameSpacePrefix";
        /// <summary>
        /// Shares its text with SCHEMAREF_VERSION_ATTRIBUTE; the two are read from different
        /// elements.
        /// </summary>
        internal const string        SCHEMA_VERSION_ATTRIBUTE        = "version";
        internal const string        DISPLAY_LABEL_ATTRIBUTE         = "displayLabel";
        internal const string        READONLY_ATTRIBUTE              = "readOnly";
        /// <summary>
        /// The name, version and prefix attributes of an ECSchemaReference are all required;
        /// DeserializeSchemaReference throws when any one of them is absent.
        /// </summary>
        internal const string        SCHEMAREF_NAME_ATTRIBUTE        = "name";
        internal const string        SCHEMAREF_VERSION_ATTRIBUTE     = "version";
        /// <summary>
        /// The prefix is the alias by which classes in this schema qualify names from the
        /// referenced schema, as in "alias:ClassName".
        /// </summary>
        internal const string        SCHEMAREF_PREFIX_ATTRIBUTE      = "prefix";
        /// <summary>
        /// Attribute names are matched case-sensitively, so these two must appear with a leading
        /// capital in the XML.
        /// </summary>
        internal const string        MAXIMUM_VALUE_ATTRIBUTE         = "MaximumValue";
        internal const string        MINIMUM_VALUE_ATTRIBUTE         = "MinimumValue";
        internal const string        STRENGTH_ATTRIBUTE              = "strength";
        internal const string        STRENGTHDIRECTION_ATTRIBUTE     = "strengthDirection";
        internal const string        CARDINALITY_ATTRIBUTE           = "cardinality";
        internal const string        ROLELABEL_ATTRIBUTE             = "roleLabel";
        internal const string        POLYMORPHIC_ATTRIBUTE           = "polymorphic";
        internal const string        CONSTRAINTCLASSNAME_ATTRIBUTE   = "class";
        /// <summary>
        /// Same text as SCHEMAREF_NAME_ATTRIBUTE, but read only from Property elements inside a
        /// relationship Key.
        /// </summary>
        internal const string        KEYPROPERTYNAME_ATTRIBUTE       = "name";

        /// <summary>
        /// Index order matters: StrengthFromString maps entry 0 to Referencing, 1 to Holding and 2
        /// to Embedding.
        /// </summary>
        internal static readonly string[] STRENGTH_ATTRIBUTE_VALUEARRAY =
                {
                "referencing",
                "holding",
                "embedding"
                };

        /// <summary>
        /// Entry 0 maps to Forward and entry 1 to Backward in StrengthDirectionFromString.
        /// </summary>
        internal static readonly string[] STRENGTHDIRECTION_ATTRIBUTE_VALUEARRAY =
                {
                "forward",
                "backward"
                };
        #endregion

        #region Member variables

        /// <summary>
        /// Set by DeserializeFirstPass; the second and third passes and FindSchemaFromNamespace
        /// dereference it, so they need the first pass to have run on this instance.
        /// </summary>
        protected IECSchema                 m_schema;
        /// <summary>
        /// True when the schema name contains "_Supplemental"; the second pass then skips the
        /// constraint classes of relationship ends and marks those relationships as neither domain,
        /// custom attribute nor struct.
        /// </summary>
        bool                                m_schemaIsASupplemental;

        /// <summary>
        /// Creates every schema, class, relationship class and property the reader builds;
        /// replacing it changes the concrete types produced.
        /// </summary>
        private IECSchemaFactory            m_schemaFactory;
        /// <summary>
        /// Maps schema reference aliases to located schemas; stays null until the first reference
        /// is added, so each lookup checks for null first.
        /// </summary>
        private Dictionary<string, IECSchema> m_referencedSchemaMap;
        /// <summary>
        /// Records, for a referenced schema found under a different minor version, the namespace
        /// URI the XML actually used; created lazily.
        /// </summary>
        private Dictionary<IECSchema, string> m_referencedSchemaOriginalVersionMap;
        /// <summary>
        /// Caches one ECInstanceXmlReader per schema so that custom attributes from the same schema
        /// reuse a reader.
        /// </summary>
        private IDictionary<IECSchema, ECInstanceXmlReader> m_instanceReadersBySchema = new Dictionary<IECSchema, ECInstanceXmlReader>();
        /// <summary>
        /// Passed to ECObjects.LocateSchema when resolving schema references; when null, this
        /// reader itself is passed as the context.
        /// </summary>
        private object                      m_schemaContext;
        /// <summary>
        /// Invoked at most once per assignment, when a relationship cardinality in the legacy
        /// notation is first seen; NotifyLegacyCardinalitySubscriber clears it after the call.
        /// </summary>
        private DelegateCardinalityFormatDetected m_delegateCardinalityFormatDetected;

        /// <summary>
        /// Per-instance switch; the second pass honours it when either this or the static field
        /// below is true.
        /// </summary>
        private bool m_deserializesEmptyRelationshipConstraintsAsSupportingAnyClass = false;
        /// <summary>
        /// Static, so setting it affects every reader in the process, including those already
        /// created.
        /// </summary>
        private static bool m_deserializesEmptyRelationshipConstraintsAsSupportingAnyClassGlobally = false;

        #endregion
        #region constructor

        /// <summary>
        /// protected constructor which initializes a new ECSchemaXmlReader.
        /// </summary>
        protected ECSchemaXmlReader()
            {
            // The parameterless constructor always uses the default factory.
            m_schemaFactory = new ECSchemaDefaultFactory();
            }

        /// <summary>
        /// protected constructor which initializes a new ECSchemaXmlReader with the given IECSchemaFactory.
        /// </summary>
        /// <param name="factory"></param>
        protected ECSchemaXmlReader(IECSchemaFactory factory)
            {
            // A null factory is rejected here, so m_schemaFactory is never null after
            // construction.
            if (null == factory)
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "factory");

            m_schemaFactory = factory;
            }
        #endregion

        /// <summary>
        /// Accessor for the schema context object.  This will be passed to RetrieveSchema.  This maybe null.
        /// </summary>
        public object SchemaContext
            {
            get {return m_schemaContext;}
            set {m_schemaContext = value;}
            }

        /// <summary>
        /// Gets or sets whether or not this SchemaXmlReader will deserialize empty relationships
        /// by supporting any class in the constraint.  This should only be used when working with malformed ECSchema Xml and is not considered
        /// spec-compliant.
        /// </summary>
        public bool DeserializesEmptyRelationshipsAsSupportingAnyClass
            {
            // Read in the second pass only for domain relationship classes with an empty source or
            // target constraint.
            get { return m_deserializesEmptyRelationshipConstraintsAsSupportingAnyClass; }
            set { m_deserializesEmptyRelationshipConstraintsAsSupportingAnyClass = value; }
            }

        /// <summary>
        /// Gets or sets whether or not ALL ECSchemaXmlReaders will deserialize empty relationships
        /// by supporting any class in the constraint.  This can be used to set it globally rather than
        /// on an instance-by-instance basis.  This should only be used when working with malformed ECSchema Xml and is not considered
        /// spec-compliant.
        /// </summary>
        public static bool DeserializesEmptyRelationshipsAsSupportingAnyClassGlobally
            {
            get { return m_deserializesEmptyRelationshipConstraintsAsSupportingAnyClassGlobally; }
            set { m_deserializesEmptyRelationshipConstraintsAsSupportingAnyClassGlobally = value; }
            }

        /// <summary>
        /// Write-only; assigning replaces any delegate not yet invoked, and null disables the
        /// notification.
        /// </summary>
        public DelegateCardinalityFormatDetected DelegateCardinalityFormatDetected
            {
            set
                {
                // Stored without invocation; NotifyLegacyCardinalitySubscriber calls it during
                // property-set reading.
                m_delegateCardinalityFormatDetected = value;
                }
            }

        #region Public static deserialize methods
        // Try to convert a XML version fragment (such as "4.1l") to its components. Set returned value to default on error.
        internal static void ParseVersionNumber(out int versionMajor, out int versionMinor, string versionString)
            {
            // Defaults of 1.0 stay in place for a null or empty string and for a string without a
            // dot.
            versionMajor = 1;
            versionMinor = 0;

            if (null != versionString && versionString.Length > 0)
                {
                int dotPosition;
                // Only the first dot splits the string: "2.5" yields 2 and 5, while "7" has no dot
                // and yields 1 and 0.
                if (-1 != (dotPosition = versionString.IndexOf('.')))
                    {
                    try
                        {
                        // Each half is parsed independently and a failure is swallowed, so "x.3"
                        // yields major 1 and minor 3.
                        versionMajor = System.Int32.Parse(versionString.Substring(0, dotPosition), System.Globalization.CultureInfo.InvariantCulture);
                        }
                    catch
                        {
                        }

                    try
                        {
                        // Everything after the first dot is parsed, so "1.2.3" fails here and the
                        // minor version stays 0.
                        versionMinor = System.Int32.Parse(versionString.Substring(dotPosition+1), System.Globalization.CultureInfo.InvariantCulture);
                        }
                    catch
                        {
                        }
                    }
                }
            }
        #endregion

        #region protected deserialization methods
        /// <summary>
        /// Deserializes the classes and structs from XML using the given XmlTextReader, adding them to the previously constructed empty ECSchema
        /// </summary>
        /// <param name="reader">An Xml reader on the XML source.</param>
        protected void DeserializeFirstPass (XmlTextReader reader, IECSchema schema)
            {
            //THIS SHOULD BE CALLED BEFORE ANY OTHER FIRST PASS DESERIALIZE METHODS ARE CALLED
            List<string> commentLines = new List<string>();
            // Consumes the prolog, collecting comments until the first element; XML declaration
            // and whitespace nodes are simply read past.
            while (true)
                {
                if (reader.EOF)
                    return;
                
                // On an empty or element-less input the method returns without setting m_schema.
                if (!reader.Read())
                    return; // No schema found

                // Comments before the root element are later attached to the schema under the
                // "BeforeElement" key.
                if (reader.NodeType == XmlNodeType.Comment)
                    commentLines.Add(reader.Value);
                else if (reader.NodeType == XmlNodeType.Element)
                    break;
                }

            Dictionary<string, string> unrecognizedAttributes;
            // The reader is still on the root element here; GetAttributes returns it to the
            // element so DeserializeClassesAndStructs can read its start tag.
            Dictionary<string, string> attributes = GetAttributes(reader, out unrecognizedAttributes, SCHEMA_NAME_ATTRIBUTE, SCHEMA_NAMESPACE_PREFIX_ATTRIBUTE, NAMESPACE_ATTRIBUTE, SCHEMA_VERSION_ATTRIBUTE
                                                                 , DESCRIPTION_ATTRIBUTE, DISPLAY_LABEL_ATTRIBUTE);
            
            // May be null when the attribute is missing; the validation call below is what rejects
            // that case.
            string schemaName = GetAttribute(attributes, SCHEMA_NAME_ATTRIBUTE);
                                    
            // This is an important call. It will throw if the name is invalid. The schema must also have a valid name.
            ECNameValidation.Validate (schemaName);
            // Names and labels are interned throughout because the same strings repeat across
            // schemas and classes.
            schemaName = string.Intern (schemaName);

            // Supplemental detection is a plain substring test on the name, so any schema whose
            // name contains "_Supplemental" qualifies.
            m_schemaIsASupplemental = schemaName.Contains ("_Supplemental");

            string prefix = GetAttribute(attributes, SCHEMA_NAMESPACE_PREFIX_ATTRIBUTE);
            if (null != prefix)
                prefix = string.Intern (prefix);

            int versionMajor, versionMinor;
            string versionString = GetAttribute(attributes, SCHEMA_VERSION_ATTRIBUTE);
            ParseVersionNumber(out versionMajor, out versionMinor, versionString);

            // When a schema is passed in, the name, version and prefix read here are not applied
            // to it, but the description and display label below still overwrite its values.
            if (null == schema)
                m_schema = m_schemaFactory.CreateSchema(schemaName, versionMajor, versionMinor, prefix);
            else
                m_schema = schema;

            // A fresh comment container is created and set here, so any comment container the
            // passed-in schema already carried is replaced.
            if (commentLines.Count > 0)
                {
                XmlCommentContainer container = new XmlCommentContainer("BeforeElement", commentLines);
                XmlCommentAccessor.SetIn(m_schema, container);
                }
            ECObjects.Logger.debug ("ECSchemaXmlReader is reading \"" + m_schema.FullName + "\".");
            
            string description = GetAttribute(attributes, DESCRIPTION_ATTRIBUTE);
            if (null != description)
                m_schema.Description = string.Intern (description);

            string displayLabel = GetAttribute(attributes, DISPLAY_LABEL_ATTRIBUTE);
            if (null != displayLabel)
                m_schema.DisplayLabel = string.Intern(displayLabel);

            // Unrecognized root attributes are kept with the element name so they can be written
            // back with the schema.
            if (unrecognizedAttributes.Count > 0)
                {
                UnexpectedXmlAttributeContainer container = new UnexpectedXmlAttributeContainer(EC_SCHEMA_ELEMENT, unrecognizedAttributes);
                UnexpectedXmlAttributeAccessor.SetIn(m_schema, container);
                }

            // Continues on the same reader, which must still be on the root element.
            DeserializeClassesAndStructs(reader);
            }

        /// <summary>
        /// While true (see <see cref="SuppressMissingSchemaReferenceExceptions"/>), a referenced schema that cannot be
        /// located is skipped with a warning instead of failing the read.
        /// </summary>
        public static bool IgnoreMissingSchemaReferences { get; set; }

        /// <summary>
        /// Reads only the attributes of the ECSchema root element into schemaFileInfo, without reading the schema.
        /// Returns false when the XML has no ECSchema root element.
        /// </summary>
        protected static bool DeserializeSchemaAttributes (XmlTextReader reader, SchemaFileInfo schemaFileInfo)
            {
            try
                {
                // MoveToContent skips the declaration, comments and whitespace; anything but an
                // ECSchema element in EC_NAMESPACE_URI returns false.
                if (XmlNodeType.Element != reader.MoveToContent () || EC_SCHEMA_ELEMENT != reader.LocalName || EC_NAMESPACE_URI != reader.NamespaceURI)
                    return false;

                Dictionary<string, string> unexpectedAttributes;
                Dictionary<string, string> attributes = GetAttributes (reader, out unexpectedAttributes, SCHEMA_NAME_ATTRIBUTE, SCHEMA_NAMESPACE_PREFIX_ATTRIBUTE, NAMESPACE_ATTRIBUTE, SCHEMA_VERSION_ATTRIBUTE, DESCRIPTION_ATTRIBUTE, DISPLAY_LABEL_ATTRIBUTE);
                string schemaName = GetAttribute (attributes, SCHEMA_NAME_ATTRIBUTE);
                // A root without schemaName is treated as not being a schema file rather than as
                // an error.
                if (null == schemaName)
                    return false;

                int versionMajor, versionMinor;
                ParseVersionNumber (out versionMajor, out versionMinor, GetAttribute (attributes, SCHEMA_VERSION_ATTRIBUTE));
                schemaFileInfo.SchemaName            = schemaName;
                schemaFileInfo.VersionMajor          = versionMajor;
                schemaFileInfo.VersionMinor          = versionMinor;
                // Missing optional attributes become empty strings here, unlike
                // DeserializeFirstPass, which leaves the schema's values untouched.
                schemaFileInfo.SchemaNamespacePrefix = GetAttribute (attributes, SCHEMA_NAMESPACE_PREFIX_ATTRIBUTE) ?? string.Empty;
                // The root element has already been checked to be in EC_NAMESPACE_URI, so this
                // records that namespace.
                schemaFileInfo.SchemaNamespace       = reader.NamespaceURI;
                schemaFileInfo.Description           = GetAttribute (attributes, DESCRIPTION_ATTRIBUTE) ?? string.Empty;
                schemaFileInfo.DisplayLabel          = GetAttribute (attributes, DISPLAY_LABEL_ATTRIBUTE) ?? string.Empty;
                // Same substring rule as DeserializeFirstPass, so both agree on which files are
                // supplemental.
                schemaFileInfo.IsSupplemental        = schemaName.Contains ("_Supplemental");
                return true;
                }
            catch (XmlException e)
                {
                // Malformed XML surfaces as an ECXMLFormatError, thrown as whatever the throwing
                // policy returns.
                throw ThrowingPolicy.Apply (new ECObjectsException.ECXMLFormatError (e.Message, e));
                }
            }

        /// <summary>
        /// Returns null for an attribute that was absent; callers test for null to tell missing
        /// from present.
        /// </summary>
        private static string GetAttribute(Dictionary<string, string> expectedAttributes, string attributeKey)
            {
            string returnValue = null;
            expectedAttributes.TryGetValue(attributeKey, out returnValue);
            return returnValue;
            }

        /// <summary>
        /// Splits the current element's attributes into the expected names and the rest; with no
        /// expected names given, every attribute is returned as unexpected.
        /// </summary>
        private static Dictionary<string, string> GetAttributes(XmlTextReader reader, out Dictionary<string, string> unexpectedAttributes, params string[] expectedAttributeNames)
            {
            Dictionary<string, string> expectedAttributes = new Dictionary<string, string>();
            unexpectedAttributes = new Dictionary<string, string>();

            // An element without attributes leaves the reader where it is and both dictionaries
            // empty.
            if (!reader.MoveToFirstAttribute())
                return expectedAttributes;

            do
                {
                // Names are compared exactly, prefix included, so "ec:typeName" would land in the
                // unexpected set; Add cannot collide because well-formed XML has no duplicate
                // attribute names.
                if (ContainsName(expectedAttributeNames, reader.Name))
                    expectedAttributes.Add(reader.Name, reader.Value);
                else
                    unexpectedAttributes.Add(reader.Name, reader.Value);
                }
            while (reader.MoveToNextAttribute());

            // Returning to the element node is required: callers next call ReadStartElement, Skip
            // or IsEmptyElement, which need the reader on the element rather than an attribute.
            reader.MoveToElement();

            return expectedAttributes;
            }

        /// <summary>
        /// Ordinal, case-sensitive membership test; a null list matches nothing.
        /// </summary>
        private static bool ContainsName(IEnumerable<string> namesToSearch, string nameToMatch)
            {
            if (namesToSearch == null)
                return false;

            foreach (string name in namesToSearch)
                if (System.String.Equals(nameToMatch, name))
                    return true;

            return false;
            }

        /// <summary>
        /// Resolves the schema that owns a qualified name: a non-empty prefix must be an alias in
        /// the reference map, otherwise a non-EC namespace URI is matched by schema name and major
        /// version, and the schema being read is the fallback.
        /// </summary>
        IECSchema FindSchemaFromNamespace (string namespacePrefix, string namespaceURI, string classDeserializing)
            {
            IECSchema returnSchema = m_schema;
            // A prefix takes precedence over the namespace URI; the URI is consulted only when no
            // prefix is given.
            if (null != namespacePrefix && namespacePrefix.Length > 0)
                {
                // Lookup namespacePrefix in map, and if no joy, throw
                IECSchema existingSchema;
                // An unknown alias, or any alias before the first schema reference has been read,
                // throws a SchemaReferenceError naming the dependent class, this schema and the
                // prefix.
                if (null == m_referencedSchemaMap || !m_referencedSchemaMap.TryGetValue (namespacePrefix, out existingSchema))
                    throw new ECObjectsException.SchemaReferenceError(classDeserializing, m_schema.Name, namespacePrefix);

                returnSchema = existingSchema;
                }
            else if (null != namespaceURI && namespaceURI.Length > 0 && null != m_referencedSchemaMap && EC_NAMESPACE_URI != namespaceURI)
                {
                string expectedSchemaName;
                int expectedMajorVersion, expectedMinorVersion;
                // The namespace URI is parsed as a full schema name into a name and major and
                // minor versions.
                ECObjects.ParseFullSchemaName(out expectedSchemaName, out expectedMajorVersion, out expectedMinorVersion, namespaceURI);

                foreach (IECSchema referencedSchema in m_referencedSchemaMap.Values)
                    {
                    // The first referenced schema with the same name and major version wins, even
                    // when its minor version differs.
                    if (referencedSchema.Name.Equals(expectedSchemaName) && referencedSchema.VersionMajor == expectedMajorVersion)
                        {
                        // For example, a reference located with minor version 3 while the XML's
                        // URI states minor 2 is still returned, and the URI the XML used is
                        // recorded for that schema.
                        if (referencedSchema.VersionMinor != expectedMinorVersion)
                            AddOriginalSchemaVersionToMap(referencedSchema, namespaceURI);

                        return referencedSchema;
                        }
                    }
                }

            // Reached when there is no prefix and the URI is empty, is EC_NAMESPACE_URI, matches
            // no referenced schema, or no references exist; the result is then the schema being
            // read.
            return returnSchema;
            }

        /// <summary>
        /// Keeps only the first URI recorded for each located schema.
        /// </summary>
        void AddOriginalSchemaVersionToMap(IECSchema locatedSchema, string expectedSchemaFullName)
            {
            if (null == m_referencedSchemaOriginalVersionMap)
                m_referencedSchemaOriginalVersionMap = new Dictionary<IECSchema, string>();

            if (!m_referencedSchemaOriginalVersionMap.ContainsKey(locatedSchema))
                m_referencedSchemaOriginalVersionMap.Add(locatedSchema, expectedSchemaFullName);
            }

        /// <summary>
        /// Publishes the original-version map on the schema only once and only when some reference
        /// matched under a different minor version.
        /// </summary>
        internal void AddSchemaReferenceOriginalVersionMapToExtendedData()
            {
            if (null != m_referencedSchemaOriginalVersionMap && !SchemaReferenceOriginalVersionMapAccessor.IsContainedIn(m_schema))
                SchemaReferenceOriginalVersionMapAccessor.SetIn(m_schema, m_referencedSchemaOriginalVersionMap);
            }

        /// <summary>
        /// Never returns null: a missing class throws ClassNotFound naming the dependent class, the
        /// missing class and the schema's full name.
        /// </summary>
        static IECClass GetClassFromSchema (IECSchema schema, string className, string dependentClassName)
            {
                IECClass returnClass;
                // The null checks some callers make after this call therefore never fail.
                if ((returnClass = schema.GetClass (className)) == null)
                    throw new ECObjectsException.ClassNotFound (dependentClassName, className, schema.FullName);
                return returnClass;
            }

        /// <summary>
        /// Unrecognized or null strings, including differently cased ones, fall back to
        /// Referencing.
        /// </summary>
        static StrengthType StrengthFromString (string strStrength)
            {
            StrengthType returnValue = StrengthType.Referencing;   // default
            try
                {
                // Exact, case-sensitive comparisons against the strength table.
                if (STRENGTH_ATTRIBUTE_VALUEARRAY[0] == strStrength)
                    returnValue = StrengthType.Referencing;
                else if (STRENGTH_ATTRIBUTE_VALUEARRAY[1] == strStrength)
                    returnValue = StrengthType.Holding;
                else if (STRENGTH_ATTRIBUTE_VALUEARRAY[2] == strStrength)
                    returnValue = StrengthType.Embedding;
                }
            catch (Exception ex)
                {
                HandlingPolicy.Apply(ex);
                }

            return returnValue;
            }

        /// <summary>
        /// Anything other than "forward" or "backward", exactly as written, yields Forward.
        /// </summary>
        static RelatedInstanceDirection StrengthDirectionFromString(string strStrengthDirection)
            {
            RelatedInstanceDirection returnValue = RelatedInstanceDirection.Forward;   // default
            try
                {
                if (STRENGTHDIRECTION_ATTRIBUTE_VALUEARRAY[0] == strStrengthDirection)
                    returnValue = RelatedInstanceDirection.Forward;
                else if (STRENGTHDIRECTION_ATTRIBUTE_VALUEARRAY[1] == strStrengthDirection)
                    returnValue = RelatedInstanceDirection.Backward;
                }
            catch (Exception ex)
                {
                HandlingPolicy.Apply(ex);
                }

            return returnValue;
            }

        /// <summary>
        /// First-pass walk over the root's direct children, creating or updating one class per
        /// ECClass or ECRelationshipClass element; properties and other content are skipped here
        /// and read in the second pass.
        /// </summary>
        void DeserializeClassesAndStructs (XmlTextReader reader)
            {
            try
                {
                // A root that is not ECSchema in EC_NAMESPACE_URI is reported as a header error
                // carrying the expected namespace.
                reader.ReadStartElement (EC_SCHEMA_ELEMENT, EC_NAMESPACE_URI);
                }
            catch (XmlException ex)
                {
                throw new ECObjectsException.ECXMLHeaderError (EC_NAMESPACE_URI, ex);
                }

            // Each iteration handles one child node and then Skips its whole subtree, so only
            // top-level elements are seen.
            do
                {
                IECClass ecClass = null;
                bool createdNewClass = false;
                // Whitespace, comments and other non-element nodes go straight to the Skip at the
                // bottom.
                if (reader.NodeType == XmlNodeType.Element)
                    {
                    Dictionary<string, string> unrecognizedAttributes;
                    Dictionary<string, string> attributes = GetAttributes(reader, out unrecognizedAttributes
                                                                            , TYPE_NAME_ATTRIBUTE, STRENGTH_ATTRIBUTE, STRENGTHDIRECTION_ATTRIBUTE, DESCRIPTION_ATTRIBUTE
                                                                            , DISPLAY_LABEL_ATTRIBUTE, IS_CUSTOMATTRIBUTE_ATTRIBUTE, IS_DOMAINCLASS_ATTRIBUTE, IS_STRUCT_ATTRIBUTE);

                    string typeName = GetAttribute(attributes, TYPE_NAME_ATTRIBUTE);
                    // Elements outside EC_NAMESPACE_URI, or with other local names such as
                    // ECSchemaReference, leave ecClass null and are ignored in this pass.
                    if (EC_NAMESPACE_URI == reader.NamespaceURI)
                        {
                        if (EC_CLASS_ELEMENT == reader.LocalName || EC_RELATIONSHIP_CLASS_ELEMENT == reader.LocalName)
                            {
                            // Throws InvalidTypeNameException with the schema's full name when
                            // typeName is missing or invalid.
                            ValidateECClassTypeName(typeName);
                            typeName = string.Intern(typeName);

                            // A class already in the schema, for example in a schema passed to
                            // DeserializeFirstPass, is reused; only its description, label and
                            // flags are updated.
                            ecClass = m_schema.GetClass(typeName);
                            if (null == ecClass)
                                {
                                createdNewClass = true;
                                if (EC_RELATIONSHIP_CLASS_ELEMENT == reader.LocalName)
                                    {
                                    // Strength and direction are applied only when the
                                    // relationship class is created here, not to a reused one.
                                    ecClass = m_schemaFactory.CreateRelationshipClass(m_schema, typeName, null);
                                    string str;
                                    // An absent attribute keeps the default the factory gave the
                                    // new relationship class.
                                    if (null != (str = GetAttribute(attributes, STRENGTH_ATTRIBUTE)))
                                        ((ECRelationshipClass)ecClass).Strength = StrengthFromString(str);
                                    if (null != (str = GetAttribute(attributes, STRENGTHDIRECTION_ATTRIBUTE)))
                                        ((ECRelationshipClass)ecClass).StrengthDirection = StrengthDirectionFromString(str);
                                    }
                                else
                                    {
                                    string strIsStruct;
                                    // Boolean.Parse accepts only "true" or "false", ignoring case
                                    // and surrounding whitespace; any other value throws out of
                                    // this pass, unlike the guarded re-parse below.
                                    bool isStruct = (null != (strIsStruct = GetAttribute(attributes, IS_STRUCT_ATTRIBUTE))) && Boolean.Parse(strIsStruct);
                                    ecClass = m_schemaFactory.CreateClass(m_schema, typeName, null, isStruct);
                                    }
                                }


                            // Description and label are applied to new and reused classes alike.
                            string description = GetAttribute(attributes, DESCRIPTION_ATTRIBUTE);
                            if (null != description)
                                ecClass.Description = string.Intern(description);

                            string displayLabel = GetAttribute(attributes, DISPLAY_LABEL_ATTRIBUTE);
                            if (null != displayLabel)
                                ecClass.DisplayLabel = string.Intern(displayLabel);

                            // Each flag is parsed separately and an unparsable value is ignored,
                            // so one bad flag does not stop the others from being applied.
                            try
                                {
                                string attrValue = GetAttribute(attributes, IS_STRUCT_ATTRIBUTE);
                                if (null != attrValue)
                                    ecClass.IsStruct = Boolean.Parse(attrValue);
                                }
                            catch 
                                {}

                            try
                                {
                                string attrValue = GetAttribute(attributes, IS_CUSTOMATTRIBUTE_ATTRIBUTE);
                                if (null != attrValue)
                                    ecClass.IsCustomAttribute = Boolean.Parse(attrValue);
                                }
                            catch 
                                {}

                            // IsCustomAttribute is set first, so a custom attribute class with no
                            // isDomainClass attribute becomes non-domain while other classes keep
                            // the constructor's default.
                            try
                                {
                                // Note: if nothing is specified, then leave the default value set by the constructor.
                                string attrValue = GetAttribute(attributes, IS_DOMAINCLASS_ATTRIBUTE);
                                if (null != attrValue)
                                    ecClass.IsDomainClass = Boolean.Parse(attrValue);
                                else if (ecClass.IsCustomAttribute)
                                    ecClass.IsDomainClass = false;
                                }
                            catch 
                                {}
                            }
                        }
                    // Only want to create new class if it passes element test. - may be schemaref or something more interesting in a future spec
                    if (null != ecClass)
                        {
                        // Unrecognized attributes are recorded and the class added only when it
                        // was created here, so a reused class is not added twice.
                        if (createdNewClass)
                            {
                            if (unrecognizedAttributes.Count > 0)
                                {
                                UnexpectedXmlAttributeContainer container = new UnexpectedXmlAttributeContainer(EC_CLASS_ELEMENT, unrecognizedAttributes);
                                UnexpectedXmlAttributeAccessor.SetIn(ecClass, container);
                                }

                            // Adding during the first pass lets later base-class, struct and
                            // constraint references find any class regardless of its position in
                            // the file.
                            m_schema.AddClass(ecClass);
                            }
                        }
                    }
                else if (reader.NodeType == XmlNodeType.EndElement)
                    break;
                // Skip moves past the entire class element, properties included; the loop stops at
                // the root's end element or at EOF.
                reader.Skip();
                }
            while (!reader.EOF);
            }

        /// <summary>
        /// Wraps any name-validation failure in InvalidTypeNameException with the schema's full
        /// name, thrown as the throwing policy returns it.
        /// </summary>
        void ValidateECClassTypeName (string typeName)
            {
            try
                {
                ECNameValidation.Validate(typeName);
                }
            catch (Exception ex)
                {
                throw ThrowingPolicy.Apply (new ECObjectsException.InvalidTypeNameException (m_schema.FullName, typeName, ex));
                }
            }

        /// <summary>
        /// Deserializes the properties and relationship constraints from XML using the given XmlTextReader, supplementing the ECClasses and StructClasses added to the ECSchema by DeserializeClassesAndStructs.
        /// </summary>
        /// <param name="reader">An Xml reader on the XML source.</param>
        protected void DeserializeSecondPass (XmlTextReader reader)
            {
            try
                {
                // Requires a reader positioned at or before the root element; it cannot reuse the
                // first-pass reader, which has already moved past the root's children.
                reader.ReadStartElement (EC_SCHEMA_ELEMENT, EC_NAMESPACE_URI);
                }
            catch (System.Xml.XmlException ex)
                {
                throw new ECObjectsException.ECXMLHeaderError (EC_NAMESPACE_URI, ex);
                }

            // Target for comments before a top-level ECCustomAttributes element: the schema until
            // the first class is processed, afterwards the most recently processed class.
            IExtendable extendableElement = m_schema;
            List<string> commentLines = new List<string>();

            do
                {
                IECClass ecClass = null;
                // Comments accumulate until the next element or end element claims them through
                // SaveCommentsToExtendableElement.
                if (reader.NodeType == XmlNodeType.Comment)
                    {
                    commentLines.Add(reader.Value);
                    }
                else if (reader.NodeType == XmlNodeType.Element)
                    {
                    string typeName = reader.GetAttribute(TYPE_NAME_ATTRIBUTE);
                    // Schema references are handled in document order, so a reference must appear
                    // before any class that uses its alias.
                    if (EC_SCHEMAREFERENCE_ELEMENT == reader.LocalName)
                        {
                        //We can only create and serialize schema references in the schema's commentLines dictionary when we have the alias of the schema that is being referenced.
                        //So we must do this before we call DeserializeSchemaReference.
                        if (commentLines.Count > 0)
                            {
                            string alias = reader.GetAttribute(SCHEMAREF_PREFIX_ATTRIBUTE);
                            // Comments before a reference are stored on the schema under the
                            // reference's prefix, which can therefore be null when the prefix
                            // attribute is missing.
                            SaveCommentsToExtendableElement(m_schema, alias, ref commentLines);
                            }
                        // DeserializeSchemaReference always leaves the reader past the reference
                        // element, whether it was used, ignored or skipped.
                        DeserializeSchemaReference(reader, m_schema);
                        // In a do-while, continue jumps to the EOF test, so the reader.Skip at the
                        // bottom is not run a second time.
                        continue;
                        }
                    else if (EC_CUSTOM_ATTRIBUTES_ELEMENT == reader.LocalName)
                        {
                        // Only the comments are taken here; the custom attributes themselves are
                        // read in the third pass, and the Skip below passes over them.
                        SaveCommentsToExtendableElement(extendableElement, "ECCustomAttributes:BeforeElement", ref commentLines);
                        }
                    else if (EC_NAMESPACE_URI == reader.NamespaceURI && (EC_CLASS_ELEMENT == reader.LocalName || EC_RELATIONSHIP_CLASS_ELEMENT == reader.LocalName))
                        {
                        // Throws for a missing or invalid typeName even though the first pass
                        // already validated the same elements.
                        ValidateECClassTypeName(typeName);
                        ecClass = m_schema.GetClass(typeName);
                        if (null != ecClass)
                            {
                            // A class element that the first pass did not register leaves ecClass
                            // null and keeps the pending comments for the next element.
                            SaveCommentsToExtendableElement(ecClass, "BeforeElement", ref commentLines);

                            IECClass baseClass = null;
                            string strBaseClassName = reader.GetAttribute(BASECLASS_ATTRIBUTE);
                            string baseClassName = null;
                            string baseNamespacePrefix = null;
                            // "prefix:Name" is split into its parts; an unqualified name leaves
                            // the prefix empty or null, which resolves to this schema.
                            if (null != strBaseClassName)
                                ECObjects.ParseClassName(out baseClassName, out baseNamespacePrefix, strBaseClassName);

                            if (null != baseClassName)
                                {
                                // An unknown prefix throws SchemaReferenceError and a missing
                                // class throws ClassNotFound, so a bad baseClass stops the pass.
                                IECSchema baseSchema = FindSchemaFromNamespace(baseNamespacePrefix, null, baseClassName);
                                baseClass = GetClassFromSchema(baseSchema, baseClassName, typeName);
                                }

                            // Attribute-form base classes are added before the property set, which
                            // can add further base classes through BaseClass child elements.
                            if (null != baseClass)
                                ecClass.AddBaseClass(baseClass);

                            // Parse all properties and relationship constraints for this class/struct.
                            DeserializePropertySet(ecClass, reader);

                            // Only domain relationship classes are checked for empty ends;
                            // supplemental schemas mark their relationships non-domain during the
                            // property set, so they are not checked.
                            if (EC_RELATIONSHIP_CLASS_ELEMENT == reader.LocalName && ecClass.IsDomainClass)
                                {
                                // We can only do a partial CanBeValidated on the relationship class here because another custom attribute could add propertipes that could affect validation.  Schema.CanBeValidated should be called after the second pass of deserialization.
                                IECRelationshipClass relationshipClass = ecClass as IECRelationshipClass;
                                if (null != relationshipClass)
                                    {
                                    int sourceClassCount = relationshipClass.Source.GetClassCount();
                                    int targetClassCount = relationshipClass.Target.GetClassCount();
                                    
                                    // With neither flag set, an empty source or target throws
                                    // RelationshipConstraintsMissing; with either flag set, the
                                    // condition is logged at info level and reading continues.
                                    if (0 == sourceClassCount || 0 == targetClassCount)
                                        {
                                        if (DeserializesEmptyRelationshipsAsSupportingAnyClass || DeserializesEmptyRelationshipsAsSupportingAnyClassGlobally)
                                            {
                                            string errorMessage = "ECRelationshipClass " + relationshipClass.Name + " is unconstrained on source or target. That constraint will be interpreted as \"AnyClass\".";
                                            if (null != m_schema && null != m_schema.Name)
                                                errorMessage = "In ECSchema " + m_schema.Name + " " + errorMessage;

                                            ECObjects.Logger.info(errorMessage);
                                            }
                                        else
                                            {
                                            throw ThrowingPolicy.Apply(new ECObjectsException.RelationshipConstraintsMissing(relationshipClass.Name));
                                            }
                                        }

                                    // Reached with an empty end only when one of the flags is set,
                                    // since otherwise the throw above leaves the method; that end
                                    // then accepts any class.
                                    if (0 == sourceClassCount)
                                        ECRelationshipUtility.SetSupportForAnyClass(relationshipClass.Source);

                                    if (0 == targetClassCount)
                                        ECRelationshipUtility.SetSupportForAnyClass(relationshipClass.Target);
                                    }
                                }

                            // Later top-level ECCustomAttributes comments are attached to this
                            // class.
                            extendableElement = ecClass;
                            }
                        }
                    }
                else if (reader.NodeType == XmlNodeType.EndElement)
                    {
                    // Comments just before the root's closing tag are stored under
                    // "InsideElementEnd"; the loop then continues to EOF.
                    SaveCommentsToExtendableElement(m_schema, "InsideElementEnd", ref commentLines);
                    }

                // Skips the whole current element, including the class subtree that
                // DeserializePropertySet left positioned on its end element.
                reader.Skip();
                }
            while (!reader.EOF);

            // Comments after the root element, collected until EOF, are stored under
            // "AfterElement".
            SaveCommentsToExtendableElement(m_schema, "AfterElement", ref commentLines);
            }

        /// <summary>
        /// Moves pending comments onto an element's comment container under a key, creating and
        /// attaching the container on first use; if the key is already taken, the new comments are
        /// dropped.
        /// </summary>
        private static void SaveCommentsToExtendableElement(IExtendable extendableElement, string commentKey, ref List<string> comments)
            {
            // With nothing pending, no container is created, so elements without comments get no
            // comment data.
            if (comments.Count <= 0)
                return;

            XmlCommentContainer container = null;
            if (!XmlCommentAccessor.TryGetFrom(extendableElement, out container))
                {
                container = new XmlCommentContainer();
                XmlCommentAccessor.SetIn(extendableElement, container);
                }

            // The first comments stored under a key win; for example, a second "InsideElementEnd"
            // on the same element is discarded.
            if (!container.CommentsByElementName.ContainsKey(commentKey))
                container[commentKey] = comments;

            // The caller's list is replaced rather than cleared because the container may now hold
            // the old list instance, and later comments must not be appended to it.
            comments = new List<string>();
            }

        /// <summary>
        /// Resolves one ECSchemaReference element and records its alias in m_referencedSchemaMap,
        /// or ignores it; every path leaves the reader past the element.
        /// </summary>
        void DeserializeSchemaReference (XmlTextReader reader, IECSchema parentSchema)
            {
            //THIS SHOULD BE CALLED BEFORE ANY OTHER SECOND PASS DESERIALIZE METHODS ARE CALLED

            Dictionary<string, string> unexpectedAttributes;
            // Attributes beyond name, prefix and version are kept and written to the schema's
            // shared unexpected-attribute container below.
            Dictionary<string, string> expectedAttributes = GetAttributes(reader, out unexpectedAttributes, SCHEMAREF_NAME_ATTRIBUTE, SCHEMAREF_PREFIX_ATTRIBUTE, SCHEMAREF_VERSION_ATTRIBUTE);
                                                      
            string name = GetAttribute (expectedAttributes, SCHEMAREF_NAME_ATTRIBUTE);
            string alias = GetAttribute(expectedAttributes, SCHEMAREF_PREFIX_ATTRIBUTE);
            string versionString = GetAttribute(expectedAttributes, SCHEMAREF_VERSION_ATTRIBUTE);

            // Checked before the required-attribute tests, so a matching reference is skipped even
            // if other attributes are missing.
            if (IsOpenPlantPidCircularReferenceSpecialCase(name))
                {
                // Skip this element, otherwise we'll never be able to resolve the circular reference to OPPid
                reader.Skip();
                return;
                }

            ECObjects.Logger.debug ("Handling ECSchemaReference from \"" + m_schema.FullName + "\" to name=\"" + name + "\", version=\"" + versionString + "\", prefix=\"" + alias + "\".");
            // Missing name, version and prefix each throw a localized ECXMLFormatError that
            // carries the reader's line and position.
            if (null == name)
                throw ThrowingPolicy.Apply (new ECObjectsException.ECXMLFormatError (string.Format (CultureInfo.CurrentCulture, ECObjects.GetLocalizedString ("ElementMustHaveXmlAttribute"), EC_SCHEMAREFERENCE_ELEMENT, SCHEMAREF_NAME_ATTRIBUTE), reader.LineNumber, reader.LinePosition));

            ECNameValidation.Validate (name);
            name = string.Intern (name);

            // Since we always serialize the version number of the referenced schemas, the deserializer is very picky and requires
            // that we know a version number.  Eventually we could allow default values, but the serializer should be changed first.
            if (null == versionString)
                throw ThrowingPolicy.Apply (new ECObjectsException.ECXMLFormatError (string.Format (CultureInfo.CurrentCulture, ECObjects.GetLocalizedString ("ElementMustHaveXmlAttribute"), EC_SCHEMAREFERENCE_ELEMENT, SCHEMAREF_VERSION_ATTRIBUTE), reader.LineNumber, reader.LinePosition));

            // The prefix is required because it becomes the key classes use in "prefix:Name"
            // references.
            if (null == alias)
                throw ThrowingPolicy.Apply (new ECObjectsException.ECXMLFormatError (string.Format (CultureInfo.CurrentCulture, ECObjects.GetLocalizedString ("ElementMustHaveXmlAttribute"), EC_SCHEMAREFERENCE_ELEMENT, SCHEMAREF_PREFIX_ATTRIBUTE), reader.LineNumber, reader.LinePosition));

            alias = string.Intern(alias);

            int versionMajor, versionMinor;
            ParseVersionNumber (out versionMajor, out versionMinor, versionString);

            // A reference to a schema with the same name, of any version, is logged and skipped
            // rather than located.
            if (parentSchema.Name == name)
                {
                string error = parentSchema.FullName + " references itself. The deserialization process continued after ignoring this self-reference.";
                ECObjects.Logger.info(error);
                reader.Skip();
                return;
                }
            
            IECSchema referencedSchema;
            try
                {
                // Asks for the latest compatible version of the named schema, passing
                // SchemaContext when set and otherwise this reader as the context.
                referencedSchema = ECObjects.LocateSchema(name, versionMajor, versionMinor, SchemaMatchType.LatestCompatible, parentSchema, m_schemaContext != null ? m_schemaContext : this);
                }
            catch (Exception ex)
                {
                // Any exception from locating is wrapped in SchemaNotFound with the parent schema,
                // name and version string.
                throw ThrowingPolicy.Apply(new ECObjectsException.SchemaNotFound(parentSchema, name, versionString, ex));
                }

            // A null result fails only when IgnoreMissingSchemaReferences is false; otherwise a
            // warning is logged and classes that use the alias later fail with
            // SchemaReferenceError.
            if (null == referencedSchema)
                {
                if (!IgnoreMissingSchemaReferences)
                    throw ThrowingPolicy.Apply (new ECObjectsException.SchemaNotFound (parentSchema, name, versionString));
                ECObjects.Logger.warning ("The schema \"" + name + "." + versionString + "\" referenced by \"" + parentSchema.FullName + "\" was not found and is ignored.");
                reader.Skip ();
                return;
                }

            if (null == m_referencedSchemaMap)
                m_referencedSchemaMap = new Dictionary<string,IECSchema>();

            // Dictionary.Add throws ArgumentException when two references use the same alias.
            m_referencedSchemaMap.Add (alias, referencedSchema);

            // The extra attributes are keyed by the located schema's own namespace prefix, not by
            // the alias written in the XML.
            if (unexpectedAttributes.Count > 0)
                SetUnexpectedAttributesOnSharedContainer(parentSchema, unexpectedAttributes, referencedSchema.NamespacePrefix);

            reader.Skip();
            }

        /// <summary>
        /// Returns true only when the schema being read has one of two specific full names and the
        /// reference targets one specific schema name; DeserializeSchemaReference skips that
        /// reference.
        /// </summary>
        private bool IsOpenPlantPidCircularReferenceSpecialCase(string schemaName)
        {
            // We will not attempt to deserialize the reference from OPPidSuppMap to OPPid 
            // If we did, we would never be able to resolve the reference.
            return (m_schema.FullName == "OpenPlant_Supplemental_Mapping_OPPID.01.01" || m_schema.FullName == "OpenPlant_Supplemental_Mapping_OPPID.01.02")
                && schemaName == "OpenPlant_PID";
        }

        /// <summary>
        /// Reads the children of a constraint Class element, or of a Key inside it, adding each
        /// Property name as a key property and keying comments and extra attributes by the caller's
        /// constraint key.
        /// </summary>
        private void DeserializeRelationshipKey(IECRelationshipClass relClass, IECRelationshipConstraintClass constraintClass, string baseUnexpectedAttrbiuteKey, XmlTextReader reader)
            {
            // An empty Class element has no keys; the reader stays on it and the caller's Skip
            // moves past it.
            if (reader.IsEmptyElement)
                return;

            // Read beyond the CustomAttribute start element 
            reader.ReadStartElement();
            List<string> commentLines = new List<string>();

            string keyPropertyName = "";

            do
                {
                // Returns with the reader on the closing tag of the Class or Key being read; the
                // caller's Skip then moves past it.
                if(XmlNodeType.EndElement == reader.NodeType)
                    {
                    string commentKey = baseUnexpectedAttrbiuteKey + ":";
                    // For example, with key "Source:Foo", comments before </Key> go to
                    // "Source:Foo:Key:InsideElementEnd" and those before </Class> go to
                    // "Source:Foo:InsideElementEnd".
                    if(EC_CONSTRAINTKEY_ELEMENT == reader.Name)
                        commentKey += "Key:";

                    commentKey += "InsideElementEnd";
                    SaveCommentsToExtendableElement(relClass, commentKey, ref commentLines);
                    return;
                    }
                else if (XmlNodeType.Comment == reader.NodeType)
                    {
                    // Comments are skipped here directly and continue goes to the EOF test, so
                    // they never reach the element tests.
                    commentLines.Add(reader.Value);
                    reader.Skip();
                    continue;
                    }
                else if(XmlNodeType.Element != reader.NodeType)
                    {
                    reader.Skip();
                    continue;
                    }

                // Only Key and Property in EC_NAMESPACE_URI do anything; other element names fall
                // through to the Skip below.
                if (EC_NAMESPACE_URI == reader.NamespaceURI)
                    {
                    if(EC_CONSTRAINTKEY_ELEMENT == reader.LocalName)
                        {
                        // All Key elements of one constraint class share this key, so a second
                        // Key's comments and attributes meet those of the first.
                        string keyCommentKey = baseUnexpectedAttrbiuteKey + ":Key";
                        SaveCommentsToExtendableElement(relClass, keyCommentKey + ":BeforeElement", ref commentLines);

                        Dictionary<string, string> unexpectedAttributes;
                        // Called with no expected names, so every Key attribute comes back as
                        // unexpected.
                        GetAttributes(reader, out unexpectedAttributes);

                        if (unexpectedAttributes.Count > 0)
                            SetUnexpectedAttributesOnSharedContainer(relClass, unexpectedAttributes, keyCommentKey);

                        // Recurses to read the Key's Property children; it returns on </Key>,
                        // which the Skip below then moves past.
                        DeserializeRelationshipKey(relClass, constraintClass, baseUnexpectedAttrbiuteKey, reader);
                        }
                    else if(EC_KEYPROPERTY_ELEMENT == reader.LocalName)
                        {
                        Dictionary<string, string> unexpectedAttributes;
                        Dictionary<string, string> expectedAttbitues = GetAttributes(reader, out unexpectedAttributes, KEYPROPERTYNAME_ATTRIBUTE);

                        // Null when the Property element has no name attribute; the value is
                        // passed on unchanged.
                        keyPropertyName = GetAttribute(expectedAttbitues, KEYPROPERTYNAME_ATTRIBUTE);

                        constraintClass.AddKeyProperty(keyPropertyName);

                        // Per-property key, for example "Source:Foo.Id" for a property named Id of
                        // constraint class Foo on the source end.
                        string keyPropertyCommentKey = baseUnexpectedAttrbiuteKey + "." + keyPropertyName;
                        SaveCommentsToExtendableElement(relClass, keyPropertyCommentKey, ref commentLines);

                        if (unexpectedAttributes.Count > 0)
                            SetUnexpectedAttributesOnSharedContainer(relClass, unexpectedAttributes, keyPropertyCommentKey);
                        }
                    }
                else if (EC_CUSTOM_ATTRIBUTES_ELEMENT == reader.LocalName)
                    {
                    SaveCommentsToExtendableElement(relClass, "ECCustomAttributes:BeforeElement", ref commentLines);
                    }

                // Moves past the element just processed, or past the Key end element left by the
                // recursive call.
                reader.Skip();
                }
            while (!reader.EOF);
            }

        /// <summary>
        /// Reads the children of a Source or Target element, adding each named Class to the
        /// constraint and then reading its keys.
        /// </summary>
        void DeserializeRelationshipConstraintClasses (IECRelationshipConstraint constraint, string relationshipEndPoint, XmlTextReader reader, IECRelationshipClass relClass)
            {
            if (reader.IsEmptyElement)
                return;

            // Read beyond the CustomAttribute start element 
            reader.ReadStartElement();

            string strConstraintClassName = null;
            string constraintClassName = null;
            IECClass constraintClass = null;
            List<string> commentLines = new List<string>();
            do
                {
                // Leaves the reader on the constraint's end element for the caller's Skip, storing
                // pending comments under "<end>:InsideElementEnd".
                if(XmlNodeType.EndElement == reader.NodeType)
                    {
                    SaveCommentsToExtendableElement(relClass, relationshipEndPoint + ":InsideElementEnd", ref commentLines);
                    return;
                    }
                else if (XmlNodeType.Comment == reader.NodeType)
                    {
                    // A comment node has no namespace and no local name, so neither element test
                    // matches and it reaches the Skip at the bottom.
                    commentLines.Add(reader.Value);
                    }
                else if (XmlNodeType.Element != reader.NodeType)
                    {
                    reader.Skip();
                    continue;
                    }

                // Other elements in EC_NAMESPACE_URI are ignored here, apart from a nested
                // ECCustomAttributes, whose content is read in the third pass.
                if (EC_NAMESPACE_URI == reader.NamespaceURI && EC_CONSTRAINTCLASS_ELEMENT == reader.LocalName)
                    {
                    Dictionary<string, string> unexpectedAttributes;
                    Dictionary<string, string> expectedAttributes = GetAttributes(reader, out unexpectedAttributes, CONSTRAINTCLASSNAME_ATTRIBUTE);
                    strConstraintClassName = GetAttribute(expectedAttributes, CONSTRAINTCLASSNAME_ATTRIBUTE);

                    string constraintClassNamespacePrefix;
                    // Splits "prefix:Name"; a class attribute that is missing or cannot be split
                    // leaves the name null, and that Class element is ignored.
                    ECObjects.ParseClassName(out constraintClassName, out constraintClassNamespacePrefix, strConstraintClassName);

                    if (null != constraintClassName)
                        {
                        IECSchema existingSchema = FindSchemaFromNamespace(constraintClassNamespacePrefix, null, constraintClassName);
                        constraintClass = GetClassFromSchema(existingSchema, constraintClassName, relClass.Name);
                        // The class is resolved through the alias map, so an unknown prefix or
                        // missing class throws before anything is added.
                        IECRelationshipConstraintClass relationshipConstraint = constraint.AddClass(constraintClass);

                        // Keyed by end and the class name as written, for example
                        // "Target:ref:Pipe".
                        string constraintCommentKey = relationshipEndPoint + ":" + strConstraintClassName;
                        SaveCommentsToExtendableElement(relClass, constraintCommentKey, ref commentLines);

                        if (unexpectedAttributes.Count > 0)
                            SetUnexpectedAttributesOnSharedContainer(relClass, unexpectedAttributes, constraintCommentKey);

                        // Returns on the Class end element, or stays on an empty Class, so the
                        // Skip below moves past it either way.
                        DeserializeRelationshipKey(relClass, relationshipConstraint, constraintCommentKey, reader);
                        }
                    }
                else if (EC_CUSTOM_ATTRIBUTES_ELEMENT == reader.LocalName)
                    {
                    SaveCommentsToExtendableElement(relClass, "ECCustomAttributes:" + relationshipEndPoint + ":BeforeElement", ref commentLines);
                    }

                // Every branch that does not return ends here, so the loop advances by one element
                // or node per iteration.
                reader.Skip();
                }
            while (!reader.EOF);
            }

        /// <summary>
        /// Fires the subscriber once and clears it, so a schema with many legacy cardinalities
        /// notifies only once per assignment.
        /// </summary>
        private void NotifyLegacyCardinalitySubscriber()
            {
            if(null != m_delegateCardinalityFormatDetected)
                {
                m_delegateCardinalityFormatDetected();
                m_delegateCardinalityFormatDetected = null;
                }
            }

        /// <summary>
        /// Second-pass reading of a class element's children: base classes, properties of each kind
        /// and relationship ends, each attached to classDefinition.
        /// </summary>
        void DeserializePropertySet (IECClass classDefinition, XmlTextReader reader)
            {
            // A self-closing class element has no properties; the reader stays on it for the
            // caller's Skip.
            if (reader.IsEmptyElement)
                return;

            // Read beyond the CustomAttribute start element 
            reader.ReadStartElement();
            List<string> commentLines = new List<string>();

           do
                {
                // The method returns on the class's end element, which the caller's Skip then
                // moves past.
                if(XmlNodeType.EndElement == reader.NodeType)
                    {
                    SaveCommentsToExtendableElement(classDefinition, "InsideElementEnd", ref commentLines);
                    return;
                    }
                else if (XmlNodeType.Comment == reader.NodeType)
                    {
                    // The comment node falls through to the namespace test, fails it and is
                    // skipped by the outer else.
                    commentLines.Add(reader.Value);
                    }
                else if(XmlNodeType.Element != reader.NodeType)
                    {
                    reader.Skip();
                    continue;
                    }

                if (EC_NAMESPACE_URI == reader.NamespaceURI)
                    {
                    // BaseClass elements add base classes in addition to any given by the
                    // baseClass attribute.
                    if (EC_BASE_CLASS_ELEMENT == reader.LocalName)
                        {
                        Dictionary<string, string> unexpectedAttributes;
                        GetAttributes(reader, out unexpectedAttributes);
                        // ReadElementString reads the text and moves past </BaseClass>, which is
                        // why this branch has no Skip.
                        string baseClassName = reader.ReadElementString();

                        string baseClassNamespacePrefix;
                        string baseClassUnqualifiedName;
				        // Text such as "ref:Base" splits into prefix "ref" and name "Base";
				        // unqualified text resolves to this schema.
				        ECObjects.ParseClassName(out baseClassUnqualifiedName, out baseClassNamespacePrefix, baseClassName);

				        if (null != baseClassUnqualifiedName)
					        {
                            IECSchema existingSchema = FindSchemaFromNamespace (baseClassNamespacePrefix, null, baseClassUnqualifiedName);
                            // Throws ClassNotFound for a missing base class, so the null test
                            // below never skips.
                            IECClass baseClass = GetClassFromSchema (existingSchema, baseClassUnqualifiedName, classDefinition.Name);
					        if (null != baseClass)
						        classDefinition.AddBaseClass (baseClass);

                            if (unexpectedAttributes.Count > 0)
                                SetUnexpectedAttributesOnSharedContainer(classDefinition, unexpectedAttributes, "BaseClass:" + baseClassName);

                            // Extra attributes and comments are keyed by the base class text as
                            // written, such as "BaseClass:ref:Base" and "BeforeElement:ref:Base".
                            SaveCommentsToExtendableElement(classDefinition, "BeforeElement:" + baseClassName, ref commentLines);
					        }
                        }
                    else
                        {
                        Dictionary<string, string> unexpectedAttributes;
                        // One attribute set covers every child kind; attributes irrelevant to a
                        // kind are simply unused for it.
                        Dictionary<string, string> expectedAttributes = GetAttributes(reader, out unexpectedAttributes
                                                                                    , PROPERTY_NAME_ATTRIBUTE, TYPE_NAME_ATTRIBUTE, DESCRIPTION_ATTRIBUTE, DISPLAY_LABEL_ATTRIBUTE, READONLY_ATTRIBUTE
                                                                                    , MAXIMUM_VALUE_ATTRIBUTE, MINIMUM_VALUE_ATTRIBUTE, MIN_OCCURS_ATTRIBUTE, MAX_OCCURS_ATTRIBUTE
                                                                                    , CARDINALITY_ATTRIBUTE, POLYMORPHIC_ATTRIBUTE, ROLELABEL_ATTRIBUTE, IS_STRUCT_ATTRIBUTE);

                        // The property name is passed to the factory unchecked here; a missing
                        // name reaches CreateProperty as null.
                        string propertyName = GetAttribute(expectedAttributes, PROPERTY_NAME_ATTRIBUTE);
                        if (null != propertyName)
                            propertyName = string.Intern(propertyName);

                        string typeName = GetAttribute(expectedAttributes, TYPE_NAME_ATTRIBUTE);
                        if (null != typeName)
                            typeName = string.Intern(typeName);

                        string description = GetAttribute(expectedAttributes, DESCRIPTION_ATTRIBUTE);
                        if (null != description)
                            description = string.Intern(description);

                        string displayLabel = GetAttribute(expectedAttributes, DISPLAY_LABEL_ATTRIBUTE);
                        if (null != displayLabel)
                            displayLabel = string.Intern(displayLabel);

                        string strReadOnly = GetAttribute(expectedAttributes, READONLY_ATTRIBUTE);
                        bool bReadOnly = false;

                        string strMaxValue = GetAttribute(expectedAttributes, MAXIMUM_VALUE_ATTRIBUTE);
                        string strMinValue = GetAttribute(expectedAttributes, MINIMUM_VALUE_ATTRIBUTE);

                        // Stays null for relationship ends and ECCustomAttributes, so only the
                        // three property kinds reach the finishing block below.
                        IECProperty ecProperty = null;
                        IECType ecType;

                        // Primitive property: a missing or empty typeName throws
                        // InvalidTypeNameException.
                        if (EC_PROPERTY_ELEMENT == reader.LocalName)
                            {
                            if (String.IsNullOrEmpty (typeName))
                                throw ThrowingPolicy.Apply (new ECObjectsException.InvalidTypeNameException (m_schema.FullName, classDefinition.Name, propertyName, typeName, null));

                            // Known primitive type names give their type directly.
                            if (null != (ecType = ECObjects.GetKnownType (typeName)))
                                {
                                ecProperty = m_schemaFactory.CreateProperty(classDefinition, propertyName, ecType);
                                }
                            else
                                {
                                // An unknown primitive type becomes a string property, and the
                                // original typeName is recorded as an unexpected attribute so it
                                // can be written back unchanged.
                                ecProperty = m_schemaFactory.CreateProperty(classDefinition, propertyName, ECObjects.StringType);
                                unexpectedAttributes.Add (TYPE_NAME_ATTRIBUTE, typeName);
                                }
                            }
                        else if (EC_STRUCTPROPERTY_ELEMENT == reader.LocalName)
                            {
                            if (String.IsNullOrEmpty (typeName))
                                throw ThrowingPolicy.Apply (new ECObjectsException.InvalidTypeNameException (m_schema.FullName, classDefinition.Name, propertyName, typeName, null));

                            string structClassName, structNamespacePrefix;
                            // Struct properties name a class, optionally prefixed, such as
                            // "ref:Address".
                            ECObjects.ParseClassName(out structClassName, out structNamespacePrefix, typeName);

                            if (structNamespacePrefix != null)
                                structNamespacePrefix = string.Intern(structNamespacePrefix);

                            if (structClassName != null)
                                structClassName = string.Intern(structClassName);

                            // The struct class must exist; an unknown prefix or missing class
                            // throws instead of falling back to string.
                            IECSchema existingSchema = FindSchemaFromNamespace(structNamespacePrefix, null, typeName);
                            ecType = GetClassFromSchema (existingSchema, structClassName, classDefinition.Name);

                            ecProperty = m_schemaFactory.CreateProperty(classDefinition, propertyName, ecType);
                            }
                        else if (EC_ARRAYPROPERTY_ELEMENT == reader.LocalName)
                            {
                            if (String.IsNullOrEmpty (typeName))
                                throw ThrowingPolicy.Apply (new ECObjectsException.InvalidTypeNameException (m_schema.FullName, classDefinition.Name, propertyName, typeName, null));

                            // Most array properties are primitive
                            if (null == (ecType = ECObjects.GetKnownType (typeName)))
                                {
                                    string className, namespacePrefix;
								    ECObjects.ParseClassName (out className, out namespacePrefix, typeName);
                                    // For array element types that are not known primitives, the
                                    // prefix selects the schema; an unknown prefix throws here.
                                    IECSchema existingSchema = FindSchemaFromNamespace (namespacePrefix, null, typeName);
                                    // Second class of array properties have namespace + class name. This should resolve to an IECEnumeration type.
                                    if(String.IsNullOrEmpty (namespacePrefix))
                                        ecType = existingSchema.GetClass(className); // IECType is an IECClass type (not a struct class type).
                                    else
                                        ecType = GetClassFromSchema(existingSchema, className, classDefinition.Name);

                                    // if something goes wrong - the class for the array type cannot be the ecProperty's type - so default back to it being a string.
                                    // We will also add the type back in to the list of unknown attributes so we serialize it back out exactly as we read it in.
                                    if (null == ecType)
                                        {
                                        // Reached only for an unqualified name missing from this
                                        // schema, since the qualified lookup throws instead of
                                        // returning null.
                                        ECObjects.Logger.debug ("The type '{0}' was not found, '{1}' will be used as the type in it's place", className, "string");
                                        // The array then holds strings, and the type name is
                                        // recorded for writing back, as with unknown primitives.
                                        ecType = ECObjects.StringType;
                                        unexpectedAttributes.Add (TYPE_NAME_ATTRIBUTE, typeName);
                                        }
                                }

                            string minOccursString = GetAttribute(expectedAttributes, MIN_OCCURS_ATTRIBUTE);
                            string maxOccursString = GetAttribute(expectedAttributes, MAX_OCCURS_ATTRIBUTE);

                            // Construct the full Array type from a the C-type and the array info
                            uint minOccurs = 0;
                            // Defaults give an unbounded array with no minimum when the attributes
                            // are absent or unparsable.
                            uint maxOccurs = uint.MaxValue;

                            // For example, minOccurs "2" and maxOccurs "unbounded" give bounds 2
                            // and uint.MaxValue.
                            ParseArrayBounds(classDefinition, propertyName, minOccursString, maxOccursString, ref minOccurs, ref maxOccurs);

                            // The array type wraps the element type resolved above, whether a
                            // primitive, a class or the string fallback.
                            ECArrayType arrayType = new ECArrayType (ecType, minOccurs, maxOccurs);
                            ecProperty = m_schemaFactory.CreateProperty(classDefinition, propertyName, arrayType);
                            }
                        else if (classDefinition is IECRelationshipClass && (EC_SOURCECONSTRAINT_ELEMENT == reader.LocalName || EC_TARGETCONSTRAINT_ELEMENT == reader.LocalName))
                            {
                            // Source and Target are recognized only when the class is a
                            // relationship class; in any other class they throw as unrecognized
                            // elements.
                            ECRelationshipClass relationshipClass = classDefinition as ECRelationshipClass;

                            ECRelationshipConstraint constraint;
                            if (EC_SOURCECONSTRAINT_ELEMENT == reader.LocalName)
                                constraint = relationshipClass.Source as ECRelationshipConstraint;
                            else
                                constraint = relationshipClass.Target as ECRelationshipConstraint;

                            // Cardinality applies to the chosen end; an absent attribute gives
                            // DefaultCardinality without error.
                            string strCardinality = GetAttribute(expectedAttributes, CARDINALITY_ATTRIBUTE);
                            if (null != strCardinality)
                                {
                                try
                                    {
                                    // A value not beginning with "(" counts as the legacy notation
                                    // and triggers the one-time notification before parsing.
                                    if(!strCardinality.StartsWith("(", StringComparison.OrdinalIgnoreCase) )
                                        NotifyLegacyCardinalitySubscriber();

                                    // Parsing gets the relationship and schema names for its
                                    // messages; any exception becomes a format error carrying line
                                    // and position.
                                    constraint.Cardinality = RelationshipCardinality.Parse(string.Intern (strCardinality), relationshipClass.Name, relationshipClass.Schema.FullName);
                                    }
                                catch (Exception ex)
                                    {
                                    throw ThrowingPolicy.Apply (new ECObjectsException.ECXMLFormatError (string.Format (CultureInfo.CurrentCulture, "Invalid relationship cardinality: '{0}'", string.Intern (strCardinality)), reader.LineNumber, reader.LinePosition, ex));
                                    }
                                }
                            else
                                {
                                // If no cardinality is defined, we don't throw an exception because the schema remains valid.
                                constraint.Cardinality = RelationshipCardinality.DefaultCardinality;
                                }

                            // The variable is reused for the polymorphic flag; a missing flag
                            // means polymorphic, and an unparsable value throws FormatException
                            // from Boolean.Parse.
                            strCardinality = GetAttribute(expectedAttributes, POLYMORPHIC_ATTRIBUTE);
                            if (null != strCardinality)
                                constraint.IsPolymorphic = Boolean.Parse (strCardinality);
                            else
                                constraint.IsPolymorphic = true;

                            // An empty roleLabel is treated like a missing one and leaves the
                            // constraint's label unchanged.
                            string strRoleLabel = GetAttribute(expectedAttributes, ROLELABEL_ATTRIBUTE);
                            if (!String.IsNullOrEmpty (strRoleLabel))
                                constraint.RoleLabel = strRoleLabel;

                            // Comments before a Source or Target element are stored under "Source"
                            // or "Target".
                            SaveCommentsToExtendableElement(relationshipClass, reader.LocalName, ref commentLines);

                            if (unexpectedAttributes.Count > 0)
                                SetUnexpectedAttributesOnSharedContainer(relationshipClass, unexpectedAttributes, reader.LocalName);

                            // For supplemental schemas, the constraint classes are not read and
                            // the relationship is marked non-domain, non-custom-attribute and
                            // non-struct.
                            if (m_schemaIsASupplemental)
                                {
                                // Don't deserialize the classes, we don't want supplemental schemas to appear to be valid in non-custom attribute contexts
                                relationshipClass.IsDomainClass = false;
                                relationshipClass.IsCustomAttribute = false;
                                relationshipClass.IsStruct = false;
                                reader.Skip();
                                }
                            else
                                {
                                // Passes the end name, "Source" or "Target", which prefixes the
                                // comment keys for this end.
                                DeserializeRelationshipConstraintClasses(constraint, reader.LocalName, reader, relationshipClass);
                                }
                            }
                        else if (EC_CUSTOM_ATTRIBUTES_ELEMENT == reader.LocalName)
                            {
                            // Only comments are taken; the custom attributes are read in the third
                            // pass.
                            SaveCommentsToExtendableElement(classDefinition, "ECCustomAttributes:BeforeElement", ref commentLines);
                            }
                        else
                            {
                            // Any other element in EC_NAMESPACE_URI inside a class stops reading
                            // with a format error giving line and position.
                            throw new ECObjectsException.ECXMLFormatError (string.Format (CultureInfo.CurrentCulture, "Unrecognized element '{0}'", reader.LocalName), reader.LineNumber, reader.LinePosition);
                            }

                        // Attributes are applied only after the type-specific construction
                        // succeeded, and the property is added to the class last.
                        if (null != ecProperty)
                            {
                            if (null != strReadOnly)
                                {
                                try
                                    {
                                    // A readOnly value that cannot be converted is ignored and the
                                    // property stays writable.
                                    bReadOnly = ECObjects.StringToBoolean (strReadOnly);
                                    }
                                catch {}
                                }

                            // Bounds are converted with the property's type; an unsupported type
                            // or failed conversion stores null.
                            if (null != strMinValue)
                                ecProperty.MinimumValue = TryGetNativeValue(ecProperty.Type, strMinValue);
                            if (null != strMaxValue)
                                ecProperty.MaximumValue = TryGetNativeValue(ecProperty.Type, strMaxValue);

                            //save "Name" data
                            ecProperty.Description = description;
                            // Description and label are assigned even when null, replacing any
                            // values the factory set.
                            ecProperty.DisplayLabel = displayLabel;
                            ecProperty.IsReadOnly = bReadOnly;

                            // Stored under the ECProperty element name for all three property
                            // kinds.
                            if (unexpectedAttributes.Count > 0)
                                {
                                UnexpectedXmlAttributeContainer container = new UnexpectedXmlAttributeContainer(EC_PROPERTY_ELEMENT, unexpectedAttributes);
                                UnexpectedXmlAttributeAccessor.SetIn(ecProperty, container);
                                }

                            // Comments collected since the previous child element are attached to
                            // this property.
                            SaveCommentsToExtendableElement(ecProperty, "BeforeElement", ref commentLines);

                            // Added only after all settings are in place.
                            classDefinition.Add(ecProperty);
                            }

                        // Skips the whole property or constraint element; property children such
                        // as custom attributes are read in the third pass.
                        reader.Skip();
                        }
                    }
                else
                    {
                    // Elements outside EC_NAMESPACE_URI, and comments, are skipped without effect.
                    reader.Skip();
                    }
                }
            while (!reader.EOF);
            }

        /// <summary>
        /// Parses array bounds into the ref values, leaving a value at the caller's default when
        /// its string is absent or fails to convert.
        /// </summary>
        private static void ParseArrayBounds(IECClass classDefinition, string propertyName, string minOccursString, string maxOccursString, ref uint minOccurs, ref uint maxOccurs)
            {
            if (null != minOccursString)
                {
                try
                    {
                    // Invariant-culture conversion: "3" gives 3, while "-1" or "abc" fail, are
                    // logged, and keep the caller's minimum.
                    minOccurs = Convert.ToUInt32 (minOccursString, System.Globalization.CultureInfo.InvariantCulture);
                    }
                catch
                    {
                    // Since the schema shouldn't be invalidated by an invalid XML string,
                    // we will eat the exception and log the event.
                    ECObjects.Logger.error ("Encountered invalid value '" + minOccursString + "' for minOccurs on ECProperty '" + propertyName + "' of ECClass '" + classDefinition.Name + "'.  Assuming '0'");
                    }
                }

            if (null != maxOccursString)
                {
                // "unbounded", with surrounding whitespace allowed, sets the maximum and returns;
                // it is tested before numeric parsing.
                if ("unbounded" == maxOccursString.Trim ())
                    {
                    maxOccurs = uint.MaxValue;
                    return;
                    }

                try
                    {
                    // A numeric string such as "10" sets the maximum; a value that fails to
                    // convert is logged and keeps the caller's unbounded default.
                    maxOccurs = Convert.ToUInt32 (maxOccursString, System.Globalization.CultureInfo.InvariantCulture);
                    }
                catch
                    {
                    // Since the schema shouldn't be invalidated by an invalid XML string,
                    // we will eat the exception and log the event.
                    ECObjects.Logger.error ("Encountered invalid value '" + maxOccursString + "' for maxOccurs on ECProperty '" + propertyName + "' of ECClass '" + classDefinition.Name + "'. Assuming 'unbounded'.");
                    }
                }
            }

        /// <summary>
        /// Converts a minimum or maximum string to a value of the property's type by matching the
        /// type's name.
        /// </summary>
        private static object TryGetNativeValue(IECType propertyType, string stringValue)
            {
            object value = null;

            try
                {
                // Type names not listed here, such as string, leave the value null.
                switch (propertyType.Name)
                    {
                    case "int":
                        value = ECObjects.StringToInt (stringValue);
                        break;
                    case "long":
                        value = ECObjects.StringToInt64 (stringValue);
                        break;
                    case "boolean":
                        value = ECObjects.StringToBoolean (stringValue);
                        break;
                    case "dateTime":
                        // dateTime bounds are read as a tick count, so "0" gives
                        // DateTime.MinValue.
                        value = new DateTime(ECObjects.StringToInt64(stringValue));
                        break;
                    case "double":
                        value = ECObjects.StringToDouble (stringValue);
                        break;
                    case "point3d":
                        Geometry.DPoint3d point3d;
                        ECObjects.StringToPoint(out point3d, stringValue);
                        value = point3d;
                        break;
                    case "point2d":
                        Geometry.DPoint2d point2d;
                        ECObjects.StringToDPoint2d(out point2d, stringValue);
                        value = point2d;
                        break;
                    }
                }
            catch (ECObjectsException.CantConvert ex)
                {
                // Only CantConvert is handled here, leaving the value null; other exceptions
                // propagate to the caller.
                HandlingPolicy.Apply (ex);
                }

            return value;
            }

        /// <summary>
        /// Deserializes the custom attributes from XML into a previously constructed ECSchema
        /// </summary>
        /// <param name="reader">An Xml reader on the XML source.</param>
        protected void DeserializeCustomAttributes (XmlTextReader reader)
            {
            // Third pass: moves to the first element, returning on EOF, so it also needs a fresh
            // reader over the whole document.
            do
                {
                if (reader.EOF)
                    return;
                } while (reader.MoveToContent() != XmlNodeType.Element);

            // We know the first element is either the start element for the schema
            if (reader.IsEmptyElement)
                return;

            // Throws XmlException when the root is not ECSchema in EC_NAMESPACE_URI; this pass
            // does not wrap it.
            reader.ReadStartElement (EC_SCHEMA_ELEMENT, EC_NAMESPACE_URI);

            do
                {
                // Only top-level elements are examined; each one is Skipped afterwards regardless
                // of what was read inside.
                if (reader.NodeType == XmlNodeType.Element)
                    {
                    if (EC_NAMESPACE_URI == reader.NamespaceURI)
                        {
                        // Deal with schema custom attributes
                        if (EC_CUSTOM_ATTRIBUTES_ELEMENT == reader.LocalName)
                            {
                            // Every attribute on a schema-level ECCustomAttributes element counts
                            // as unexpected and is stored under "ECCustomAttributes".
                            Dictionary<string, string> unexpectedAttributes;
                            GetAttributes(reader, out unexpectedAttributes);

                            if (unexpectedAttributes.Count > 0)
                                SetUnexpectedAttributesOnSharedContainer(m_schema, unexpectedAttributes, EC_CUSTOM_ATTRIBUTES_ELEMENT);

                            // The schema is both the extended-data holder and the custom attribute
                            // container here.
                            AddCustomAttributesToContainer(m_schema, m_schema, reader);
                            }
                        else
                            {
                            // Deal with ECClass custom attributes
                            string typeName = reader.GetAttribute(TYPE_NAME_ATTRIBUTE);
                            // Stays null for non-class elements, such as schema references, which
                            // are then ignored.
                            IECClass existingClass = null;

                            // typeName is validated again, so a missing name on a class element
                            // throws in this pass too.
                            if (EC_CLASS_ELEMENT == reader.LocalName || EC_RELATIONSHIP_CLASS_ELEMENT == reader.LocalName)
                                {
                                ValidateECClassTypeName(typeName);
                                existingClass = m_schema.GetClass(typeName);
                                }

                            // Classes are found by name in the schema built by the earlier passes;
                            // a class missing from it is ignored here.
                            if (null != existingClass)
                                DeserializeContainerCustomAttributes(existingClass, existingClass, reader);
                            }
                        }
                    }
                else if (reader.NodeType == XmlNodeType.EndElement)
                    {
                    // The root's end element stops the pass without reading trailing content.
                    break;
                    }

                // Moves past the whole element; AddCustomAttributesToContainer and
                // DeserializeContainerCustomAttributes leave the reader on the element's end tag
                // or on an empty element.
                reader.Skip();
                }
            while (!reader.EOF);
            }

        /// <summary>
        /// Stores one element's unexpected attributes under a key in the holder's single shared
        /// container, creating and attaching it on first use.
        /// </summary>
        private static void SetUnexpectedAttributesOnSharedContainer(IExtendable container, Dictionary<string,string> unexpectedAttributes, string key)
            {
            UnexpectedXmlAttributeContainer sharedUnexpectedAttributes = null;
            if (!UnexpectedXmlAttributeAccessor.TryGetFrom(container, out sharedUnexpectedAttributes))
                {
                sharedUnexpectedAttributes = new UnexpectedXmlAttributeContainer();
                UnexpectedXmlAttributeAccessor.SetIn(container, sharedUnexpectedAttributes);
                }

            // Keys distinguish the sub-elements whose attributes share one container, such as
            // "Source" or "BaseClass:Base".
            sharedUnexpectedAttributes[key] = unexpectedAttributes;
            }

        /// <summary>
        /// Reads the instances inside one ECCustomAttributes element into container, keeping
        /// instances of unknown classes as raw XML on extendableContainer under a context key.
        /// </summary>
        void AddCustomAttributesToContainer (IExtendable extendableContainer, IECCustomAttributeContainer container, XmlTextReader reader)
            {
            // Need to collect the attributes on the XmlNode before we do any reading.
            Dictionary<string, string> unrecognizedAttributes;
            // Attributes must be captured before ReadStartElement moves the reader off the
            // element.
            GetAttributes(reader, out unrecognizedAttributes); // we don't know what these are for so don't verify

            // An empty element is left to the caller's Skip, as the end element of a full one is.
            if (reader.IsEmptyElement)
                {
                return;
                }

            // Read beyond the CustomAttribute start element 
            reader.ReadStartElement();

            UnknownXmlFragmentList caCollection = null;
            // Fragments already stored on the holder are kept, and new ones are appended to the
            // same list.
            if (!UnknownCustomAttributeAccessor.TryGetFrom(extendableContainer, out caCollection))
                caCollection = new UnknownXmlFragmentList();

            string elementContext = "";
            // The context is derived by comparing the container against the relationship's ends by
            // reference.
            IECRelationshipClass relClass = null;
            // we need to know exactly what this customattribute list is for.
            if (null != (relClass = extendableContainer as IECRelationshipClass))
                {
                // if the container for the custom attributes is the same as the source or target relationship constraint
                // then this custom attribute container is scoped for that relationship end
                if (ReferenceEquals (relClass.Source, container))
                    {
                    elementContext = EC_SOURCECONSTRAINT_ELEMENT;
                    }
                else if (ReferenceEquals (relClass.Target, container))
                    elementContext = EC_TARGETCONSTRAINT_ELEMENT;
                }

            // Example context values are "ECCustomAttributes" for a class and
            // "ECCustomAttributes:Source" for a relationship's source end.
            elementContext = (String.IsNullOrEmpty(elementContext)) ? EC_CUSTOM_ATTRIBUTES_ELEMENT : EC_CUSTOM_ATTRIBUTES_ELEMENT + ":" + elementContext;

            List<string> commentLines = new List<string>();
            do
                {
                // Stops on </ECCustomAttributes> without Skipping it, leaving it for the caller's
                // Skip.
                if (reader.NodeType == XmlNodeType.EndElement)
                    {
                    SaveCommentsToExtendableElement(extendableContainer, elementContext + ":InsideElementEnd", ref commentLines);
                    break;
                    }
                else if(XmlNodeType.Comment == reader.NodeType)
                    {
                    commentLines.Add(reader.Value);
                    }
                else if (reader.NodeType == XmlNodeType.Element)
                    {
                    // Comments before each instance are keyed by context and element name, such as
                    // "ECCustomAttributes:Label:BeforeElement".
                    SaveCommentsToExtendableElement(extendableContainer, elementContext + ":" + reader.LocalName + ":BeforeElement", ref commentLines);

                    IECSchema referencedSchema = null;
                    string rawXmlString = null;
                    // Consumes the whole instance element, so the loop must not Skip afterwards.
                    IECInstance customAttributeInstance = DeserializeCustomAttributeInstance(reader, out referencedSchema, out rawXmlString);

                    // Unknown fragments without a resolvable namespace are attributed to this
                    // schema.
                    if (null == referencedSchema)
                        referencedSchema = m_schema;

                    if (null != customAttributeInstance)
                        {
                        // A deserialized instance goes on the container: the schema, class,
                        // property or relationship end.
                        container.SetCustomAttribute(customAttributeInstance);
                        continue;
                        }

                    // An instance with no raw XML and no deserialized value adds nothing.
                    if (null != extendableContainer && !string.IsNullOrEmpty(rawXmlString))
                        caCollection.List.Add(UnknownXmlFragment.CreateCustomAttributeFragment(referencedSchema, elementContext, rawXmlString));
                        
                    continue; // skip the call to skip since we've already advanced past the custom attribute instance
                    }

                reader.Skip();
                }
            while (!reader.EOF);

            // Post-loop bookkeeping runs after the end element or after EOF.
            if (null != extendableContainer)
                {
                SaveCommentsToExtendableElement(extendableContainer, elementContext, ref commentLines);

                if (unrecognizedAttributes.Count > 0)
                    SetUnexpectedAttributesOnSharedContainer(extendableContainer, unrecognizedAttributes, elementContext);

                // Removing before re-setting detaches an emptied list, so the unknown-fragment
                // entry exists only when fragments remain.
                UnknownCustomAttributeAccessor.RemoveFrom(extendableContainer);
                if(caCollection.List.Count > 0)
                    UnknownCustomAttributeAccessor.SetIn(extendableContainer, caCollection);
                }
            }

        /// <summary>
        /// Exact, ordinal match on the three property element names.
        /// </summary>
        static bool IsPropertyNode (string readerLocalName)
            {
            return readerLocalName.Equals (EC_PROPERTY_ELEMENT) || readerLocalName.Equals (EC_ARRAYPROPERTY_ELEMENT) || readerLocalName.Equals (EC_STRUCTPROPERTY_ELEMENT);
            }

        /// <summary>
        /// Walks a class-like element, applying ECCustomAttributes children to container and
        /// recursing into property and constraint elements with their own containers.
        /// </summary>
        void DeserializeContainerCustomAttributes (IExtendable extendableContainer, IECCustomAttributeContainer container, XmlTextReader reader)
            {
            if (reader.IsEmptyElement)
                return;

            // Read beyond the CustomAttribute start element 
            reader.ReadStartElement (reader.LocalName, reader.NamespaceURI);
            // Comments before custom attribute blocks are kept; those before property and
            // constraint elements are discarded in this pass.
            List<string> commentLines = new List<string>();

            do
                {
                // Returns on the element's end tag; the caller's Skip moves past it.
                if (XmlNodeType.EndElement == reader.NodeType)
                    {
                    SaveCommentsToExtendableElement(extendableContainer, "InsideElementEnd", ref commentLines);
                    return;
                    }
                else if (XmlNodeType.Comment == reader.NodeType)
                    {
                    commentLines.Add(reader.Value);
                    }
                else if (XmlNodeType.Element != reader.NodeType)
                    {
                    reader.Skip();
                    continue;
                    }

                IECClass tmpClass = null;
                IECRelationshipClass relClass = null;
                // Custom attributes for a class, property or relationship end all pass through
                // here, with extendableContainer holding their comments and fragments.
                if (EC_NAMESPACE_URI == reader.NamespaceURI && EC_CUSTOM_ATTRIBUTES_ELEMENT == reader.LocalName)
                    {
                    SaveCommentsToExtendableElement(extendableContainer, "ECCustomAttributes:BeforeElement", ref commentLines);
                    AddCustomAttributesToContainer(extendableContainer, container, reader);
                    }
                else if (EC_NAMESPACE_URI == reader.NamespaceURI && IsPropertyNode (reader.LocalName))
                    {
                    // Property elements are followed only when container is a class; inside a
                    // property, nested property elements are ignored.
                    if (null != (tmpClass = container as IECClass))
                        {
                        // Comments before a property element are dropped here.
                        commentLines.Clear();
                        string propName = reader.GetAttribute(PROPERTY_NAME_ATTRIBUTE);
                        // This is an important call. It will throw if the name is invalid. The schema must also have a valid name.
                        ECNameValidation.Validate (propName);

                        // Looked up by name on the class; properties that the second pass did not
                        // add are ignored.
                        IECProperty existingProp = tmpClass[propName];
                        if (null != existingProp)
                            {
                            // This will deserialize the container with any custom attributes on the property
                            DeserializeContainerCustomAttributes (existingProp, existingProp, reader);
                            }
                        }
                    }
                else if (EC_NAMESPACE_URI == reader.NamespaceURI && (EC_SOURCECONSTRAINT_ELEMENT == reader.LocalName || EC_TARGETCONSTRAINT_ELEMENT == reader.LocalName))
                    {
                    // Relationship ends are followed only when container is a relationship class.
                    if (null != (relClass = container as IECRelationshipClass))
                        {
                        commentLines.Clear();
                        IECRelationshipConstraint constraint = null;
                        if (EC_SOURCECONSTRAINT_ELEMENT == reader.LocalName)
                            {
                            constraint = relClass.Source;
                            }
                        else if (EC_TARGETCONSTRAINT_ELEMENT == reader.LocalName)
                            {
                            constraint = relClass.Target;
                            }

                        if (null != constraint)
                            {
                            // The relationship class remains the extended-data holder so
                            // AddCustomAttributesToContainer can recognize the end and prefix its
                            // keys with "Source" or "Target".
                            DeserializeContainerCustomAttributes (extendableContainer, constraint, reader);
                            }
                        }
                    }

                // Moves past the child just handled, including elements left on their end tag by
                // the nested calls.
                reader.Skip();
                }
            while (!reader.EOF);
            }



        /// <summary>
        /// Takes an xml fragment that represents a custom attribute instance and attemps to read it into it's correspondig type.  If it fails to
        /// deserialize the ECInstance, it instead stores the raw xml that it read from.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="referencedSchema"></param>
        /// <param name="rawXmlString"></param>
        /// <returns></returns>
        IECInstance DeserializeCustomAttributeInstance(XmlTextReader reader, out IECSchema referencedSchema, out string rawXmlString)
            {
            // On success the raw string stays null; on ClassNotFound the instance stays null and
            // the raw string holds the copied element.
            IECInstance customAttributeInstance = null;
            rawXmlString = null;
            referencedSchema = null;
            // Need to store these off to create a new element of the same type
            string caPrefix = reader.Prefix;
            // The namespace URI is also needed after ReadInnerXml has moved the reader, to resolve
            // the schema.
            string caNamespaceURI = reader.NamespaceURI;

            // Since we don't know which CustomAttribute class this xml fragment is referring to
            // we copy the element at the current position of the secondpass Xmlreader into a separate stream
            using (MemoryStream memoryStream = new MemoryStream())
                {
                // Create a text-based XmlReader from the sourceFile
                XmlTextWriter textWriter = new XmlTextWriter(memoryStream, reader.Encoding);
                try /* always closing textWriter*/
                    {
                    // The copy gets the same prefix, name and namespace, so it is self-contained
                    // for the instance reader.
                    textWriter.WriteStartElement(caPrefix, reader.LocalName, reader.NamespaceURI);
                    textWriter.WriteAttributes(reader, false);

                    // Either branch leaves the source reader past the element, which is why the
                    // caller does not Skip.
                    if (reader.IsEmptyElement)
                        reader.Read();
                    else
                        textWriter.WriteRaw(reader.ReadInnerXml());

                    textWriter.WriteEndElement();
                    textWriter.Flush();
                    memoryStream.Seek(0, SeekOrigin.Begin);

                    // Resolution by prefix can throw SchemaReferenceError for an unknown prefix;
                    // that exception is not caught here.
                    referencedSchema = FindSchemaFromNamespace(caPrefix, caNamespaceURI, String.Empty);
                    // Cached per schema, so repeated instances from one schema share a reader.
                    ECInstanceXmlReader instanceReader = GetInstanceReader(referencedSchema);
                    customAttributeInstance = instanceReader.Deserialize(memoryStream);
                    }
                catch (ECObjectsException.ClassNotFound ex)
                    {
                    // Only ClassNotFound is turned into raw XML; other exceptions propagate after
                    // the writer is closed.
                    customAttributeInstance = null;
                    
                    // Rewinds the buffer so the whole element, as written, becomes the raw string.
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    StreamReader sr = new StreamReader(memoryStream);
                    rawXmlString = sr.ReadToEnd();

                    // The handling policy receives the message with the raw XML and the
                    // ClassNotFound exception.
                    HandlingPolicy.Apply(String.Format(CultureInfo.CurrentCulture, "Could not deserialize custom attribute with xml {0} because it's class could not be found.  Storing the raw xml on the container.", rawXmlString), ex);
                    }
                finally
                    {
                    // Closes the writer on every path, after the raw string has been read.
                    textWriter.Close();
                    }
                }

            // Null when the class could not be found; the raw XML and schema are returned through
            // the out parameters.
            return customAttributeInstance;
            }

        /// <summary>
        /// Returns the cached reader for a schema, creating and storing one on first request.
        /// </summary>
        ECInstanceXmlReader GetInstanceReader(IECSchema schema)
            {
            ECInstanceXmlReader instanceReader;
            // Schemas are dictionary keys, so lookups rely on the schema type's equality and hash
            // behaviour.
            if(!m_instanceReadersBySchema.TryGetValue(schema, out instanceReader))
                {
                instanceReader = new ECInstanceXmlReader(schema);
                m_instanceReadersBySchema[schema] = instanceReader;
                }
            
            return instanceReader;
            }

        #endregion
        }
    }
