using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.XML;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// The mapping of a source schema onto a target schema. It is built from the two schemas (the class maps are
    /// added by <see cref="SchemaMapFactory"/>), from names and class maps, or read from an instance of the SchemaMap
    /// class of the Bentley_ECSchemaMap schema (a mapping file, see <see cref="SchemaMapHelper"/>).
    /// Class maps are keyed by source class name; a class that is new in the target gets a "NewClassN" key.
    /// </summary>
    public class SchemaMap : IECSchemaMap
        {
        // Members of the ValueMaps struct array of the SchemaMap class; the same layout as the
        // TransformationValueMaps custom attribute.
        private const string ValueMapsPropertyName = "ValueMaps";
        private const string ValueMapNamePropertyName = "Name";
        private const string ValueMapEntriesPropertyName = "Entries";
        private const string ValueMapEntryKeyPropertyName = "Key";
        private const string ValueMapEntryValuePropertyName = "Value";
        private const string SchemaFileExtension = ".ecschema.xml";

        private IECSchema m_sourceSchema;
        private IECSchema m_targetSchema;
        private string m_sourceSchemaFullName;
        private string m_targetSchemaFullName;
        private string m_sourceSchemaNamespacePrefix;
        private string m_targetSchemaNamespacePrefix;
        private Dictionary<string, ClassMap> m_classMaps = new Dictionary<string, ClassMap> ();
        private TransformationValueMaps m_valueMaps = new TransformationValueMaps ();
        private SchemaMapCollection m_schemaMapCollection;

        #region Constructors

        /// <summary>
        /// A map between two schemas, without class maps. statusCode is 1 (NullSource) when either schema is null;
        /// the map is still made from the schema that is there (a new or a removed schema).
        /// </summary>
        public SchemaMap (IECSchema sourceSchema, IECSchema targetSchema, out int statusCode)
            {
            SetSchemas (sourceSchema, targetSchema);
            statusCode = (int)((null == sourceSchema || null == targetSchema) ? ECObjectsStatus.NullSource : ECObjectsStatus.Success);
            }

        /// <summary>
        /// A map between two schemas read from the schema files "&lt;fullName&gt;.ecschema.xml" in the given directories.
        /// statusCode: 13 when a directory does not exist, 2 when a full name is empty, 20 when a schema file is not there
        /// or does not hold the named schema.
        /// </summary>
        public SchemaMap (string sourceSchemaPath, string sourceSchemaFullName, string targetSchemaPath, string targetSchemaFullName, out int statusCode)
            {
            if (!Directory.Exists (sourceSchemaPath) || !Directory.Exists (targetSchemaPath))
                {
                statusCode = (int)ECObjectsStatus.DirectoryNotFound;
                return;
                }
            if (string.IsNullOrEmpty (sourceSchemaFullName) || string.IsNullOrEmpty (targetSchemaFullName))
                {
                statusCode = (int)ECObjectsStatus.SchemaNameNullOrEmpty;
                return;
                }
            IECSchema sourceSchema = ReadSchema (sourceSchemaPath, sourceSchemaFullName);
            IECSchema targetSchema = ReadSchema (targetSchemaPath, targetSchemaFullName);
            if (null == sourceSchema || null == targetSchema)
                {
                statusCode = (int)ECObjectsStatus.SchemaCannotBeLocated;
                return;
                }
            SetSchemas (sourceSchema, targetSchema);
            statusCode = (int)ECObjectsStatus.Success;
            }

        /// <summary>
        /// A map between two schemas known by name only.
        /// </summary>
        public SchemaMap (string sourceSchemaFullName, string targetSchemaFullName, string sourceSchemaNamespacePrefix, string targetSchemaNamespacePrefix)
            {
            m_sourceSchemaFullName = sourceSchemaFullName;
            m_targetSchemaFullName = targetSchemaFullName;
            m_sourceSchemaNamespacePrefix = sourceSchemaNamespacePrefix;
            m_targetSchemaNamespacePrefix = targetSchemaNamespacePrefix;
            }

        /// <summary>
        /// A map between two schemas known by name only, holding the given class maps.
        /// </summary>
        public SchemaMap (string sourceSchemaFullName, string targetSchemaFullName, string sourceSchemaNamespacePrefix, string targetSchemaNamespacePrefix, IList<ClassMap> classMappings)
            : this (sourceSchemaFullName, targetSchemaFullName, sourceSchemaNamespacePrefix, targetSchemaNamespacePrefix)
            {
            foreach (ClassMap classMap in classMappings)
                AddClassMappingWithoutValidation (classMap);
            }

        /// <summary>
        /// Reads a map from an instance of the SchemaMap class of the Bentley_ECSchemaMap schema. statusCode is 1 for a
        /// null instance, 21 for an instance of another class, 5 when a ClassType or PropertyType value is not known.
        /// </summary>
        public SchemaMap (IECNamedValueContainer schemaMapInstance, out int statusCode)
            {
            if (null == schemaMapInstance)
                {
                statusCode = (int)ECObjectsStatus.NullSource;
                return;
                }
            if (!string.Equals (TransformationConstants.SCHEMA_schemaMapClass, schemaMapInstance.ClassDefinition.Name))
                {
                statusCode = (int)ECObjectsStatus.InvalidInput;
                return;
                }

            m_sourceSchemaFullName = GetString (schemaMapInstance, TransformationConstants.SCHEMA_sourceSchemaFullName);
            m_targetSchemaFullName = GetString (schemaMapInstance, TransformationConstants.SCHEMA_targetSchemaFullName);
            m_sourceSchemaNamespacePrefix = GetString (schemaMapInstance, TransformationConstants.SCHEMA_sourceSchemaNamespacePrefix);
            m_targetSchemaNamespacePrefix = GetString (schemaMapInstance, TransformationConstants.SCHEMA_targetSchemaNamespacePrefix);

            statusCode = (int)ECObjectsStatus.Success;
            foreach (IECNamedValueContainer classStruct in GetStructs (schemaMapInstance, TransformationConstants.SCHEMA_classMaps))
                {
                ClassType classType;
                if (!Enum.TryParse (GetString (classStruct, TransformationConstants.SCHEMA_classType) ?? ClassType.ECClass.ToString (), out classType))
                    {
                    statusCode = (int)ECObjectsStatus.InvalidPropertyType;
                    return;
                    }
                ClassMap classMap = new ClassMap (GetString (classStruct, TransformationConstants.SCHEMA_sourceClassName), GetString (classStruct, TransformationConstants.SCHEMA_targetClassName),
                                                  m_sourceSchemaFullName, m_targetSchemaFullName, this);
                classMap.ClassType = classType;
                foreach (IECNamedValueContainer propertyStruct in GetStructs (classStruct, TransformationConstants.SCHEMA_propertyMaps))
                    {
                    PropertyType propertyType;
                    if (!Enum.TryParse (GetString (propertyStruct, TransformationConstants.SCHEMA_propertyType) ?? PropertyType.IsPrimitive.ToString (), out propertyType))
                        {
                        statusCode = (int)ECObjectsStatus.InvalidPropertyType;
                        return;
                        }
                    PropertyMap propertyMap = new PropertyMap (GetString (propertyStruct, TransformationConstants.SCHEMA_sourcePropertyName), GetString (propertyStruct, TransformationConstants.SCHEMA_targetPropertyName),
                                                               propertyType, classMap);
                    propertyMap.RequiresUnitConversion = ECInstanceHelper.GetInstanceBoolValue (propertyStruct, TransformationConstants.SCHEMA_propertyUnitConversionRequired, false);
                    string key = string.IsNullOrEmpty (propertyMap.TargetPropertyName) ? SchemaMapFactory.GetPropertyMapKey (classMap.PropertyMaps) : propertyMap.TargetPropertyName;
                    classMap.PropertyMaps.Add (key, propertyMap);
                    }
                AddClassMappingWithoutValidation (classMap);
                }

            foreach (IECNamedValueContainer valueMapStruct in GetStructs (schemaMapInstance, ValueMapsPropertyName))
                {
                Dictionary<string, string> entries = new Dictionary<string, string> ();
                foreach (IECNamedValueContainer entryStruct in GetStructs (valueMapStruct, ValueMapEntriesPropertyName))
                    {
                    // As in the TransformationValueMaps attribute, entries without a key or a value are dropped.
                    string key = GetString (entryStruct, ValueMapEntryKeyPropertyName);
                    string value = GetString (entryStruct, ValueMapEntryValuePropertyName);
                    if (null != key && null != value)
                        entries[key] = value;
                    }
                m_valueMaps.AddValueMap (GetString (valueMapStruct, ValueMapNamePropertyName), entries);
                }
            }

        #endregion

        #region Properties

        /// <summary>The source schema, when the map was built from schemas.</summary>
        public IECSchema SourceSchema { get { return m_sourceSchema; } }

        /// <summary>The target schema, when the map was built from schemas.</summary>
        public IECSchema TargetSchema { get { return m_targetSchema; } }

        /// <inheritdoc/>
        public string SourceSchemaFullName { get { return m_sourceSchemaFullName; } }

        /// <inheritdoc/>
        public string TargetSchemaFullName { get { return m_targetSchemaFullName; } }

        /// <summary>Namespace prefix of the source schema.</summary>
        public string SourceSchemaNamespacePrefix { get { return m_sourceSchemaNamespacePrefix; } }

        /// <summary>Namespace prefix of the target schema.</summary>
        public string TargetSchemaNamespacePrefix { get { return m_targetSchemaNamespacePrefix; } }

        /// <summary>All class maps, in the order they were added.</summary>
        public IList<ClassMap> AllMappings { get { return new List<ClassMap> (m_classMaps.Values); } }

        /// <summary>The class maps of ordinary classes.</summary>
        public IList<ClassMap> ClassMappings { get { return GetMappings (ClassType.ECClass); } }

        /// <summary>The class maps of relationship classes.</summary>
        public IList<ClassMap> RelationshipMappings { get { return GetMappings (ClassType.ECRelationshipClass); } }

        /// <summary>
        /// Undefined without names, New without a source, Deleted without a target, Renamed when the schema names
        /// (without version) differ, Modified when a class map requires a transform, else NoChange.
        /// </summary>
        public MappingType MappingType
            {
            get
                {
                if (string.IsNullOrEmpty (m_sourceSchemaFullName) && string.IsNullOrEmpty (m_targetSchemaFullName))
                    return MappingType.Undefined;
                if (string.IsNullOrEmpty (m_sourceSchemaFullName))
                    return MappingType.New;
                if (string.IsNullOrEmpty (m_targetSchemaFullName))
                    return MappingType.Deleted;
                if (!string.Equals (SchemaName (m_sourceSchemaFullName), SchemaName (m_targetSchemaFullName)))
                    return MappingType.Renamed;
                return ClassMapsRequireTransform () ? MappingType.Modified : MappingType.NoChange;
                }
            }

        /// <summary>True when the schema was renamed or any class map requires a transform.</summary>
        public bool RequiresTransform
            {
            get { return MappingType.Renamed == MappingType || ClassMapsRequireTransform (); }
            }

        /// <summary>True when any class map holds an element that is new in the target.</summary>
        public bool HasNewElements
            {
            get
                {
                foreach (ClassMap classMap in m_classMaps.Values)
                    {
                    if (classMap.HasNewElements)
                        return true;
                    }
                return false;
                }
            }

        /// <inheritdoc/>
        public TransformationValueMaps ValueMapCollection { get { return m_valueMaps; } }

        /// <inheritdoc/>
        public SchemaMapCollection SchemaMapCollection { get { return m_schemaMapCollection; } }

        #endregion

        #region Methods

        /// <inheritdoc/>
        public void SetSchemaMapCollection (SchemaMapCollection schemaMapCollection)
            {
            m_schemaMapCollection = schemaMapCollection;
            }

        /// <inheritdoc/>
        public ClassMap GetClassMapping (string sourceClassName)
            {
            if (string.IsNullOrEmpty (sourceClassName))
                return null;
            ClassMap classMap;
            return m_classMaps.TryGetValue (sourceClassName, out classMap) ? classMap : null;
            }

        /// <inheritdoc/>
        public IList<PropertyMap> GetAllPropertyMappings (string sourceClassName)
            {
            ClassMap classMap = GetClassMapping (sourceClassName);
            return null == classMap ? null : classMap.AllPropertyMappings;
            }

        /// <summary>
        /// Adds a class map (keyed by its source class name; a map with no source gets a "NewClassN" key) without
        /// checking it against the schemas; a map with the same source class replaces the earlier one.
        /// </summary>
        internal void AddClassMappingWithoutValidation (ClassMap classMap)
            {
            if (null == classMap)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("classMap"));
            classMap.SchemaMap = this;
            string key = string.IsNullOrEmpty (classMap.SourceClassName) ? SchemaMapFactory.GetClassMapKey (m_classMaps) : classMap.SourceClassName;
            m_classMaps[key] = classMap;
            }

        /// <summary>
        /// Checks the class and property maps against the schemas (when the map knows them): every mapped source or
        /// target class and property must exist. Throws <see cref="MappingValidationException"/> on the first one
        /// that doesn't; returns true when the map was checked against both schemas and false when there was nothing to
        /// check it against.
        /// </summary>
        public bool Validate ()
            {
            if (null == m_sourceSchema || null == m_targetSchema)
                return false;
            foreach (ClassMap classMap in m_classMaps.Values)
                {
                IECClass sourceClass = FindClass (m_sourceSchema, classMap.SourceClassName);
                IECClass targetClass = FindClass (m_targetSchema, classMap.TargetClassName);
                foreach (PropertyMap propertyMap in classMap.PropertyMaps.Values)
                    {
                    FindProperty (sourceClass, propertyMap.SourcePropertyName);
                    FindProperty (targetClass, propertyMap.TargetPropertyName);
                    }
                }
            return true;
            }

        /// <inheritdoc/>
        public int GetECInstanceValue (out IECInstance instance)
            {
            IECClass schemaMapClass = StandardSchemas.Bentley_ECSchemaMap.GetClass (TransformationConstants.SCHEMA_schemaMapClass);
            instance = schemaMapClass.CreateInstance ();
            SetString (instance, TransformationConstants.SCHEMA_sourceSchemaFullName, m_sourceSchemaFullName);
            SetString (instance, TransformationConstants.SCHEMA_targetSchemaFullName, m_targetSchemaFullName);
            SetString (instance, TransformationConstants.SCHEMA_sourceSchemaNamespacePrefix, m_sourceSchemaNamespacePrefix);
            SetString (instance, TransformationConstants.SCHEMA_targetSchemaNamespacePrefix, m_targetSchemaNamespacePrefix);

            IECArrayValue classMapArray = (IECArrayValue)instance[TransformationConstants.SCHEMA_classMaps];
            foreach (ClassMap classMap in m_classMaps.Values)
                {
                IECStructValue classStruct = (IECStructValue)classMapArray.Add ();
                SetString (classStruct, TransformationConstants.SCHEMA_sourceClassName, classMap.SourceClassName);
                SetString (classStruct, TransformationConstants.SCHEMA_targetClassName, classMap.TargetClassName);
                SetString (classStruct, TransformationConstants.SCHEMA_classType, classMap.ClassType.ToString ());
                IECArrayValue propertyMapArray = (IECArrayValue)classStruct[TransformationConstants.SCHEMA_propertyMaps];
                foreach (PropertyMap propertyMap in classMap.PropertyMaps.Values)
                    {
                    IECStructValue propertyStruct = (IECStructValue)propertyMapArray.Add ();
                    SetString (propertyStruct, TransformationConstants.SCHEMA_sourcePropertyName, propertyMap.SourcePropertyName);
                    SetString (propertyStruct, TransformationConstants.SCHEMA_targetPropertyName, propertyMap.TargetPropertyName);
                    SetString (propertyStruct, TransformationConstants.SCHEMA_propertyType, propertyMap.PropertyType.ToString ());
                    propertyStruct[TransformationConstants.SCHEMA_propertyUnitConversionRequired].NativeValue = propertyMap.RequiresUnitConversion;
                    }
                }

            IECArrayValue valueMapArray = (IECArrayValue)instance[ValueMapsPropertyName];
            foreach (KeyValuePair<string, IDictionary<string, string>> valueMap in m_valueMaps.ValueMaps)
                {
                IECStructValue valueMapStruct = (IECStructValue)valueMapArray.Add ();
                SetString (valueMapStruct, ValueMapNamePropertyName, valueMap.Key);
                IECArrayValue entryArray = (IECArrayValue)valueMapStruct[ValueMapEntriesPropertyName];
                foreach (KeyValuePair<string, string> entry in valueMap.Value)
                    {
                    IECStructValue entryStruct = (IECStructValue)entryArray.Add ();
                    SetString (entryStruct, ValueMapEntryKeyPropertyName, entry.Key);
                    SetString (entryStruct, ValueMapEntryValuePropertyName, entry.Value);
                    }
                }
            return (int)ECObjectsStatus.Success;
            }

        /// <summary>
        /// The property type of a map between two existing properties: arrays on both sides map as IsArray, a
        /// primitive or struct onto an array as IsPrimitiveToArray or IsStructToArray, structs as IsStruct, and
        /// primitives as IsCalculatedPrimitive when the target is calculated, else IsPrimitive. An array onto a
        /// non-array can't be mapped (None).
        /// </summary>
        public static PropertyType DeterminePropertyType (IECProperty sourceProperty, IECProperty targetProperty)
            {
            bool sourceIsArray = ECTypeHelper.IsArray (sourceProperty.Type);
            bool targetIsArray = ECTypeHelper.IsArray (targetProperty.Type);
            if (sourceIsArray)
                return targetIsArray ? PropertyType.IsArray : PropertyType.None;
            if (targetIsArray)
                return ECTypeHelper.IsStruct (sourceProperty.Type) ? PropertyType.IsStructToArray : PropertyType.IsPrimitiveToArray;
            if (ECTypeHelper.IsStruct (sourceProperty.Type))
                return PropertyType.IsStruct;
            if (null != targetProperty.GetCustomAttributes (CalculatedECPropertySpecification.CAClassName))
                return PropertyType.IsCalculatedPrimitive;
            return PropertyType.IsPrimitive;
            }

        /// <summary>
        /// The property type of a property that exists on one side only.
        /// </summary>
        public static PropertyType DetermineNewOrDeletedPropertyType (IECType propertyType)
            {
            if (ECTypeHelper.IsArray (propertyType))
                return PropertyType.IsArray;
            if (ECTypeHelper.IsStruct (propertyType))
                return PropertyType.IsStruct;
            return PropertyType.IsPrimitive;
            }

        /// <summary>
        /// True when the property carries a PropertyTransformationExpression custom attribute; with
        /// requireExpression, only when that attribute also holds a transformation expression.
        /// </summary>
        public static bool HasPropertyTransformationExpression (IECProperty property, bool requireExpression)
            {
            if (null == property)
                return false;
            PropertyTransformationExpression expression = EncapsulatedECCustomAttribute<IECProperty, PropertyTransformationExpression>.Get (property);
            if (null == expression)
                return false;
            return !requireExpression || !string.IsNullOrEmpty (expression.TransformationECExpression);
            }

        /// <summary>Text form of the map: the two schemas, its mapping type and its class maps.</summary>
        public override string ToString ()
            {
            System.Text.StringBuilder sb = new System.Text.StringBuilder ();
            sb.AppendFormat (CultureInfo.CurrentCulture, "Source Schema: '{0}'{1}", m_sourceSchemaFullName, Environment.NewLine);
            sb.AppendFormat (CultureInfo.CurrentCulture, "Target Schema: '{0}'{1}", m_targetSchemaFullName, Environment.NewLine);
            sb.AppendFormat (CultureInfo.CurrentCulture, "Mapping Type: '{0}'{1}", MappingType, Environment.NewLine);
            foreach (ClassMap classMap in m_classMaps.Values)
                sb.Append (classMap.ToString ());
            return sb.ToString ();
            }

        #endregion

        #region Private helpers

        private void SetSchemas (IECSchema sourceSchema, IECSchema targetSchema)
            {
            m_sourceSchema = sourceSchema;
            m_targetSchema = targetSchema;
            if (null != sourceSchema)
                {
                m_sourceSchemaFullName = sourceSchema.FullName;
                m_sourceSchemaNamespacePrefix = sourceSchema.NamespacePrefix;
                }
            if (null != targetSchema)
                {
                m_targetSchemaFullName = targetSchema.FullName;
                m_targetSchemaNamespacePrefix = targetSchema.NamespacePrefix;
                }
            }

        private static IECSchema ReadSchema (string directory, string schemaFullName)
            {
            string path = Path.Combine (directory, schemaFullName + SchemaFileExtension);
            if (!File.Exists (path))
                return null;
            IECSchema schema;
            using (FileStream stream = File.OpenRead (path))
            using (ECSchemaXmlStreamReader reader = new ECSchemaXmlStreamReader (stream))
                schema = reader.Deserialize ();
            return (null != schema && string.Equals (schema.FullName, schemaFullName)) ? schema : null;
            }

        private bool ClassMapsRequireTransform ()
            {
            foreach (ClassMap classMap in m_classMaps.Values)
                {
                if (classMap.RequiresTransform)
                    return true;
                }
            return false;
            }

        private IList<ClassMap> GetMappings (ClassType classType)
            {
            List<ClassMap> mappings = new List<ClassMap> ();
            foreach (ClassMap classMap in m_classMaps.Values)
                {
                if (classType == classMap.ClassType)
                    mappings.Add (classMap);
                }
            return mappings;
            }

        private static string SchemaName (string schemaFullName)
            {
            string name;
            int versionMajor, versionMinor;
            ECObjects.ParseFullSchemaName (out name, out versionMajor, out versionMinor, schemaFullName);
            return name;
            }

        private static IECClass FindClass (IECSchema schema, string className)
            {
            if (string.IsNullOrEmpty (className))
                return null;
            IECClass ecClass = schema.GetClass (className);
            if (null == ecClass)
                throw ThrowingPolicy.Apply (new MappingValidationException (string.Format (CultureInfo.CurrentCulture, "The class '{0}' of the schema map was not found in the schema '{1}'.", className, schema.FullName)));
            return ecClass;
            }

        private static void FindProperty (IECClass ecClass, string propertyName)
            {
            if (null == ecClass || string.IsNullOrEmpty (propertyName))
                return;
            if (null == ecClass[propertyName])
                throw ThrowingPolicy.Apply (new MappingValidationException (string.Format (CultureInfo.CurrentCulture, "The property '{0}' of the schema map was not found in the class '{1}'.", propertyName, ecClass.Name)));
            }

        private static string GetString (IECValueContainer container, string accessString)
            {
            IECPropertyValue propertyValue = container.GetPropertyValue (accessString);
            string value;
            if (null == propertyValue || propertyValue.IsNull || !propertyValue.TryGetStringValue (out value) || string.IsNullOrEmpty (value))
                return null;
            return value;
            }

        private static void SetString (IECValueContainer container, string accessString, string value)
            {
            if (null != value)
                container[accessString].StringValue = value;
            }

        private static IEnumerable<IECNamedValueContainer> GetStructs (IECValueContainer container, string accessString)
            {
            IECArrayValue array = container.GetPropertyValue (accessString) as IECArrayValue;
            if (null == array)
                yield break;
            for (int i = 0; i < array.Count; i++)
                {
                IECNamedValueContainer structValue = array[i] as IECNamedValueContainer;
                if (null != structValue)
                    yield return structValue;
                }
            }

        #endregion
        }
    }
