/*
 * Holds the names used to describe schema maps. The public const strings name classes and
 * properties in the schema form of a map. The internal static strings name XML elements and
 * attributes used when parsing.
 */
using System;

namespace Bentley.ECObjects.Transformation
    {
    internal static class TransformationConstants
        {
        // The string constants used in Schema
        public const String SCHEMA_schemaMapClass = "SchemaMap";
        /// <summary>
        /// Const values are copied into the calling code when it is built, unlike the static fields
        /// further down, which are read at run time.
        /// </summary>
        public const String SCHEMA_sourceSchemaFullName = "SourceSchemaFullName";
        public const String SCHEMA_targetSchemaFullName = "TargetSchemaFullName";
        public const String SCHEMA_sourceSchemaNamespacePrefix = "SourceSchemaNamespacePrefix";
        public const String SCHEMA_targetSchemaNamespacePrefix = "TargetSchemaNamespacePrefix";

        /// <summary>
        /// A class map entry carries a source and target class name and a class type. PropertyMaps
        /// then lists its property entries, each with source name, target name and property type.
        /// </summary>
        public const String SCHEMA_classMaps = "ClassMaps";
        public const String SCHEMA_sourceClassName = "SourceClassName";
        public const String SCHEMA_targetClassName = "TargetClassName";
        public const String SCHEMA_classType = "ClassType";

        public const String SCHEMA_propertyMaps = "PropertyMaps";
        public const String SCHEMA_sourcePropertyName = "SourcePropertyName";
        public const String SCHEMA_targetPropertyName = "TargetPropertyName";
        public const String SCHEMA_propertyType = "PropertyType";

        // The string used for XML parsing
        internal static String ROOTTAG = "Mapping";
        internal static String SCHEMA_TAG = "Schemas";
        internal static String CLASSES_TAG = "Classes";
        internal static String RELATIONSHIP_CLASSES_TAG = "RelationshipClasses";
        /// <summary>
        /// The field name is used as it stands; its value reads "SourceSchemaName".
        /// </summary>
        internal static String SOURCE_SCHMEA_NAME = "SourceSchemaName";
        internal static String TARGET_SCHMEA_NAME = "TargetSchemaName";
        /// <summary>
        /// The two namespace prefix values match SCHEMA_targetSchemaNamespacePrefix and
        /// SCHEMA_sourceSchemaNamespacePrefix above.
        /// </summary>
        internal static String TARGET_SCHEMA_NAMESPACEPREFIX = "TargetSchemaNamespacePrefix";
        internal static String SOURCE_SCHEMA_NAMESPACEPREFIX = "SourceSchemaNamespacePrefix";
        internal static String SOURCE_SCHEMA_MAJOR_MINOR_VERSION = "SourceSchemaMajorMinorVersion";
        internal static String TARGET_SCHEMA_MAJOR_MINOR_VERSION = "TargetSchemaMajorMinorVersion";

        internal static String RELATIONSHIP_CLASS_MAPPING_TAG = "RelationshipClassMapping";
        internal static String CLASS_MAPPING_TAG = "ClassMapping";
        /// <summary>
        /// RELATIONSHIP_CLASS_TYPE and CLASS_TYPE are the values that tell relationship class
        /// mappings apart from ordinary class mappings.
        /// </summary>
        internal static String RELATIONSHIP_CLASS_TYPE = "RelationshipClass";
        internal static String CLASS_TYPE = "Class";
        internal static String SOURCE_CLASS_NAME = "SourceClassName";
        internal static String TARGET_CLASS_NAME = "TargetClassName";
        internal static String SOURCE_RELATIONSHIP_CLASS_NAME = "SourceRelationshipClassName";
        internal static String TARGET_RELATIONSHIP_CLASS_NAME = "TargetRelationshipClassName";

        internal static String PROPERTY_MAPPING_TAG = "PropertyMapping";
        internal static String SOURCE_PROPERTY_NAME = "SourcePropertyName";
        internal static String TARGET_PROPERTY_NAME = "TargetPropertyName";
        /// <summary>
        /// These three values match the PropertyType member names IsArray, IsStruct and
        /// IsPrimitive, on which CopyPropertyValue dispatches.
        /// </summary>
        internal static String IS_ARRAY = "IsArray";
        internal static String IS_STRUCT = "IsStruct";
        internal static String IS_PRIMITIVE = "IsPrimitive";
        }
    }
