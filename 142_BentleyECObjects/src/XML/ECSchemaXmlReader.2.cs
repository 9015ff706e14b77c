using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Bentley.Exceptions;
using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;


namespace Bentley.ECObjects.XML
    {
    /// <summary>
    /// ECXML Reader, can be used to convert ECSchemaXML to an available schema object in memory.
    /// </summary>
    public abstract class ECSchemaXmlReader
        {
        internal const string EC_SCHEMA_PREFIX = "ec";
        internal const string EC_NAMESPACE_URI = "http://www.bentley.example/schemas/Bentley.ECXML.2.0";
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

        // common XML attributes
        internal const string BASECLASS_ATTRIBUTE = "baseClass";
        internal const string TYPE_NAME_ATTRIBUTE = "typeName";
        internal const string IS_DOMAINCLASS_ATTRIBUTE = "isDomainClass";
        internal const string IS_STRUCT_ATTRIBUTE = "isStruct";
        internal const string IS_CUSTOMATTRIBUTE_ATTRIBUTE = "isCustomAttributeClass";

        // ECProperty and derived XML attributes
        internal const string MIN_OCCURS_ATTRIBUTE = "minOccurs";
        internal const string MAX_OCCURS_ATTRIBUTE = "maxOccurs";
        internal const string PROPERTY_NAME_ATTRIBUTE = "propertyName";

        internal const string DESCRIPTION_ATTRIBUTE = "description";
        internal const string SCHEMA_NAME_ATTRIBUTE = "schemaName";
        internal const string SCHEMA_NAMESPACE_PREFIX_ATTRIBUTE = "nameSpacePrefix";
        internal const string SCHEMA_VERSION_ATTRIBUTE = "version";
        internal const string DISPLAY_LABEL_ATTRIBUTE = "displayLabel";
        internal const string READONLY_ATTRIBUTE = "readOnly";

        // ECSchemaReference XML attributes
        internal const string SCHEMAREF_NAME_ATTRIBUTE = "name";
        internal const string SCHEMAREF_VERSION_ATTRIBUTE = "version";
        internal const string SCHEMAREF_PREFIX_ATTRIBUTE = "prefix";

        // ECRelationshipClass XML attributes
        internal const string STRENGTH_ATTRIBUTE = "strength";
        internal static readonly string [] STRENGTH_ATTRIBUTE_VALUEARRAY = new string []{"referencing", "holding", "embedding"};

        internal const string STRENGTHDIRECTION_ATTRIBUTE = "strengthDirection";
        internal static readonly string [] STRENGTHDIRECTION_ATTRIBUTE_VALUEARRAY = new string[]{"forward", "backward"};

        // ECRelationshipConstraint XML attributes
        internal const string CARDINALITY_ATTRIBUTE = "cardinality";
        internal const string ROLELABEL_ATTRIBUTE = "roleLabel";
        internal const string POLYMORPHIC_ATTRIBUTE = "polymorphic";

        internal const string CONSTRAINTCLASSNAME_ATTRIBUTE = "class";
        internal const string KEYPROPERTYNAME_ATTRIBUTE = "name";

        /**
         * Member variables
         */
        protected IECSchema     m_schema;                    // IECSchema being read.
        private IECSchemaFactory m_schemaFactory;           // Used to construct ECSchemas.
        private Dictionary<string, IECSchema> m_referencedSchemaMap; // Holds schema references keyed by the namespace prefix
        private Dictionary<IECSchema, string> m_referencedSchemaOriginalVersionMap; // Holds schema references in a reverse map to contain schema and its original/expected version.
        private object m_schemaContext;
		private IDictionary<IECSchema, ECInstanceXmlReader> m_instanceReadersBySchema = new Dictionary<IECSchema, ECInstanceXmlReader>();
        private DelegateCardinalityFormatDetected m_delegateCardinalityFormatDetected;

        private bool m_deserializesEmptyRelationshipConstraintsAsSupportingAnyClass = false;
        static private bool m_deserializesEmptyRelationshipConstraintsAsSupportingAnyClassGlobally = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="ECSchemaXmlReader"/> class.
        /// </summary>
        /// <remarks>
        /// Only subtypes can be directly constructed.
        /// </remarks>
        protected ECSchemaXmlReader ()
            {
            m_schemaFactory = new ECSchemaDefaultFactory ();
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="ECSchemaXmlReader"/> class.
        /// </summary>
        /// <param name="factory">An implementation of a factory which will be used to construct all ECSchemas based on the data in the XML.</param>
        /// <remarks>
        /// Only subtypes can be directly constructed.
        /// </remarks>
        protected ECSchemaXmlReader (IECSchemaFactory factory)
            {
            if (factory == null)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "factory");

            m_schemaFactory = factory;
            }

        public object SchemaContext
            {
            get { return m_schemaContext; }
            set { m_schemaContext = value; }
            }

        /// <summary>
        /// Whether to deserialize empty RelationshipConstraints as supporting any class, or throw an <see cref="ECObjectsException.RelationshipConstraintsMissing"/> exception.
        /// The default value is false. If you wish to deserialize a schema that has one or more unconstrained RelationshipClasses, and treat the lack of a constraint as if the
        /// supporting class is 'AnyClass' then you should set this variable to 'True'. 
        /// </summary>
        public bool DeserializesEmptyRelationshipsAsSupportingAnyClass {
            get { return m_deserializesEmptyRelationshipConstraintsAsSupportingAnyClass; }
            set { m_deserializesEmptyRelationshipConstraintsAsSupportingAnyClass = value; }
            }

        /// <summary>
        /// Globally instructs this reader whether to deserialize empty RelationshipConstraints as supporting any class, or throw an <see cref="ECObjectsException.RelationshipConstraintsMissing"/> exception.
        /// The default value is false. If you wish to deserialize a schema that has one or more unconstrained RelationshipClasses, and treat the lack of a constraint as if the
        /// supporting class is 'AnyClass' then you should set this variable to 'True'. 
        /// </summary>
        static public bool DeserializesEmptyRelationshipsAsSupportingAnyClassGlobally {
            get { return m_deserializesEmptyRelationshipConstraintsAsSupportingAnyClassGlobally; }
            set { m_deserializesEmptyRelationshipConstraintsAsSupportingAnyClassGlobally = value; }
            }

        public DelegateCardinalityFormatDetected DelegateCardinalityFormatDetected
            {
            set { m_delegateCardinalityFormatDetected = value; }
            }

        /// <summary>
        /// Splits at the first '.', so "2.10" gives major 2 and minor 10. With no dot, or a null or
        /// empty string, the result stays 1.0. Each half that fails to parse keeps its default on
        /// its own, so "x.3" gives 1.3.
        /// </summary>
        private void ParseVersionNumber (out int versionMajor, out int versionMinor, string versionString)
            {
            versionMajor = 1;
            versionMinor = 0;

            if (null != versionString && 0 < versionString.Length)
                {
                int dotIndex = versionString.IndexOf ('.');
                if (-1 != dotIndex)
                    {
                    // read the leading major version number
                    try { versionMajor = System.Int32.Parse(versionString.Substring (0, dotIndex)); } catch { }
                    // read the trailing minor version number
                    try { versionMinor = System.Int32.Parse(versionString.Substring (dotIndex + 1)); } catch { }
                    }
                }
            }

        /// <summary>
        /// First pass of the schema read. It moves to the root element and creates the schema from
        /// its attributes, or adopts the given one. It then creates every class by name, without
        /// bases or properties, so that the later pass can resolve references between classes
        /// regardless of their order in the file. If EOF comes before any element, it returns
        /// without touching m_schema.
        /// </summary>
        protected void DeserializeFirstPass (XmlTextReader reader, IECSchema schema)
            {
            while (true)
                {
                // MoveToContent skips whitespace, comments and processing instructions. This loop
                // stops on the first element or at end of file.
                if (reader.EOF)
                    return;
                if (XmlNodeType.Element == reader.MoveToContent())
                    break;
                }

            // [DE]serializing Schema information ...
            int     versionMajor, versionMinor;
            string  schemaName = reader.GetAttribute (SCHEMA_NAME_ATTRIBUTE);
            // The schema name is validated before it is interned, because the factory uses it to
            // create the schema.
            ECNameValidation.Validate( schemaName );
            schemaName = System.String.Intern (schemaName);

            string  schemaPrefix = null;
            if (null != (schemaPrefix = reader.GetAttribute (SCHEMA_NAMESPACE_PREFIX_ATTRIBUTE)))
                schemaPrefix = System.String.Intern (schemaPrefix);

            string schemaVersion = reader.GetAttribute (SCHEMA_VERSION_ATTRIBUTE);
            ParseVersionNumber (out versionMajor, out versionMinor, schemaVersion);

            // A caller-supplied schema is used as it stands. The name, version and prefix just
            // read are then used only to build the object when none is given, yet the description
            // and display label below still overwrite the supplied schema.
            if (null == schema)
                m_schema = m_schemaFactory.CreateSchema (schemaName, versionMajor, versionMinor, schemaPrefix);
            else
                m_schema = schema;

            ECObjects.Logger.debug ("ECSchemaXmlReader is reading \"" + m_schema.FullName + "\".");

            // The assignment and the null test share one expression. An absent attribute therefore
            // stores null in Description, clearing any existing value.
            if (null != (((IECDescribed)m_schema).Description = reader.GetAttribute (DESCRIPTION_ATTRIBUTE)))
                ((IECDescribed)m_schema).Description = System.String.Intern (((IECDescribed)m_schema).Description);

            string schemaDisplayLabel = reader.GetAttribute (DISPLAY_LABEL_ATTRIBUTE);
            if (null != schemaDisplayLabel)
                ((IECNamed)m_schema).DisplayLabel = System.String.Intern (schemaDisplayLabel);

            DeserializeClassesAndStructs (reader);
            }

        /// <summary>
        /// Resolves which schema a qualified name belongs to. A non-empty prefix must match a
        /// registered schema reference, or a SchemaReferenceError is thrown. Without a prefix, a
        /// namespace URI holding a full schema name is matched on name and major version only.
        /// Anything else falls back to the schema being read.
        /// </summary>
        private IECSchema FindSchemaFromNamespace (string namespacePrefix, string namespaceURI, string classDeserializing)
            {
            IECSchema returnValue = m_schema;
            if ((null != namespacePrefix) && (0 < namespacePrefix.Length))
                {
                // Prefix available, we can search the hashmap
                IECSchema hashReferencedSchema;
                // The map is created only when the first ECSchemaReference is read. Any prefix
                // used before then, or when there are no references at all, fails here.
                if ((null == m_referencedSchemaMap) || (false == m_referencedSchemaMap.TryGetValue (namespacePrefix, out hashReferencedSchema)))
                    {
                    throw new ECObjectsException.SchemaReferenceError(classDeserializing, ((IECNamed)m_schema).Name, namespacePrefix);
                    }
                else
                    {
                    returnValue = hashReferencedSchema;
                    }
                }
            else if ((null != namespaceURI) && (0 < namespaceURI.Length) && (m_referencedSchemaMap != null))
                {
                // For EC2 namespaceURI now contains fullname of the referenced ECSchema.
                string referencedSchemaName;
                int referencedSchemaVersionMajor;
                int referencedSchemaVersionMinor;
                ECObjects.ParseFullSchemaName (out referencedSchemaName, out referencedSchemaVersionMajor, out referencedSchemaVersionMinor, namespaceURI);

                foreach (IECSchema currentReferencedSchema in m_referencedSchemaMap.Values)
                {
                    // Only the first referenced schema with the same name and major version is
                    // returned. A minor-version mismatch is still accepted and only recorded.
                    if (currentReferencedSchema.Name.Equals(referencedSchemaName) && currentReferencedSchema.VersionMajor == referencedSchemaVersionMajor)
                    {
                        if (currentReferencedSchema.VersionMinor != referencedSchemaVersionMinor)
                        {
                            // The full name the document expected is stored against the schema
                            // actually located, so that the original version can be recovered
                            // later.
                            AddOriginalSchemaVersionToMap(currentReferencedSchema, namespaceURI);
                        }
                        return currentReferencedSchema;
                    }
                }
                }
            return returnValue;
            }

        /// <summary>
        /// Keeps the first expected name recorded for each located schema. Later mismatches for the
        /// same schema do not overwrite it.
        /// </summary>
        private void AddOriginalSchemaVersionToMap (IECSchema locatedSchema, string expectedSchemaFullName)
            {
            if (m_referencedSchemaOriginalVersionMap == null)
                {
                m_referencedSchemaOriginalVersionMap = new Dictionary<IECSchema, string> ();
                }
            if (false == m_referencedSchemaOriginalVersionMap.ContainsKey (locatedSchema))
                {
                m_referencedSchemaOriginalVersionMap.Add (locatedSchema, expectedSchemaFullName);
                }
            }
        
        /// <summary>
        /// Attaches the expected-version map to the schema's extended data once. If the schema
        /// already carries one, it is left in place.
        /// </summary>
        internal void AddSchemaReferenceOriginalVersionMapToExtendedData ()
            {
            if (null != m_referencedSchemaOriginalVersionMap &&
                false == SchemaReferenceOriginalVersionMapAccessor.IsContainedIn ((IExtendable)m_schema))
                {
                SchemaReferenceOriginalVersionMapAccessor.SetIn ((IExtendable)m_schema, m_referencedSchemaOriginalVersionMap);
                }
            }
        
        /// <summary>
        /// Looks up a class by name and throws ClassNotFound when it is missing, naming the class
        /// that depends on it. It never returns null.
        /// </summary>
        private IECClass GetClassFromSchema (IECSchema schema, string className, string dependentClassName)
            {
            IECClass ecClass = schema.GetClass (className);
            if (null == ecClass)
                {
                  throw new ECObjectsException.ClassNotFound(dependentClassName, className, schema.FullName);
                }
            return ecClass;
            }

        /// <summary>
        /// An unrecognized strength value falls through and yields Referencing. The comparison is
        /// exact and case-sensitive.
        /// </summary>
        private StrengthType StrengthFromString (string strStrength)
            {
            StrengthType value = StrengthType.Referencing;
            try
                {
                if (STRENGTH_ATTRIBUTE_VALUEARRAY[0] == strStrength)
                    value = StrengthType.Referencing;
                else if (STRENGTH_ATTRIBUTE_VALUEARRAY[1] == strStrength)
                    value = StrengthType.Holding;
                else if (STRENGTH_ATTRIBUTE_VALUEARRAY[2] == strStrength)
                    value = StrengthType.Embedding;
                }
            catch (Exception e)
                {
                HandlingPolicy.Apply (e);
                }
            return value;
            }

        /// <summary>
        /// Any value other than "forward" or "backward" yields Forward. The comparison is
        /// case-sensitive.
        /// </summary>
        private RelatedInstanceDirection StrengthDirectionFromString (string strStrengthDirection)
            {
            RelatedInstanceDirection value = RelatedInstanceDirection.Forward;
            try
                {
                if (STRENGTHDIRECTION_ATTRIBUTE_VALUEARRAY[0] == strStrengthDirection)
                    value = RelatedInstanceDirection.Forward;
                else if (STRENGTHDIRECTION_ATTRIBUTE_VALUEARRAY[1] == strStrengthDirection)
                    value = RelatedInstanceDirection.Backward;
                }
            catch (Exception e)
                {
                HandlingPolicy.Apply (e);
                }
            return value;
            }

        /// <summary>
        /// Walks the direct children of the ECSchema root. It creates the classes and relationship
        /// classes that are not yet in the schema and sets their flag attributes. Properties and
        /// base classes are left for the second pass.
        /// </summary>
        private void DeserializeClassesAndStructs (XmlTextReader reader)
            {
            try
                {
                // Read to the first child node in the Class section of the xml
                reader.ReadStartElement (EC_SCHEMA_ELEMENT, EC_NAMESPACE_URI);
                }
            catch (XmlException e)
                {
                throw new ECObjectsException.ECXMLHeaderError (EC_NAMESPACE_URI, e);
                }

            do
                {
                IECClass classDefinition = null;
                bool needToAddNode = false;

                if (XmlNodeType.Element == reader.NodeType)
                    {
                    string className = reader.GetAttribute (TYPE_NAME_ATTRIBUTE);
                    if (EC_NAMESPACE_URI == reader.NamespaceURI)
                        {
                        if (EC_CLASS_ELEMENT == reader.LocalName || EC_RELATIONSHIP_CLASS_ELEMENT == reader.LocalName)
                            {
                            ECNameValidation.Validate( className );
                            className = System.String.Intern (className);
                            // If the class already exists, for example in a supplied schema, it is
                            // reused and only its attributes are updated. needToAddNode stays
                            // false so that it is not added twice.
                            classDefinition = m_schema.GetClass (className);
                            if (null == classDefinition)
                                {
                                needToAddNode = true;
                                if (EC_RELATIONSHIP_CLASS_ELEMENT == reader.LocalName)
                                    {
                                    classDefinition = m_schemaFactory.CreateRelationshipClass (m_schema, className, null);
                                    string strength = reader.GetAttribute (STRENGTH_ATTRIBUTE);
                                    if (null != strength)
                                        ((ECRelationshipClass)classDefinition).Strength = StrengthFromString (strength);
                                    string strengthDirection = reader.GetAttribute (STRENGTHDIRECTION_ATTRIBUTE);
                                    if (null != strengthDirection)
                                        ((ECRelationshipClass)classDefinition).StrengthDirection = StrengthDirectionFromString (strengthDirection);
                                    }
                                else
                                    {
                                    string strIsStruct = reader.GetAttribute (IS_STRUCT_ATTRIBUTE);
                                    // Here an invalid isStruct value throws out of bool.Parse. The
                                    // same attribute is re-read below with its exception
                                    // swallowed.
                                    bool isStruct = (null != strIsStruct) && bool.Parse (strIsStruct);
                                    classDefinition = m_schemaFactory.CreateClass (m_schema, className, null, isStruct);
                                    }
                                 }
                                
                            if (null != (((IECDescribed)classDefinition).Description = reader.GetAttribute (DESCRIPTION_ATTRIBUTE)))
                                ((IECDescribed)classDefinition).Description = System.String.Intern (((IECDescribed)classDefinition).Description);
                            string classDisplayLabel = reader.GetAttribute (DISPLAY_LABEL_ATTRIBUTE);
                            if (null != classDisplayLabel)
                                ((IECNamed)classDefinition).DisplayLabel = System.String.Intern (classDisplayLabel);
                            string strIsStructAttribute;
                            try
                                {
                                if (null != (strIsStructAttribute = reader.GetAttribute (IS_STRUCT_ATTRIBUTE)))
                                    classDefinition.IsStruct = bool.Parse (strIsStructAttribute);
                                }
                            catch
                                {
                                // Swallow this. just use the default as false
                                }
                            string strIsCustomAttributeAttribute;
                            try
                                {
                                if (null != (strIsCustomAttributeAttribute = reader.GetAttribute (IS_CUSTOMATTRIBUTE_ATTRIBUTE)))
                                    classDefinition.IsCustomAttribute = bool.Parse (strIsCustomAttributeAttribute);
                                }
                            catch
                                {
                                // Swallow this. just use the default as false
                                }
                            string strIsDomainClass;
                            try
                                {
                                if (null != (strIsDomainClass = reader.GetAttribute (IS_DOMAINCLASS_ATTRIBUTE)))
                                    classDefinition.IsDomainClass = bool.Parse (strIsDomainClass);
                                else if (classDefinition.IsCustomAttribute)
                                    classDefinition.IsDomainClass = false;
                                }
                            catch
                                {
                                // Swallow this. just use the default as false
                                }

                            }
                        }

                    if (null != classDefinition)
                        {
                        if (needToAddNode)
                            m_schema.AddClass (classDefinition);
                        }
                    }
                else if (XmlNodeType.EndElement == reader.NodeType)
                    {
                    return;
                    }
                // Skip moves past the whole element, children included. Only the top-level
                // children of ECSchema are visited.
                reader.Skip ();
                }
            while (false == reader.EOF);
            }

        /// <summary>
        /// Takes an XMLTextReader as input and creates ECSchemas and ECClasses from the serialized data in
        /// the xml
        /// </summary>
        /// <param name="reader"></param>
        protected void DeserializeSecondPass (XmlTextReader reader)
            {
            try
                {
                // Read to the first child node in the Class section of the xml
                reader.ReadStartElement (EC_SCHEMA_ELEMENT, EC_NAMESPACE_URI);
                }
            catch (XmlException e)
                {
                throw new ECObjectsException.ECXMLHeaderError (EC_NAMESPACE_URI, e);
                }

            do
                {
                IECClass classDefinition = null;

                if (XmlNodeType.Element == reader.NodeType)
                    {
                    string className = reader.GetAttribute (TYPE_NAME_ATTRIBUTE);
                    if (EC_SCHEMAREFERENCE_ELEMENT == reader.LocalName)
                        {
                        // DeserializeSchemaReference already skips past the element. The continue
                        // avoids a second Skip, which would drop the following sibling. Because
                        // the element is matched by local name only, a same-named element from any
                        // namespace is also treated as a reference.
                        DeserializeSchemaReference (reader, m_schema);
                        continue;
                        }
                    else if (EC_NAMESPACE_URI == reader.NamespaceURI)
                        {
                        if (EC_CLASS_ELEMENT == reader.LocalName || EC_RELATIONSHIP_CLASS_ELEMENT == reader.LocalName)
                            {
                            ECNameValidation.Validate( className );
                            classDefinition = m_schema.GetClass (className);
                            // Classes missing from the schema are silently ignored here. The first
                            // pass should have created every one of them.
                            if (null != classDefinition)
                                {
                                string baseClassName, baseClassNamespacePrefix;
                                ECObjects.ParseClassName (out baseClassName, out baseClassNamespacePrefix, reader.GetAttribute (BASECLASS_ATTRIBUTE));

                                IECClass baseClass = null;
                                if (null != baseClassName)
                                    {
                                    IECSchema schema = FindSchemaFromNamespace (baseClassNamespacePrefix, null, baseClassName);
                                    baseClass = GetClassFromSchema (schema, baseClassName, className);
                                    }

                                if (null != baseClass)
                                    classDefinition.AddBaseClass (baseClass);

                                DeserializePropertySet (classDefinition, reader);

                                // Domain relationship classes must have at least one constraint
                                // class on each end. An empty end is an error unless either the
                                // instance flag or the global flag allows it. When allowed, the
                                // empty end is marked as supporting any class.
                                if ((EC_RELATIONSHIP_CLASS_ELEMENT == reader.LocalName) && classDefinition.IsDomainClass)
                                {
                                    IECRelationshipClass ecRelClass = classDefinition as IECRelationshipClass;
                                    if (null != ecRelClass)
                                    {
                                        int sourceClassCount = ecRelClass.Source.GetClassCount();
                                        int targetClassCount = ecRelClass.Target.GetClassCount();
                                        if ((0 == sourceClassCount) || (0 == targetClassCount))
                                        {
                                            if (this.DeserializesEmptyRelationshipsAsSupportingAnyClass || DeserializesEmptyRelationshipsAsSupportingAnyClassGlobally)
                                            {
                                                string preposition = "ECRelationshipClass " + ecRelClass.Name + " is unconstrained on source or target. That constraint will be interpreted as \"AnyClass\".";
                                                if ((null != m_schema) && (null != m_schema.Name))
                                                    preposition = "In ECSchema " + m_schema.Name + " " + preposition;
                                                ECObjects.Logger.info(preposition);
                                            }
                                            else
                                            {
                                                // Thrown when the check fails, so that neither end
                                                // is marked as supporting any class.
                                                throw ThrowingPolicy.Apply(new ECObjectsException.RelationshipConstraintsMissing(ecRelClass.Name));
                                            }
                                        }

                                        if (0 == sourceClassCount)
                                            ECRelationshipUtility.SetSupportForAnyClass(ecRelClass.Source);

                                        if (0 == targetClassCount)
                                            ECRelationshipUtility.SetSupportForAnyClass(ecRelClass.Target);
                                    }
                                }
                            }
                        }
                    }
                }
            else if (XmlNodeType.EndElement == reader.NodeType)
                {
                return;
                }
            reader.Skip ();
            }
        while (false == reader.EOF);
        }

        /// <summary>
        /// Registers one referenced schema under its prefix. The name, version and prefix
        /// attributes are all required. A reference to the schema's own name is logged and ignored.
        /// Lookup failures are wrapped in SchemaNotFound.
        /// </summary>
        private void DeserializeSchemaReference (XmlTextReader reader, IECSchema parentSchema)
            {
            string schemaReferenceName = reader.GetAttribute (SCHEMAREF_NAME_ATTRIBUTE);
            string schemaReferencePrefix = reader.GetAttribute (SCHEMAREF_PREFIX_ATTRIBUTE);
            string schemaReferenceVersion = reader.GetAttribute (SCHEMAREF_VERSION_ATTRIBUTE);
            ECObjects.Logger.debug ("Handling ECSchemaReference from \"" + m_schema.FullName + "\" to name=\"" + schemaReferenceName + "\", version=\"" + schemaReferenceVersion + "\", prefix=\"" + schemaReferencePrefix + "\".");
            if (null == schemaReferenceName)
                throw ThrowingPolicy.Apply (new ECObjectsException.ECXMLFormatError (string.Format (ECObjects.GetLocalizedString ("ElementMustHaveXmlAttribute"), EC_SCHEMAREFERENCE_ELEMENT, SCHEMAREF_NAME_ATTRIBUTE), reader.LineNumber, reader.LinePosition));
            else
                {
                ECNameValidation.Validate(schemaReferenceName);

                schemaReferenceName = System.String.Intern (schemaReferenceName);
                }

            if (null == schemaReferenceVersion)
                throw ThrowingPolicy.Apply (new ECObjectsException.ECXMLFormatError (string.Format (ECObjects.GetLocalizedString ("ElementMustHaveXmlAttribute"), EC_SCHEMAREFERENCE_ELEMENT, SCHEMAREF_VERSION_ATTRIBUTE), reader.LineNumber, reader.LinePosition));
            if (null == schemaReferencePrefix)
                throw ThrowingPolicy.Apply (new ECObjectsException.ECXMLFormatError (string.Format (ECObjects.GetLocalizedString ("ElementMustHaveXmlAttribute"), EC_SCHEMAREFERENCE_ELEMENT, SCHEMAREF_PREFIX_ATTRIBUTE), reader.LineNumber, reader.LinePosition));
            schemaReferencePrefix = System.String.Intern (schemaReferencePrefix);

            int schemaVersionMajor, schemaVersionMinor;
            ParseVersionNumber (out schemaVersionMajor, out schemaVersionMinor, schemaReferenceVersion);

            string preposition;
            // This compares names only, so a reference to another version of the same-named schema
            // is also treated as a self-reference and ignored.
            if (parentSchema.Name == schemaReferenceName)
            {
                preposition = parentSchema.FullName + " references itself. The deserialization process continued after ignoring this self-reference.";
                ECObjects.Logger.info (preposition);

                reader.Skip ();
                return;
            }

            IECSchema referencedSchema;
            try
                {
                // LatestCompatible asks for the newest schema compatible with the requested
                // version. The minor version found may therefore differ, which
                // FindSchemaFromNamespace later records. A null schema context passes this reader
                // as the context.
                referencedSchema = ECObjects.LocateSchema (schemaReferenceName, schemaVersionMajor, schemaVersionMinor, SchemaMatchType.LatestCompatible, parentSchema, (null != m_schemaContext ? m_schemaContext : this));
                }
            catch (Exception e)
                {
                throw ThrowingPolicy.Apply (new ECObjectsException.SchemaNotFound (parentSchema, schemaReferenceName, schemaReferenceVersion, e));
                }
            if (null == referencedSchema)
                throw ThrowingPolicy.Apply (new ECObjectsException.SchemaNotFound (parentSchema, schemaReferenceName, schemaReferenceVersion));

            if (m_referencedSchemaMap == null)
                m_referencedSchemaMap = new Dictionary<string, IECSchema>();

            // Dictionary.Add throws if two references in one document use the same prefix.
            m_referencedSchemaMap.Add(schemaReferencePrefix, referencedSchema);

            reader.Skip ();
            }
        
        /// <summary>
        /// Adds the key properties listed under a constraint class. Nested Key elements are read
        /// recursively into the same constraint class. An empty element adds nothing.
        /// </summary>
        private void DeserializeRelationshipKey (IECRelationshipConstraintClass constraintClass, XmlTextReader reader)
            {
            if (reader.IsEmptyElement)
                return;

            reader.ReadStartElement ();
            do
                {
                if (XmlNodeType.EndElement == reader.NodeType)
                    {
                    // we've reached the end of our section, return
                    return;
                    }
                else if (XmlNodeType.Element != reader.NodeType)
                    {
                    // Any type other than an Element we can simply skip and keep reading.
                    reader.Skip ();
                    continue;
                    }

                if (EC_NAMESPACE_URI == reader.NamespaceURI)
                    {
                    if (EC_CONSTRAINTKEY_ELEMENT == reader.LocalName)
                        {
                        DeserializeRelationshipKey (constraintClass, reader);
                        }
                    else if (EC_KEYPROPERTY_ELEMENT == reader.LocalName)
                        {
                        // Adds the name attribute as given. It is not validated, and it is null
                        // when the attribute is absent.
                        constraintClass.AddKeyProperty (reader.GetAttribute (KEYPROPERTYNAME_ATTRIBUTE));
                        }
                    }

                // And finally, read past this element
                reader.Skip ();
                }
            while (false == reader.EOF);
            }

        /// <summary>
        /// Reads the Class children of a Source or Target element into the constraint. Each class
        /// must resolve, or ClassNotFound is thrown with the relationship name. Class elements
        /// without a class attribute are ignored.
        /// </summary>
        private void DeserializeRelationshipConstraintClasses (IECRelationshipConstraint constraint, XmlTextReader reader, IECRelationshipClass relClass)
            {
            if (reader.IsEmptyElement)
                return;

            reader.ReadStartElement ();
            string classNamespacePrefix;
            string className;
            IECClass constraintClass = null;
            do
                {
                if (XmlNodeType.EndElement == reader.NodeType)
                    {
                    // we've reached the end of our section, return
                    return;
                    }
                else if (XmlNodeType.Element != reader.NodeType)
                    {
                    // Any type other than an Element we can simply skip and keep reading.
                    reader.Skip ();
                    continue;
                    }

                if (EC_NAMESPACE_URI == reader.NamespaceURI)
                    {
                    if (EC_CONSTRAINTCLASS_ELEMENT == reader.LocalName)
                        {
                        string candidateClassName = reader.GetAttribute (CONSTRAINTCLASSNAME_ATTRIBUTE);
                        ECObjects.ParseClassName (out className, out classNamespacePrefix, candidateClassName);
                        if (null != className)
                            {
                            IECSchema schema = FindSchemaFromNamespace (classNamespacePrefix, null, className);
                            constraintClass = GetClassFromSchema (schema, className, relClass.Name);
                            IECRelationshipConstraintClass constraintClassInst = constraint.AddClass (constraintClass);
                            // This reads the Class element's children. The Skip below then steps
                            // past it.
                            DeserializeRelationshipKey (constraintClassInst, reader);
                            }
                        }
                    }

                // And finally, read past this element
                reader.Skip ();
                }
            while (false == reader.EOF);
            }
        /// <summary>
        /// Notifies clients that legacy cardinality format has been detected.
        /// Beware: because we are destroying the delegate after use, it is currently not safe to share a single
        /// XmlReader between clients that need, and clients that do not need, notification of legacy cardinality
        /// support.
        /// </summary>
        private void NotifyLegacyCardinalitySubscriber()
            {
            if (m_delegateCardinalityFormatDetected != null)
                {
                m_delegateCardinalityFormatDetected();
                // reset the delegate, otherwise every cardinality that follows this one 
                // will notify the client (not efficient and possibly misleading)
                m_delegateCardinalityFormatDetected = null;
                }
            }

        /// <summary>
        /// Reads the children of one class element: base classes, the three property kinds, and
        /// relationship Source and Target constraints. ECCustomAttributes elements are passed over
        /// for the custom attribute pass. Any other EC element throws an unrecognized-element
        /// error.
        /// </summary>
        private void DeserializePropertySet (IECClass classDefinition, XmlTextReader reader)
            {
            if (reader.IsEmptyElement)
                return;

            reader.ReadStartElement ();
            do
                {
                if (XmlNodeType.EndElement == reader.NodeType)
                    {
                    // we've reached the end of our section, return
                    return;
                    }
                else if (XmlNodeType.Element != reader.NodeType)
                    {
                    // Any type other than an Element we can simply skip and keep reading.
                    reader.Skip ();
                    continue;
                    }

                if (EC_NAMESPACE_URI == reader.NamespaceURI)
                    {
                    if (EC_BASE_CLASS_ELEMENT == reader.LocalName)
                        {
                        string baseClassName, baseClassNamespacePrefix;
                        // ReadElementString consumes the element and leaves the reader on the next
                        // node. The BaseClass branch is therefore the only one here without a
                        // Skip.
                        ECObjects.ParseClassName (out baseClassName, out baseClassNamespacePrefix, reader.ReadElementString ());

                        if (null != baseClassName)
                            {
                            IECSchema schema = FindSchemaFromNamespace (baseClassNamespacePrefix, null, baseClassName);
                            IECClass baseClass = GetClassFromSchema (schema, baseClassName, classDefinition.Name);

                            if (null != baseClass)
                                classDefinition.AddBaseClass (baseClass);
                            }
                        }

                    else
                        {
                        string memberName;
                        if (null != (memberName = reader.GetAttribute (PROPERTY_NAME_ATTRIBUTE)))
                            memberName = System.String.Intern (memberName);

                        string memberTypeNameValue;
                        if (null != (memberTypeNameValue = reader.GetAttribute (TYPE_NAME_ATTRIBUTE)))
                            memberTypeNameValue = System.String.Intern (memberTypeNameValue);

                        string memberDescription;
                        if (null != (memberDescription = reader.GetAttribute (DESCRIPTION_ATTRIBUTE)))
                            memberDescription = System.String.Intern (memberDescription);

                        string memberDisplayLabel;
                        if (null != (memberDisplayLabel = reader.GetAttribute (DISPLAY_LABEL_ATTRIBUTE)))
                            memberDisplayLabel = System.String.Intern (memberDisplayLabel);

                        string memberReadOnly = reader.GetAttribute (READONLY_ATTRIBUTE);
                        bool bReadOnly = false;

                        IECProperty property = null;
                        IECType memberType;
                        
                        if (EC_PROPERTY_ELEMENT == reader.LocalName)
                            {
                            if (null != (memberType = ECObjects.GetKnownType (memberTypeNameValue)))
                                {
                                property = m_schemaFactory.CreateProperty (classDefinition, memberName, memberType);
                                }
                            else
                                {
                                // Unknown types, such as enums, are created as string properties.
                                property = m_schemaFactory.CreateProperty (classDefinition, memberName, ECObjects.StringType);
                                }
                            }
                        else if (EC_STRUCTPROPERTY_ELEMENT == reader.LocalName)
                            {
                            string structTypeName, structNamespacePrefix;
                            ECObjects.ParseClassName (out structTypeName, out structNamespacePrefix, memberTypeNameValue);
                            if (null != structNamespacePrefix)
                                structNamespacePrefix = System.String.Intern (structNamespacePrefix);
                            if (null != structTypeName)
                                structTypeName = System.String.Intern (structTypeName);

                            // The error name passed here is the full, still-prefixed type name,
                            // not structTypeName.
                            IECSchema schema = FindSchemaFromNamespace (structNamespacePrefix, null, memberTypeNameValue);
                            memberType = GetClassFromSchema (schema, structTypeName, classDefinition.Name);

                            property = m_schemaFactory.CreateProperty (classDefinition, memberName, memberType);
                            }
                        else if (EC_ARRAYPROPERTY_ELEMENT == reader.LocalName)
                            {
                            // Arrays are more complicated since the innertype hasn't been read yet.
                            if (null == (memberType = ECObjects.GetKnownType (memberTypeNameValue)))
                                {
                                string typeName, namespacePrefix;
                                ECObjects.ParseClassName (out typeName, out namespacePrefix, memberTypeNameValue);
                                IECSchema schema = FindSchemaFromNamespace (namespacePrefix, null, memberTypeNameValue);
                                
                                // We may get passed empty strings here, which is not harmful, but it has the side effect that the localization
                                // ECError will be constructed incorrectly -- because it will always be constructed with reference to a schema.
                                // Check then, and construct a class not found error as soon as possible, with as little ECSchema reference as necessary.
                                if (string.IsNullOrEmpty (namespacePrefix))
                                    {
                                    memberType = schema.GetClass (typeName);
                                    }
                                else
                                    {
                                    memberType = GetClassFromSchema (schema, typeName, classDefinition.Name);
                                    }
                                if (null == memberType)
                                    {
                                    ECObjects.Logger.debug ("The type '{0}' was not found, '{1}' will be used as the type in it's place", typeName, "string");
                                    memberType = ECObjects.StringType;  // no type found, default to STRING
                                    }
                                }

                            string minOccurs = reader.GetAttribute (MIN_OCCURS_ATTRIBUTE);
                            string maxOccurs = reader.GetAttribute (MAX_OCCURS_ATTRIBUTE);
                            uint minimumOccurs = 0;
                            // The defaults are 0..unbounded. Unparsable values are logged and the
                            // matching default kept. There is no check that minOccurs is not
                            // greater than maxOccurs.
                            uint maximumOccurs = uint.MaxValue;

                            if (null != minOccurs)
                                {
                                try
                                    {
                                    minimumOccurs = System.UInt32.Parse (minOccurs);
                                    }
                                catch
                                    {
                                    ECObjects.Logger.error ("Encountered invalid value '" + minOccurs + "' for minOccurs on ECProperty '" + memberName + "' of ECClass '" + classDefinition.Name + "'.  Assuming '0'");
                                    }
                                }
                            if (null != maxOccurs)
                                {
                                if ("unbounded" == maxOccurs.Trim ())
                                    maximumOccurs = uint.MaxValue;
                                else
                                    {
                                    try
                                        {
                                        maximumOccurs = System.UInt32.Parse (maxOccurs);
                                        }
                                    catch
                                        {
                                        ECObjects.Logger.error ("Encountered invalid value '" + maxOccurs + "' for maxOccurs on ECProperty '" + memberName + "' of ECClass '" + classDefinition.Name + "'. Assuming 'unbounded'.");
                                        }
                                    }
                                }

                            ECArrayType arrayType = new ECArrayType (memberType, minimumOccurs, maximumOccurs);

                            property = m_schemaFactory.CreateProperty (classDefinition, memberName, arrayType);
                            }
                        else if (classDefinition is IECRelationshipClass
                                 && (EC_SOURCECONSTRAINT_ELEMENT == reader.LocalName || EC_TARGETCONSTRAINT_ELEMENT == reader.LocalName))
                            {
                            ECRelationshipClass ecRelClass = classDefinition as ECRelationshipClass;
                            ECRelationshipConstraint constraint;
                            if (EC_SOURCECONSTRAINT_ELEMENT == reader.LocalName)
                                constraint = ecRelClass.Source as ECRelationshipConstraint;
                            else
                                constraint = ecRelClass.Target as ECRelationshipConstraint;
                            
                            string cardinality = reader.GetAttribute (CARDINALITY_ATTRIBUTE);
                            if (null != cardinality)
                                {
                                try
                                    {
                                    // peek to see if old cardinality format is being used
                                    if (!cardinality.StartsWith ("("))
                                        {
                                        // notify legacy cardinality subscriber
                                        NotifyLegacyCardinalitySubscriber ();
                                        }
                                    constraint.Cardinality = RelationshipCardinality.Parse (System.String.Intern (cardinality));
                                    }
                                catch (Exception e)
                                    {
                                    throw ThrowingPolicy.Apply (new ECObjectsException.ECXMLFormatError (string.Format ("Invalid relationship cardinality: '{0}'", System.String.Intern (cardinality)), reader.LineNumber, reader.LinePosition, e));
                                    }
                                }
                            else
                                constraint.Cardinality = RelationshipCardinality.DefaultCardinality;

                            // The variable is reused for the polymorphic attribute. An invalid
                            // boolean here throws out of bool.Parse and is not wrapped.
                            cardinality = reader.GetAttribute (POLYMORPHIC_ATTRIBUTE);
                            if (null != cardinality)
                                constraint.IsPolymorphic = bool.Parse (cardinality);
                            else
                                constraint.IsPolymorphic = true;

                            string roleLabel = reader.GetAttribute (ROLELABEL_ATTRIBUTE);
                            // An empty roleLabel is treated like a missing one and leaves
                            // RoleLabel unchanged.
                            if (!String.IsNullOrEmpty (roleLabel))
                                constraint.RoleLabel = roleLabel;

                            DeserializeRelationshipConstraintClasses (constraint, reader, ecRelClass);
                            }
                        else if (EC_CUSTOM_ATTRIBUTES_ELEMENT != reader.LocalName)
                            {
                            throw new ECObjectsException.ECXMLFormatError (string.Format ("Unrecognized element '{0}'", reader.LocalName), reader.LineNumber, reader.LinePosition);
                            }

                        // Only property elements reach this point with a property. Source and
                        // Target have already consumed their children and are only skipped below.
                        if (null != property)
                            {
                            #region These documentation fields are optional.
                            if (null != memberReadOnly)
                                {
                                try
                                    {
                                    bReadOnly = ECObjects.StringToBoolean (memberReadOnly);
                                    }
                                catch
                                    {
                                    // If any type of exception occurs, set this value to false  -- the default.
                                    }
                                }
                            #endregion
                            property.Description = memberDescription;
                            property.DisplayLabel = memberDisplayLabel;
                            property.IsReadOnly = bReadOnly;
                            classDefinition.Add (property);
                            }

                        // And finally, read past this element
                        reader.Skip ();
                        }
                    }
                else
                    {
                    reader.Skip ();
                    }
                }
            while (false == reader.EOF);
            }

        /// <summary>
        /// Third pass over the whole document. It attaches custom attribute instances to the
        /// schema, and then to the classes, properties and relationship constraints already built.
        /// It assumes all referenced schemas and classes are already in place.
        /// </summary>
        protected void DeserializeCustomAttributes (XmlTextReader reader)
            {
            while (true)
                {
                if (reader.EOF)
                    return;
                if (XmlNodeType.Element == reader.MoveToContent ())
                    break;
                }

            if (reader.IsEmptyElement)
                return;

            reader.ReadStartElement (EC_SCHEMA_ELEMENT, EC_NAMESPACE_URI);
            do
                {
                if (XmlNodeType.Element == reader.NodeType)
                    {
                    // A schema-level ECCustomAttributes block is read child by child. The inner
                    // loop leaves the reader on the block's end tag, which the Skip below steps
                    // past.
                    if (EC_NAMESPACE_URI == reader.NamespaceURI && EC_CUSTOM_ATTRIBUTES_ELEMENT == reader.LocalName)
                        {
                        if (reader.IsEmptyElement)
                            {
                            reader.Skip ();
                            // The continue skips the trailing Skip, because Skip has already moved
                            // past the empty element.
                            continue;
                            }

                        reader.ReadStartElement ();
                        do
                            {
                            if (XmlNodeType.EndElement == reader.NodeType)
                                {
                                // we've reached the end of our section, break out and keep reading for additional sections
                                break;
                                }
                            else if (XmlNodeType.Element == reader.NodeType)
                                {
                                // DeserializeCustomAttributeInstance always advances the reader
                                // past the element it reads. This branch therefore has no Skip of
                                // its own.
                                IECInstance ca = DeserializeCustomAttributeInstance (reader);
                                if (null != ca)
                                    {
                                    ((IECCustomAttributeContainer)m_schema).SetCustomAttribute (ca);
                                    }
                                }
                            else
                                {
                                reader.Skip ();
                                }
                            }
                        while (false == reader.EOF);
                        }
                    else
                        {
                        string className = reader.GetAttribute (TYPE_NAME_ATTRIBUTE);
                        if (EC_NAMESPACE_URI == reader.NamespaceURI)
                            {
                            IECClass classDefinition = null;
                            if (EC_CLASS_ELEMENT == reader.LocalName || EC_RELATIONSHIP_CLASS_ELEMENT == reader.LocalName)
                                {
                                ECNameValidation.Validate( className );
                                classDefinition = m_schema.GetClass (className);
                                }
                            if (null != classDefinition)
                                {
                                DeserializeContainerCustomAttributes (classDefinition, reader);
                                }
                            }
                        }
                    }
                else if (XmlNodeType.EndElement == reader.NodeType)
                    {
                    return;
                    }
                reader.Skip ();
                }
            while (false == reader.EOF);
            }

        /// <summary>
        /// Matches any of the three property element names. Callers check the namespace separately.
        /// </summary>
        bool IsPropertyNode (string readerLocalName)
            {
            return readerLocalName.Equals (EC_PROPERTY_ELEMENT) ||
                   readerLocalName.Equals (EC_ARRAYPROPERTY_ELEMENT) ||
                   readerLocalName.Equals (EC_STRUCTPROPERTY_ELEMENT);
            }
        
        /// <summary>
        /// Recursive walk that attaches custom attributes to a class, to a property found by name
        /// on that class, or to a relationship Source or Target. Properties and constraints that
        /// cannot be found are skipped without error.
        /// </summary>
        private void DeserializeContainerCustomAttributes (object container, XmlTextReader reader)
            {
            if (reader.IsEmptyElement)
                return;

            // EC_CLASS_ELEMENT and EC_RELATIONSHIPCLASS_ELEMENT are not strictly necessary here -- any element with 'typeName' will work here, strictly speaking.
            reader.ReadStartElement (reader.LocalName, reader.NamespaceURI);

            do
                {
                if (XmlNodeType.EndElement == reader.NodeType)
                    {
                    // we've reached the end of our section, return
                    return;
                    }
                else if (XmlNodeType.Element != reader.NodeType)
                    {
                    // Any type other than an Element we can simply skip and keep reading.
                    reader.Skip();
                    continue;
                    }

                else if (   EC_NAMESPACE_URI == reader.NamespaceURI
                         && EC_CUSTOM_ATTRIBUTES_ELEMENT == reader.LocalName
                         && container is IECCustomAttributeContainer)
                    {
                    if (reader.IsEmptyElement)
                        {
                        reader.Skip();
                        continue;
                        }

                    reader.ReadStartElement();
                    do
                        {
                        if (XmlNodeType.EndElement == reader.NodeType)
                            {
                            // we've reached the end of our section, break out and keep reading for additional sections
                            break;
                            }
                        else if (XmlNodeType.Element == reader.NodeType)
                            {
                            IECInstance ca = DeserializeCustomAttributeInstance(reader);
                            if (null != ca)
                                {
                                IECCustomAttributeContainer newContainer = (IECCustomAttributeContainer) container;
                                newContainer.SetCustomAttribute(ca);
                                }
                            }
                        else
                            {
                            reader.Skip();
                            }
                        }
                    while (false == reader.EOF);
                    }

                else if (   EC_NAMESPACE_URI == reader.NamespaceURI
                         && IsPropertyNode(reader.LocalName)
                         && container is IECClass)
                    {
                    string memberName = reader.GetAttribute (PROPERTY_NAME_ATTRIBUTE);
                    ECNameValidation.Validate(memberName);
                    // Properties are looked up by name on the class. A property element with no
                    // matching property is ignored.
                    IECProperty ecProperty = ((IECClass) container)[memberName];
                    if (null != ecProperty)
                        {
                        DeserializeContainerCustomAttributes (ecProperty, reader);
                        }
                    }

                else if (EC_NAMESPACE_URI == reader.NamespaceURI)
                    {
                    if (EC_SOURCECONSTRAINT_ELEMENT == reader.LocalName || EC_TARGETCONSTRAINT_ELEMENT == reader.LocalName)
                        {
                        if (container is IECRelationshipClass)
                            {
                            IECRelationshipConstraint constraint = null;
                            if (EC_SOURCECONSTRAINT_ELEMENT == reader.LocalName)
                                {
                                constraint = ((IECRelationshipClass) container).Source;
                                }
                            else if (EC_TARGETCONSTRAINT_ELEMENT == reader.LocalName)
                                {
                                constraint = ((IECRelationshipClass) container).Target;
                                }

                            if (null != constraint)
                                {
                                DeserializeContainerCustomAttributes (constraint, reader);
                                }
                            }
                        }  // end of check against EC_SOURCECONSTRAINT_ELEMENT || EC_TARGETCONSTRAINT_ELEMENT
                    }  // end of check against EC_NAMESPACE_URI == reader.NamespaceURI
                
                // And finally, read past this element
                reader.Skip ();
                }
            while (false == reader.EOF);
            }

        /// <summary>
        /// Copies the current element, with its attributes and inner XML, into a standalone
        /// document. That copy is parsed by the instance reader for the schema the element's prefix
        /// or namespace resolves to. On return the reader is past the element.
        /// </summary>
        private IECInstance DeserializeCustomAttributeInstance (XmlTextReader reader)
            {
            // Copy the sub-range of the .xml into a memory stream and pass it over to an instance reader
            string prefix = reader.Prefix;
            string namespaceUri = reader.NamespaceURI;

            MemoryStream stream = new MemoryStream ();
            // The copy is written in the source reader's encoding, so the instance reader decodes
            // the same bytes it would have seen in the original file.
            XmlTextWriter writer = new XmlTextWriter (stream, reader.Encoding);
            
            writer.WriteStartElement (prefix, reader.LocalName, reader.NamespaceURI);
            writer.WriteAttributes (reader, false);
            if (reader.IsEmptyElement)
                reader.Read ();
            else
                writer.WriteRaw (reader.ReadInnerXml ());

            writer.WriteEndElement ();
            writer.Flush ();
            stream.Seek (0, SeekOrigin.Begin);
            
            // find the schema namespace defined by the prefix
            IECSchema schema = FindSchemaFromNamespace (prefix, namespaceUri, string.Empty);
            ECInstanceXmlReader instanceReader = GetInstanceReader (schema);

            IECInstance retInstance = instanceReader.Deserialize(stream);
                    
            // Closing the writer also closes the underlying stream. It must happen only after
            // Deserialize has consumed it.
            writer.Close ();
            return retInstance;
            }

		/// <summary>
		/// Caches one instance reader per schema for the lifetime of this reader. Repeated custom
		/// attributes from the same schema reuse it.
		/// </summary>
		private ECInstanceXmlReader GetInstanceReader(IECSchema schema)
			{
			// If we already have an instance XMLReader for this schema, just return it
			ECInstanceXmlReader instanceReader;
			if (m_instanceReadersBySchema.TryGetValue (schema, out instanceReader))
				{
				return instanceReader;
				}

			// Start new Instance Reader
			instanceReader = new ECInstanceXmlReader(schema);

			// Save Newly create instance reader and return it
			m_instanceReadersBySchema[schema] = instanceReader;

			return instanceReader;
			}
        }
    }
